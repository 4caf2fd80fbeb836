/*
 * Builds a report-parameter entry panel for a node and stores the entered values as a saved query.
 * The constructor finds the report SQL text in one of three places: the node row's merk column,
 * the objekter table, or a stored BRUKER_XML document. SetDetPanel uses the base panel, or builds
 * one from the {name} placeholders in that SQL. It then wires the K1..K10 and objgrp lookups, the
 * picklist button edits and the LOV button, and SetFields fills values from defaults or from the
 * node's saved parameters. GetQuery reads the values back, and SaveRepDef stores them as a new
 * named query or updates sql_tekst of an existing brukersporringer row. The event handlers find
 * their controls through ht_fields, which maps upper-case control names to controls.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using JTDBConn;
using JTLib;
using JTWin32;
using System.Collections.Generic;
using WELDEBEX;
using JTReports;
using JTUserMessage;
using DevExpress.XtraEditors;
using LanviZo;
using System.Drawing;
using DevExpress.XtraEditors.Repository;
using QuadaNix;

namespace SeldaNex
{
  /// <summary>
  /// Search-parameter form for reports, built on cForm. Its panel, data object (dbval_object) and
  /// connection (formactiveconn) come from the base class.
  /// </summary>
  public class cReportSearchParamForm : cForm
  {
    /// <summary>
    /// Empty context menu, created in the constructor and set as the form's ContextMenu.
    /// </summary>
    private System.Windows.Forms.ContextMenu mnu_doc;
    /// <summary>
    /// Node the form was opened for. SetFields reads its SQLText to choose between default values
    /// and saved parameter values.
    /// </summary>
    private cNodeType current;
    /// <summary>
    /// Button edit named LOV_OBJECTID, found in SetDetPanel. It stays null when the panel has no
    /// such control, and SetFields and txb_lov_Click check or use it.
    /// </summary>
    private cJTButtonEdit btn_lov;
    /// <summary>
    /// Text control named OBJECTID. It receives the value picked through btn_lov.
    /// </summary>
    private cJTTextEdit txb_objectid;
    /// <summary>
    /// Report SQL text that may contain {field} placeholders. It must be set before SetDetPanel
    /// runs, because SetDetPanel scans it.
    /// </summary>
    private string s_repsql;
    /// <summary>
    /// Upper-case control name to control, filled in SetDetPanel. Hashtable.Add throws on a
    /// duplicate key, so each name can be registered once.
    /// </summary>
    private Hashtable ht_fields = new Hashtable();
    /// <summary>
    /// Placeholder names found in s_repsql, in order of appearance, excluding bruker_omrade.
    /// </summary>
    private List<string> repfields;

    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Takes a connection but does nothing with it. With no explicit base call, cForm's
    /// parameterless constructor runs.
    /// </summary>
    public cReportSearchParamForm(cDBConn conn)
    {
    }

    /// <summary>
    /// Resolves the report SQL, builds the panel, and then either loads the given query DataSet or
    /// starts a new record.
    /// </summary>
    public cReportSearchParamForm(cDBConn conn, cNodeType jtnode, string s_category, string s_event, DataSet ds_query) : base(conn, jtnode, s_category, s_event)
    {
      try
      {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();

        if (jtnode != null)
        {
          // The merk column on the node's own row is preferred. The objekter table is queried by
          // NodeCode only when the row lacks that column and the category is RAPPORTER.
          if (jtnode.NodeRow != null && jtnode.NodeRow.Table.Columns.Contains("merk"))
          {
            s_repsql = jtnode.NodeRow["merk"].ToString();
          }
          else if (jtnode.ObjectCategory == "RAPPORTER")
          {
            s_repsql = HelpClasses.GetDBText("select merk from objekter where objectid = " + jtnode.NodeCode).ToString();
          }

          // A value of the form SavedInBrukerXML:<index> means the real text is held in
          // BRUKER_XML. Substring(17) skips the 17-character prefix, so SavedInBrukerXML:42 yields
          // index 42.
          if (s_repsql != null && s_repsql.StartsWith("SavedInBrukerXML:"))
          {
            int indeks = Convert.ToInt32(s_repsql.Substring(17));
            MemoryStream ms = new MemoryStream();
            cDBDoc.GetTextFromDB(cActiveConn.ActiveConn, ref ms, indeks, "BRUKER_XML");
            // When nothing is read, s_repsql keeps the marker text.
            if (ms.Length > 0)
            {
              ms.Position = 0;
              BinaryReader br = new BinaryReader(ms);
              // The stream is rewound first so the read starts at byte zero.
              byte[] bytes = br.ReadBytes((int)ms.Length);
              char[] charArray = new char[bytes.Length / 2];
              // BlockCopy copies raw bytes, so each pair of bytes becomes one UTF-16 char in
              // machine byte order. For example, 6 bytes become 3 chars.
              System.Buffer.BlockCopy(bytes, 0, charArray, 0, bytes.Length);
              s_repsql = new String(charArray);
            }
          }
        }

        // The first three characters are dropped from LS_DET_ variants, so LS_DET_X becomes DET_X.
        FormObjectVariant = jtnode.ObjectCatType;
        if (FormObjectVariant.StartsWith("LS_DET_"))
        {
          FormObjectVariant = FormObjectVariant.Substring(3);
        }
        // current must be assigned before SetDetPanel, because SetDetPanel ends by calling
        // SetFields, which reads current.SQLText.
        current = jtnode;
        // A false result means no fields could be built, and the form disposes itself.
        if (!this.SetDetPanel())
        {
          this.Dispose();
        }
        // A non-empty query DataSet is loaded into the cUserQuery object. Otherwise a new object
        // is started under the node.
        if (dbval_object != null)
        {
          if (ds_query != null && ds_query.Tables[0].Rows.Count > 0)
          {
            ((cUserQuery)dbval_object).SetDataSet(ds_query);
          }
          else
          {
            // When the node code converts to a negative object id, the parent node's code is used
            // for the new record instead.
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
        // Replaces any inherited context menu with an empty one.
        mnu_doc = new ContextMenu();
        this.ContextMenu = mnu_doc;
      }
      catch (cDBException ce)
      {
        cUserMessage.ShowMessage(ce.JTMessage);
      }
      catch (Exception e)
      {
        // Exception messages act as signals. FileNotFound rolls back the form's connection and
        // then disposes. DataNotFound and NoPrivilegies dispose without a message. Anything else
        // goes to the general handler.
        if (e.Message == "FileNotFound")
        {
          formactiveconn.Rollback();
          this.Dispose();
        }
        else if (e.Message == "DataNotFound")
        {
          this.Dispose();
        }
        else if (e.Message == "NoPrivilegies")
        {
          this.Dispose();
        }
        else
        {
          cUserMessage.ExceptionHandling(e);
        }
      }
    }
   
    /// <summary>
    /// Delegates to the base class unchanged.
    /// </summary>
    public override string SaveChanges()
    {
      return base.SaveChanges();
    }

    /// <summary>
    /// Loads a saved list of cObject.PanQuery entries into the panel. Entries before the first
    /// SEPERATOR go to the panel, and every later entry goes to alBUQry. For example, [A, B,
    /// SEPERATOR, C] shows A and B, and the separator itself is kept nowhere.
    /// </summary>
    public void SetQuery(ArrayList qrylist)
    {
      // Clears the panel first, so fields missing from the list do not keep earlier values.
      pan_detpanel.ClearControlValues();

      ArrayList alParamQry = new ArrayList();
      ArrayList alBUQry = new ArrayList();

      cObject.PanQuery pq;
      bool b_isbu = false;
      for (int i = 0; i < qrylist.Count; i++)
      {
        pq = (cObject.PanQuery)qrylist[i];
        if (pq.fieldtype == "SEPERATOR")
        {
          b_isbu = true;
        }
        else
        {
          if (b_isbu)
          {
            alBUQry.Add(pq);
          }
          else
          {
            alParamQry.Add(pq);
          }
        }
      }
      pan_detpanel.SetQuery(alParamQry, true);
    }
    
    /// <summary>
    /// Returns true without writing anything. Storing happens in SaveRepDef, which calls base.Save.
    /// </summary>
    public override bool Save()
    {
      return true;
    }

    /// <summary>
    /// A null or empty node code leaves dbval_object untouched.
    /// </summary>
    public override void NewRecord(string s_nodecode, string scat)
    {
      if (s_nodecode != null && s_nodecode.Length > 0)
      {
        dbval_object.NewObject(s_nodecode, scat, callingnode);
      }
    }

    /// <summary>
    /// When the base panel has fields, that panel is used as is. Otherwise a panel is built from
    /// the placeholders in s_repsql, and field rows are looked up in objektledetekster (kategori
    /// RAPPARAM, visformreport S). The panel's controls are then wired and filled.
    /// </summary>
    protected override bool SetDetPanel()
    {
      // Cleared before the base call, so no image id carries over from earlier state.
      s_image_id = null;
      bool b_hasfields = base.SetDetPanel();
      DataSet ds_repfields = new DataSet();
      if (!b_hasfields && s_repsql != null && s_repsql.Length > 0)
      {
        int i_start = 0, i_end = 0;

        i_end = 0;
        // When there is no "{", i_start is -1 and the "}" search starts at 0. The check below
        // rejects that case.
        i_start = s_repsql.IndexOf("{", 0);
        i_end = s_repsql.IndexOf("}", i_start + 1);

        if (i_start > -1 && i_end > -1 && i_end > i_start)
        {
          repfields = new List<string>();

          // Each pass takes the text between one brace pair, then searches for the next "{" after
          // the previous "}". For example, "a = {YEAR} and b = {bruker_omrade}" adds YEAR only. A
          // "{" with no later "}" ends the loop.
          while (i_start > -1 && i_end > -1)
          {
            if (i_start > -1 && i_end > -1)
            {
              string field = s_repsql.Substring(i_start + 1, i_end - i_start - 1);
              if (field != "bruker_omrade")
              {
                repfields.Add(field);
                // Field names are matched in upper case against feltnavn, with single quotes
                // doubled. Each query loads into the same DataSet under the table name
                // objektledetekster.
                string s_sql = "select * from objektledetekster where kategori = 'RAPPARAM' and visformreport = 'S' and feltnavn = '" + field.ToUpper().Replace("'", "''") + "'";
                cActiveConn.ActiveConn.GetDataSet(ref ds_repfields, "objektledetekster", s_sql);
              }
            }
            else
            {
              i_start = -1;
            }
            i_start = s_repsql.IndexOf("{", i_end + 1);
            i_end = s_repsql.IndexOf("}", i_start + 1);
          }

          if (repfields.Count > 0)
          {
            if (ds_repfields.Tables.Count > 0)
            {
              // Stacks the fetched field rows 30 units apart, starting at 30: the first row goes
              // to 30, the second to 60, the third to 90. Label (ypos_l) and editor share each
              // position.
              int ypos = 30;
              foreach (DataRow dr in ds_repfields.Tables[0].Rows)
              {
                dr["ypos"] = ypos;
                dr["ypos_l"] = ypos;
                ypos = ypos + 30;
              }
            }
          }
        }
      }

      // Builds a fresh detail panel whose single group control fills it, with the fields from the
      // objektledetekster rows.
      if (!b_hasfields && ds_repfields.Tables.Count > 0)
      {
        pan_detpanel = new cDetPanel(cActiveConn.ActiveConn);
        pan_detpanel.Dock = DockStyle.Fill;

        cJTGroupControl gc_tmp = new cJTGroupControl();
        gc_tmp.Dock = DockStyle.Fill;
        pan_detpanel.AddFieldsForGroup(gc_tmp, ref ds_repfields);
        pan_detpanel.Controls.Add(gc_tmp);
        b_hasfields = true;
      }

      
      // Attaches the panel and locates the controls the event handlers need by upper-case name.
      if (b_hasfields)
      {
        pan_detpanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
        this.Controls.Add(pan_detpanel);
#region finn felter
        // When several controls are named OBJECTID, the last one found is kept.
        if (pan_detpanel.TextControlsVal != null)
        {
          for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
          {
            if (((Control)pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "OBJECTID")
            {
              txb_objectid = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
            }
          }
        }

        if (pan_detpanel.DetachedButtonEdits != null)
        {
          for (int i = 0; i < pan_detpanel.DetachedButtonEdits.Count; i++)
          {
            // The LOV_OBJECTID button opens the LOV on click, and its first button is switched to
            // a glyph showing the LOV image.
            if (((Control)pan_detpanel.DetachedButtonEdits[i]).Name.ToUpper() == "LOV_OBJECTID")
            {
              btn_lov = (cJTButtonEdit)pan_detpanel.DetachedButtonEdits[i];
              btn_lov.Click += new EventHandler(txb_lov_Click);

              btn_lov.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
              btn_lov.Properties.Buttons[0].Image = cLanviZo.GetJTImage("LOV");
            }
          }
        }

        // The K1..K10 and OBJGRP lookups are registered so that changing one refreshes the
        // dependent lookup (see cReportSearchParamForm_jtcombochanged).
        for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
        {
          string s_name = ((Control)pan_detpanel.LookupEdits[i]).Name.ToUpper();
          if (s_name == "OBJGRP_CODE" || s_name == "OBJGRP_TYPE" || s_name == "K1" || s_name == "K2" || s_name == "K3" || s_name == "K4" || s_name == "K5" || s_name == "K6" || s_name == "K7" || s_name == "K8" || s_name == "K9" || s_name == "K10")
          {
            ht_fields.Add(s_name, pan_detpanel.LookupEdits[i]);
            ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).jtcombochanged += new EventHandler(cReportSearchParamForm_jtcombochanged);
          }
        }

        for (int i = 0; i < pan_detpanel.Labels.Count; i++)
        {
          string s_name = ((Control)pan_detpanel.Labels[i]).Name.ToUpper();
          // Substring(7) removes "LABEL_K" and leaves the level number, so LABEL_K3 gets the
          // level-3 prompt for category U followed by a colon.
          if (s_name == "LABEL_K1" || s_name == "LABEL_K2" || s_name == "LABEL_K3" || s_name == "LABEL_K4" || s_name == "LABEL_K5" || s_name == "LABEL_K6" || s_name == "LABEL_K7" || s_name == "LABEL_K8" || s_name == "LABEL_K9" || s_name == "LABEL_K10")
          {
            ((cJTLabel)pan_detpanel.Labels[i]).Text = WELDEBEX.cCommonSQL.EquipLevelPrompt(formactiveconn, "U", s_name.Substring(7)) + ":";
          }
        }

        // For OMRADELISTE and TILSTPARAMLISTE, the panel's own button handler is removed and
        // replaced by a picklist handler that writes a comma-separated selection.
        for (int i = 0; i < pan_detpanel.ButtonEdits.Count; i++)
        {
          string s_name = ((Control)pan_detpanel.ButtonEdits[i]).Name.ToUpper();
          if (s_name == "OMRADELISTE")
          {
            ht_fields.Add(s_name, pan_detpanel.ButtonEdits[i]);
            cJTCodeTextEdit cmp = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            pan_detpanel.RemoveButtonClickHandler_txb_detfield(cmp);
            cmp.jtbuttoneditclick += new EventHandler(cReportSearchParamForm_jtbuttoneditclick);
          }
          else if (s_name == "TILSTPARAMLISTE")
          {
            ht_fields.Add(s_name, pan_detpanel.ButtonEdits[i]);
            cJTCodeTextEdit cmp = (cJTCodeTextEdit)pan_detpanel.ButtonEdits[i];
            pan_detpanel.RemoveButtonClickHandler_txb_detfield(cmp);
            cmp.jtbuttoneditclick += new EventHandler(cReportSearchParamForm2_jtbuttoneditclick);
          }
        }
#endregion
      }

      

      // Runs after wiring, because SetFields may set btn_lov, which is found above.
      SetFields();
      return b_hasfields;
    }

    /// <summary>
    /// Builds an SQL filter from the K1..K(i_level-1) lookups that have a value, with quotes
    /// doubled. For example, at level 3 with K1='A' and K2 empty, it returns " and k1 = 'A'". It
    /// returns "" at level 1 or below, or when nothing is chosen.
    /// </summary>
    private string GetParentCodes(int i_level)
    {
      string s_sql = "";
      if (i_level > 1)
      {
        for (int j = 1; j < i_level; j++)
        {
          if (ht_fields.ContainsKey("K" + j.ToString()))
          {
            if (((cJTLookUpEdit)ht_fields["K" + j.ToString()]).EditValue != null)
            {
              string s_temp = ((cJTLookUpEdit)ht_fields["K" + j.ToString()]).EditValue.ToString();
              if (s_temp.Length > 0)
              {
                if (s_sql.Length > 0)
                {
                  s_sql = s_sql + " and k" + j.ToString() + " = '" + s_temp.Replace("'", "''") + "'";
                }
                else
                {
                  s_sql = "k" + j.ToString() + " = '" + s_temp.Replace("'", "''") + "'";
                }
              }
            }
          }
        }
      }
      if (s_sql.Length > 0)
      {
        s_sql = " and " + s_sql;
      }
      return s_sql;
    }

    /// <summary>
    /// Opens a picklist for OMRADELISTE. The source holds every utstyr code on one level, filtered
    /// by the parent K values. The destination holds the codes already in the field. The result is
    /// written back as a comma-separated list.
    /// </summary>
    private void cReportSearchParamForm_jtbuttoneditclick(object sender, EventArgs e)
    {
      string s_message = "OK";
      try
      {
        if (ht_fields.ContainsKey("OMRADELISTE"))
        {
          cJTCodeTextEdit chosenplist = (cJTCodeTextEdit)ht_fields["OMRADELISTE"];
          cJTPickList pl = new cJTPickList();
          DataTable dt_lvl = new DataTable();
          DataTable dt_chosenpath = new DataTable();

          // The level is 1, except under the EBL code plan, where it is NoOfEquipLevels minus 5.
          // For example, 8 levels gives level 3.
          string s_no = "1";
          if (cStartData.CodePlanName == "EBL")
          {
            s_no = (cStartData.NoOfEquipLevels - 5).ToString();
          }
          int i_eqlevel = Convert.ToInt32(s_no);
          string s_parentcodes = GetParentCodes(i_eqlevel);

          string s_sql = "select k" + s_no + ", k" + s_no + " || ' - ' || navn as navn from utstyr where valid_areas and nivaa = " + s_no + " and kategori = 'U' " + s_parentcodes + " order by k" + s_no;
          s_sql = cJTGetDataLists.ReplaceSQLText(formactiveconn, s_sql, "", "", "", null);
          s_message = formactiveconn.GetDataTable(ref dt_lvl, s_sql);
          if (s_message != "OK")
          {
            throw new cDBException(s_message);
          }

          // With no current value, " and 1=2 " gives an empty destination list. A value "A,B"
          // becomes in ('A','B').
          string s_where = " and 1=2 ";
          if (chosenplist.EditValue != null && chosenplist.EditValue.ToString().Length > 0)
          {
            s_where = " and k" + s_no + " in ('" + chosenplist.EditValue.ToString().Replace("'", "''").Replace(",", "','") + "') ";
          }

          s_sql = "select k" + s_no + ", k" + s_no + " || ' - ' || navn as navn from utstyr where valid_areas and nivaa = " + s_no + " and kategori = 'U' " + s_parentcodes + " " + s_where + " order by k" + s_no;
          s_sql = cJTGetDataLists.ReplaceSQLText(formactiveconn, s_sql, "", "", "", null);
          s_message = formactiveconn.GetDataTable(ref dt_chosenpath, s_sql);
          if (s_message != "OK")
          {
            throw new cDBException(s_message);
          }

          pl.SetSourceData(dt_lvl, "navn", "k" + s_no);
          pl.SetDestinationData(dt_chosenpath, "navn", "k" + s_no);

          // On OK, the first column of each chosen row is joined with commas. An empty choice
          // writes "" to the field, and Cancel leaves the field as it was.
          if (pl.ShowDialog() == DialogResult.OK)
          {
            string s_sel = "";
            if (pl.ChosenData.Rows.Count > 0)
            {
              foreach (DataRow dr_row in pl.ChosenData.Rows)
              {
                if (s_sel.Length == 0)
                {
                  s_sel = dr_row[0].ToString();
                }
                else
                {
                  s_sel = s_sel + "," + dr_row[0].ToString();
                }
              }
            }

            chosenplist.EditValue = s_sel;
          }
        }
      }
      catch (cDBException ce)
      {
        cUserMessage.ShowMessage(ce.JTMessage);
      }
      catch (Exception ex)
      {
        cUserMessage.ShowMessage(ex.Message);
      }
    }

    /// <summary>
    /// Same picklist flow for TILSTPARAMLISTE. The rows are condition parameters with paramnr &gt;=
    /// -2 whose kategori is TILST or null (nvl). Names come from the column for the current
    /// language suffix, and codes are P plus paramnr.
    /// </summary>
    private void cReportSearchParamForm2_jtbuttoneditclick(object sender, EventArgs e)
    {
      string s_message = "OK";
      try
      {
        if (ht_fields.ContainsKey("TILSTPARAMLISTE"))
        {
          cJTCodeTextEdit chosenplist = (cJTCodeTextEdit)ht_fields["TILSTPARAMLISTE"];
          cJTPickList pl = new cJTPickList();
          DataTable dt_lvl = new DataTable();
          DataTable dt_chosenpath = new DataTable();

          string s_sql = "select p.beskrivelse_" + cStartData.LangSuffix + " Navn, 'P' || to_char(p.paramnr) Kode from t159tilstandsparam p where p.paramnr >= -2 and " + cDBFunctions.nvl("p.kategori","'TILST'") + " = 'TILST' order by 1";
          s_sql = cJTGetDataLists.ReplaceSQLText(formactiveconn, s_sql, "", "", "", null);
          s_message = formactiveconn.GetDataTable(ref dt_lvl, s_sql);
          if (s_message != "OK")
          {
            throw new cDBException(s_message);
          }

          string s_where = " and 1=2 ";
          if (chosenplist.EditValue != null && chosenplist.EditValue.ToString().Length > 0)
          {
            // Already-chosen entries are matched by description, not by code, against the
            // comma-separated field value.
            s_where = " and p.beskrivelse_" + cStartData.LangSuffix + " in ('" + chosenplist.EditValue.ToString().Replace("'", "''").Replace(",", "','") + "') ";
          }

          s_sql = "select p.beskrivelse_" + cStartData.LangSuffix + " Navn, 'P' || to_char(p.paramnr) Kode from t159tilstandsparam p where p.paramnr >= -2 and " + cDBFunctions.nvl("p.kategori", "'TILST'") + " = 'TILST' " + s_where + " order by 1";
          s_sql = cJTGetDataLists.ReplaceSQLText(formactiveconn, s_sql, "", "", "", null);
          s_message = formactiveconn.GetDataTable(ref dt_chosenpath, s_sql);
          if (s_message != "OK")
          {
            throw new cDBException(s_message);
          }

          pl.SetSourceData(dt_lvl, "navn", "Kode");
          pl.SetDestinationData(dt_chosenpath, "navn", "Kode");

          if (pl.ShowDialog() == DialogResult.OK)
          {
            string s_sel = "";
            if (pl.ChosenData.Rows.Count > 0)
            {
              foreach (DataRow dr_row in pl.ChosenData.Rows)
              {
                if (s_sel.Length == 0)
                {
                  s_sel = dr_row[0].ToString();
                }
                else
                {
                  s_sel = s_sel + "," + dr_row[0].ToString();
                }
              }
            }
            chosenplist.EditValue = s_sel;
          }
        }
      }
      catch (cDBException ce)
      {
        cUserMessage.ShowMessage(ce.JTMessage);
      }
      catch (Exception ex)
      {
        cUserMessage.ShowMessage(ex.Message);
      }
    }

    /// <summary>
    /// A change in Kn reloads K(n+1) with the codes on level n+1, filtered by every set K1..Kn
    /// value. A change in OBJGRP_CODE reloads OBJGRP_TYPE. Names are compared as given, with no
    /// upper-casing here.
    /// </summary>
    private void cReportSearchParamForm_jtcombochanged(object sender, EventArgs e)
    {
      string s_name = ((Control)((DevExpress.XtraEditors.BaseEdit)sender)).Name;
      int i_level = 0;
      if (s_name == "K1" || s_name == "K2" || s_name == "K3" || s_name == "K4" || s_name == "K5" || s_name == "K6" || s_name == "K7" || s_name == "K8" || s_name == "K9" || s_name == "K10")
      {
        // For example, changing K3 gives i_level 4, so K4 is reloaded. Changing K10 looks for K11,
        // which is not registered, so nothing happens.
        i_level = Convert.ToInt32(s_name.Substring(1)) + 1;
        if (ht_fields.ContainsKey("K" + i_level.ToString()))
        {
          string s_sql = "";
          if (i_level > 0)
          {
            for (int j = 1; j < i_level; j++)
            {
              if (ht_fields.ContainsKey("K" + j.ToString()))
              {
                object o = ((cJTLookUpEdit)ht_fields["K" + j.ToString()]).EditValue;
                if (o != null && o.ToString().Length > 0)
                {
                  s_sql += " and k" + j.ToString() + " = '" + o.ToString().Replace("'", "''") + "' ";
                }
              }
            }
          }

          // Level 2 is additionally filtered by valid_level2. Higher levels use the always-true
          // condition 1=1.
          string s_valid = "1=1";
          if (i_level == 1) s_valid = "valid_level1";
          else if (i_level == 2) s_valid = "valid_level2";

          string s_levsql = "select k" + i_level + ", k" + i_level + " || ' - ' || navn from utstyr where " + s_valid + " and kategori = 'U' and nivaa = " + i_level + s_sql + " order by 1";
          ((cJTLookUpEdit)ht_fields["K" + i_level.ToString()]).UpdateDataFromSQL(s_levsql);
        }
      }
      else if (s_name == "OBJGRP_CODE")
      {
        // The type is cleared first so it cannot keep a value from a different group code. Types
        // are then listed for the chosen code, or all types when the code is empty.
        if (ht_fields.ContainsKey("OBJGRP_TYPE"))
        {
          ((cJTLookUpEdit)ht_fields["OBJGRP_TYPE"]).EditValue = null;
          string s_sql = "";
          if (((cJTLookUpEdit)sender).EditValue != null)
          {
            string s_objgrptype = ((cJTLookUpEdit)sender).EditValue.ToString();
            s_sql = "select objgrp_type, description_lang from objgrptype where objgrp_code = '" + s_objgrptype.Replace("'", "''") + "' order by 2";
          }
          else
          {
            s_sql = "select objgrp_type, description_lang from objgrptype order by 2";
          }

          ((cJTLookUpEdit)ht_fields["OBJGRP_TYPE"]).UpdateDataFromSQL(s_sql);
        }
      }
    }

    /// <summary>
    /// Compares the LOV button value before and after the LOV dialog. When the value changed and an
    /// OBJECTID field exists, the picked value is copied there and the button shows the equipment
    /// name instead.
    /// </summary>
    private void txb_lov_Click(object sender, EventArgs e)
    {
      string i = "";
      string j = "";

      if (btn_lov.EditValue != null)
        i = btn_lov.EditValue.ToString();

      cForm.UseLOV(formactiveconn, new DataSet(), (Control)sender, "");

      if (btn_lov.EditValue != null)
        j = btn_lov.EditValue.ToString();

      if (j != i && txb_objectid != null)
      {
        txb_objectid.EditValue = btn_lov.EditValue;
        if (txb_objectid.EditValue != null)
          btn_lov.EditValue = cFunctions.EquipmentName(formactiveconn, txb_objectid.EditValue.ToString(), false);
      }

    }

    /// <summary>
    /// Runs in one of two modes. With no SQLText on the node, each control takes the default from
    /// its cControl tag. Otherwise, values come from the node's saved parameters, matched on
    /// FieldName. Any exception ends the filling for the remaining controls without a message.
    /// </summary>
    private void SetFields()
    {
      try
      {
        if (current.SQLText == null)
        {
          if (pan_detpanel.TextControlsVal != null)
          {
            for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
            {
              if (((cJTTextEdit)pan_detpanel.TextControlsVal[i]).Tag != null)
              {
                JTLib.cControl jc = (JTLib.cControl)((cJTTextEdit)pan_detpanel.TextControlsVal[i]).Tag;
                if (jc.DefaultValue.Length > 0)
                {
                  // Year defaults are the current year, or the current year minus two, as text.
                  if (jc.DefaultValue == "YEARNOW-2")
                  {
                    ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).EditValue = (DateTime.Now.Year - 2).ToString();
                  }
                  else if (jc.DefaultValue == "YEARNOW")
                  {
                    ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).EditValue = DateTime.Now.Year.ToString();
                  }
                  else if (jc.DefaultValue == "WEEKNOW-2")
                  {
                    // The week number comes from the current culture's calendar, using the week
                    // rule and first day from cStartData. It is formatted with two digits, so week
                    // 9 with WEEKNOW-2 gives 07. If the call throws, the week stays 0 and WEEKNOW
                    // gives 00.
                    int i_week = 0;
                    try
                    {
                      i_week = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, JTLib.cStartData.CalendarWeekRule, JTLib.cStartData.DayOfWeek);
                    }
                    catch { }
                    ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).EditValue = (i_week - 2).ToString("00");
                  }
                  else if (jc.DefaultValue == "WEEKNOW")
                  {
                    int i_week = 0;
                    try
                    {
                      i_week = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, JTLib.cStartData.CalendarWeekRule, JTLib.cStartData.DayOfWeek);
                    }
                    catch { }
                    ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).EditValue = i_week.ToString("00");
                  }
                  else
                  {
                    ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).EditValue = jc.DefaultValue;
                  }
                }
              }
            }
          }
          if (pan_detpanel.CheckEdits != null)
          {
            for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
            {
              if (((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Tag != null)
              {
                JTLib.cControl jc = (JTLib.cControl)((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Tag;
                // Only the default J checks the box. Any other default, including empty, unchecks
                // it.
                if (jc.DefaultValue == "J")
                {
                  ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Checked = true;
                }
                else
                {
                  ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Checked = false;
                }
              }
            }
          }
          if (pan_detpanel.DateEdits != null)
          {
            for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
            {
              if (((cJTDateEdit)pan_detpanel.DateEdits[i]).Tag != null)
              {
                JTLib.cControl jc = (JTLib.cControl)((cJTDateEdit)pan_detpanel.DateEdits[i]).Tag;
                try
                {
                  if (jc.DefaultValue.Length > 0)
                  {
                    // TODAY uses the current date and time. FIRSTOFYEAR steps back DayOfYear-1
                    // days, so day 40 moves back 39 days to January 1 and keeps the time of day.
                    // Any other text is parsed with Convert.ToDateTime, and a parse failure leaves
                    // the control unchanged.
                    if (jc.DefaultValue == "TODAY")
                    {
                      ((cJTDateEdit)pan_detpanel.DateEdits[i]).DateTime = DateTime.Now;
                    }
                    else if (jc.DefaultValue == "FIRSTOFYEAR")
                    {
                      ((cJTDateEdit)pan_detpanel.DateEdits[i]).DateTime = DateTime.Now.AddDays(-DateTime.Now.DayOfYear + 1);
                    }
                    else
                    {
                      ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = Convert.ToDateTime(jc.DefaultValue);
                    }
                  }
                }
                catch
                {
                }
              }
            }
          }

          if (pan_detpanel.LookupEdits != null)
          {
            for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
            {
              if (((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).Tag != null)
              {
                JTLib.cControl jc = (JTLib.cControl)((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).Tag;
              }
            }
          }
        }
        else
        {
          ArrayList qry = new ArrayList();
          ArrayList qry2 = new ArrayList();
          // Fills qry with the parameter entries saved on the node. Only qry is used below.
          cJTReports.GetParamDetailsFromNode(current, ref qry, ref qry2);
          if (pan_detpanel.TextControlsVal != null)
          {
            for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
            {
              if (((cJTTextEdit)pan_detpanel.TextControlsVal[i]).Tag != null)
              {
                JTLib.cControl jc = (JTLib.cControl)((cJTTextEdit)pan_detpanel.TextControlsVal[i]).Tag;
                for (int j = 0; j < qry.Count; j++)
                {
                  cObject.PanQuery pq = (cObject.PanQuery)qry[j];
                  // When several entries share a field name, the last one wins. For the
                  // T135RESSURSER.OBJECTID field, the LOV button also shows the equipment name.
                  if (pq.fieldname == jc.FieldName)
                  {
                    ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).EditValue = pq.fieldvalue;
                    if (jc.FieldName.ToUpper() == "T135RESSURSER.OBJECTID" && btn_lov != null)
                    {
                      btn_lov.EditValue = cFunctions.EquipmentName(formactiveconn, pq.fieldvalue, false);
                    }
                  }
                }
              }
            }
          }
          if (pan_detpanel.CheckEdits != null)
          {
            for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
            {
              if (((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Tag != null)
              {
                JTLib.cControl jc = (JTLib.cControl)((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Tag;
                for (int j = 0; j < qry.Count; j++)
                {
                  cObject.PanQuery pq = (cObject.PanQuery)qry[j];
                  if (pq.fieldname == jc.FieldName)
                  {
                    // A saved value of J checks the box, and any other matched value unchecks it.
                    // Unmatched boxes keep their state.
                    if (pq.fieldvalue == "J")
                    {
                      ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Checked = true;
                    }
                    else
                    {
                      ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Checked = false;
                    }
                  }
                }
              }
            }
          }
          if (pan_detpanel.DateEdits != null)
          {
            for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
            {
              if (((cJTDateEdit)pan_detpanel.DateEdits[i]).Tag != null)
              {
                JTLib.cControl jc = (JTLib.cControl)((cJTDateEdit)pan_detpanel.DateEdits[i]).Tag;
                // Unlike the other controls, a date is cleared when no saved entry matches or the
                // saved value is empty.
                bool b_set = false;
                for (int j = 0; j < qry.Count; j++)
                {
                  cObject.PanQuery pq = (cObject.PanQuery)qry[j];
                  if (pq.fieldname == jc.FieldName)
                  {
                    if (pq.fieldvalue.Length > 0)
                    {
                      ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = Convert.ToDateTime(pq.fieldvalue);
                    }
                    else
                    {
                      ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = null;
                    }
                    b_set = true;
                  }
                }
                if (!b_set)
                {
                  ((cJTDateEdit)pan_detpanel.DateEdits[i]).EditValue = null;
                }
              }
            }
          }
          if (pan_detpanel.LookupEdits != null)
          {
            for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
            {
              if (((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).Tag != null)
              {
                JTLib.cControl jc = (JTLib.cControl)((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).Tag;
                for (int j = 0; j < qry.Count; j++)
                {
                  cObject.PanQuery pq = (cObject.PanQuery)qry[j];
                  if (pq.fieldname == jc.FieldName)
                  {
                    ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]).EditValue = pq.fieldvalue;
                  }
                }
              }
            }
          }
        }
      }
      catch { }
    }
    
    /// <summary>
    /// Subscribed in SetDetPanel. It takes no action when the panel data changes.
    /// </summary>
    private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
    {
    }
    #region Windows Form Designer generated code

    /// <summary>
    /// Releases the designer container, then lets the base class dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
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
    #endregion
    
    /// <summary>
    /// Closes by disposing the parent control, so the form is expected to sit inside a parent
    /// container. Save itself only returns true.
    /// </summary>
    private void btn_save_Click(object sender, EventArgs e)
    {
      Save();
      this.Parent.Dispose();
    }

    private void btn_cancel_Click(object sender, EventArgs e)
    {
      this.Parent.Dispose();
    }

    /// <summary>
    /// Returns the panel's query list, or null when there is no panel or building it fails.
    /// Failures are shown to the user.
    /// </summary>
    internal ArrayList GetQuery()
    {
      ArrayList al_query = null;
      string s_message = "OK";
      try
      {
        if (pan_detpanel != null)
        {
          al_query = pan_detpanel.BuildQuery();
          if (s_message != "OK")
          {
            throw new cDBException(s_message);
          }
        }
      }
      catch (cDBException e)
      {
        cUserMessage.ShowMessage(e.JTMessage);
      }
      catch (Exception e)
      {
        cUserMessage.ExceptionHandling(e);
      }

      return al_query;
    }

    /// <summary>
    /// Does nothing and returns false when al_query is empty. With editreport null, it asks for a
    /// name and saves through base.Save inside a transaction. Otherwise editreport is used as the
    /// brukersporringer indeks to update. Any exception makes it return false.
    /// </summary>
    internal bool SaveRepDef(ArrayList al_query, string editreport, ref string newsql)
    {
      bool b_saved = false;
      string s_message = "OK";

      try
      {
        if (al_query.Count > 0)
        {
          ((cUserQuery)dbval_object).QryList = al_query;
          bool b_ask = true;
          string s_query_name = ((cUserQuery)dbval_object).QueryName;
          if (s_query_name == null)
            s_query_name = "";
          string noname = "";
          bool b_save = false;

          if (editreport == null)
          {
            // Keeps asking until a name is accepted or the dialog is cancelled. An empty name asks
            // again, and a name equal to the current one is accepted without CheckName. A name
            // reported as Exists shows a message and asks again.
            while (b_ask)
            {
              cJTInputBox j = new cJTInputBox(cJTApplicationText.GetUserMessage("SAVEREPORTNAME"), s_query_name);

              if (j.ShowDialog() == DialogResult.OK)
              {
                noname = j.InputValue;
                if (noname.Length > 0)
                {
                  if (noname != s_query_name)
                  {
                    //check navn
                    s_message = ((cUserQuery)dbval_object).CheckName(noname);
                    if (s_message == "Exists")
                    {
                      cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SAVEDREPORTEXISTS"));
                      b_ask = true;
                    }
                    else
                    {
                      b_ask = false;
                      b_save = true;
                    }
                  }
                  else
                  {
                    b_ask = false;
                    b_save = true;
                  }
                }
                else
                {
                  b_ask = true;
                  b_save = false;
                }
              }
              else
              {
                b_ask = false;
                b_save = false;
              }
              j.Dispose();
              j = null;
            }

            if (b_save)
            {
              if (noname != s_query_name)
              {
                ((cUserQuery)dbval_object).QueryName = noname;
              }
              // A transaction is opened before base.Save writes the query object.
              formactiveconn.BeginTransaction();
              b_saved = base.Save();
            }
            else
            {
              b_saved = false;
            }
          }
          else
          {
            // Writes the query object's SQLText into sql_tekst and commits. Success in this branch
            // is reported through newsql, and the return value stays false.
            int rowsaffected = -1;
            string rs = ((cUserQuery)dbval_object).SQLText;
            string upd = "update brukersporringer set sql_tekst = '" + rs.Replace("'", "''") + "' where indeks = " + editreport;
            formactiveconn.NewUpdateCommand(upd);
            formactiveconn.ExecuteUpdateSQL(ref rowsaffected);
            formactiveconn.Commit();
            newsql = rs;
          }
        }
      }
      catch (Exception)
      {
        b_saved = false;
      }
      return b_saved;
    }
  }
}
