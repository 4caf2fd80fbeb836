  /*
   * Shows the standard task and object-group code tables in a master grid, with a linked detail
   * grid for three categories, and saves grid edits through dbval_object in one transaction on
   * activeconn. Toolbar events on the master grid start three maintenance jobs. One imports
   * standard task types, procedures, detail fields and their values from an Access file opened
   * over OLEDB. Another rebuilds object groups and types from the imported std_task tables, and a
   * third resets a table to its defaults with a text script. The import and rebuild jobs first
   * delete the rows flagged 'J', then insert new ones through formactiveconn. Event handlers and
   * generators show their errors with cUserMessage instead of throwing them.
   */
  using System;
  using System.Collections;
  using System.Windows.Forms;
  using DevExpress.XtraEditors;
  using System.Data;
  using WELDEBEX;
  using JTDBConn;
  using SeldaNex;
  using JTLib;
  using QuadaNix;
  using JTUserMessage;

  namespace SeldaNex
  {
      /// <summary>
      /// A form over one code category; the constructor builds the grids and loads the data, and
      /// the Save override writes the user's edits.
      /// </summary>
      public class cISYCodeForm : cForm
      {
          /// <summary>
          /// Connection given to the constructor; Save begins, commits and rolls back its
          /// transaction on it, and ResetToDefault checks it for a development database, while the
          /// generators and toolbar deletes use formactiveconn.
          /// </summary>
          private cDBConn activeconn;
          /// <summary>
          /// The form's DataSet, taken from FormDataSet after loading and handed by ref to each
          /// grid; ResetToDefault reads its tables by name and Save inspects the name of its first
          /// table.
          /// </summary>
          private DataSet ds_object;
          /// <summary>
          /// Every grid on the form, master first and the detail grid second when there is one;
          /// PostData walks this list to push pending edits.
          /// </summary>
          private ArrayList a_detgrids;
          /// <summary>
          /// Node type of the opened node, passed to GetData when a table is reloaded after
          /// ResetToDefault.
          /// </summary>
          private string s_codetype;
          /// <summary>
          /// The detail grid is only created for categories that have a detail category; otherwise
          /// gridC_detail stays null.
          /// </summary>
          private cJTDetailGridControl gridC_master, gridC_detail;
          private cJTGroupControl grp;
          /// <summary>
          /// Keys of object groups already written in the running generation;
          /// GenerateObjectGroupsFromStandard replaces it with an empty table at each start.
          /// </summary>
          private Hashtable ht_insertedtypes;
          /// <summary>
          /// Set when the master grid reports a deleted row and cleared only after a committed
          /// Save.
          /// </summary>
          private bool b_gridviewisdirty = false;
          /// <summary>
          /// Result of the last GenerateTaskFromStandard run, true only once all four insert steps
          /// returned OK; the GenSkjFromStd handler reads it to choose between Commit and Rollback.
          /// </summary>
          private bool b_taskgenerated = false;

          /// <summary>
          /// Loads data through dbval_object first, then builds the group control with a master
          /// grid and, for three categories, a detail grid under a split container.
          /// </summary>
          public cISYCodeForm(cDBConn conn, cNodeType jtnode, string s_category_in, string s_jobevent)
              : base(conn, jtnode, s_category_in, s_jobevent)
          {
              string s_category = s_category_in;
              activeconn = conn;
              FormObjectID = jtnode.NodeCode;
              string s_code = jtnode.NodeCode;
              a_detgrids = new ArrayList();
              // For the standard schedule category, only a node whose ObjectCategory is exactly
              // STD_TASKTYPE loads rows, limited to that node's children; other nodes of this
              // category load nothing here. Every other category loads with the pattern %.
              if (s_category.ToUpper() == "ISYKODE_STDSKJ")
              {
                  if (jtnode.ObjectCategory == "STD_TASKTYPE")
                  {
                      // QuoteSQL doubles any quote in the node code so the value stays inside the
                      // SQL literal.
                      dbval_object.GetData(" where parent_code = '" + QuoteSQL(jtnode.NodeCode) + "'");
                  }
              }
              else
              {
                  dbval_object.GetData("%");
              }
              s_codetype = jtnode.NodeType;
              // ds_object is read after GetData so the grids receive the loaded DataSet.
              ds_object = FormDataSet;
              grp = new cJTGroupControl();
              grp.Dock = DockStyle.Fill;
              // Caption is the CODESFOR menu text and the node name, each after a space.
              grp.Text = " " + cJTApplicationText.GetMenuText("CODESFOR") + " " + jtnode.NodeName;
              XtraUserControl C_Master = new XtraUserControl();
              // The master grid shows category s_category at width 815, with C_Master as its host;
              // the host's bounds are set below.
              gridC_master = new cJTDetailGridControl(activeconn, ref ds_object, s_code, s_category,
                    "", s_category, false, 815, false, ref C_Master);
              gridC_master.Dock = DockStyle.Fill;
              // The same dbval_object is given to both grids, and it is the object that Save and
              // the toolbar jobs save and reload.
              gridC_master.DBValObject = dbval_object;
              // Row changes drive the rich text write-back in gridC_master_jtgridrowchanged, and
              // toolbar clicks select the maintenance jobs.
              gridC_master.jtgridrowchanged += new EventHandler(gridC_master_jtgridrowchanged);
              gridC_master.jttoolbarclicked += new EventHandler(gridC_master_jttoolbarclicked);
              // These fixed bounds (820 by 370 at 10,30) only matter until the host is docked;
              // both branches below set Dock to Fill.
              C_Master.Left = 10;
              C_Master.Top = 30;
              C_Master.Width = 820;
              C_Master.Height = 370;
              a_detgrids.Add(gridC_master);

              // Three categories have a detail category: ISYKODE_OBJGRP gets ISYKODE_OBJGRPTYPE,
              // ISYKODE_STDSKJ gets ISYKODE_STDSKJDET and STD_TASKPROC gets STD_TASKPROC_DET; any
              // other category leaves the string empty and shows the master grid alone.
              string s_detgrid_category = "";
              if (s_category.ToUpper() == "ISYKODE_OBJGRP")
              {
                  s_detgrid_category = "ISYKODE_OBJGRPTYPE";
              }
              else if (s_category.ToUpper() == "ISYKODE_STDSKJ")
              {
                  s_detgrid_category = "ISYKODE_STDSKJDET";
              }
              else if (s_category.ToUpper() == "STD_TASKPROC")
              {
                  s_detgrid_category = "STD_TASKPROC_DET";
              }
              if (s_detgrid_category.Length > 0)
              {
                  // With a detail grid the master host is lowered to 345 so the two fit one above
                  // the other before docking.
                  C_Master.Height = 345;

                  XtraUserControl C_Detail = new XtraUserControl();
                  // The detail grid receives the master grid's GridBindingSource along with the
                  // detail category, given both as category and as the last argument. It gets no
                  // row-changed handler, so rich text write-back only happens for the master.
                  gridC_detail = new cJTDetailGridControl(activeconn, ref ds_object, s_code, s_detgrid_category,
                      "", s_detgrid_category, false, 815, false, ref C_Detail, gridC_master.GridBindingSource,
                      s_detgrid_category);
                  gridC_detail.Dock = DockStyle.Fill;
                  gridC_detail.DBValObject = dbval_object;
                  gridC_detail.jttoolbarclicked += new EventHandler(gridC_detail_jttoolbarclicked);
                  C_Detail.Left = C_Master.Left;
                  // Places the detail host 15 pixels under the master with the same width and
                  // height; docking in the split panel replaces these values as well.
                  C_Detail.Top = C_Master.Top + C_Master.Height + 15;
                  C_Detail.Width = C_Master.Width;
                  C_Detail.Height = C_Master.Height;
                  a_detgrids.Add(gridC_detail);

                  cJTSplitContainerControl C_SplitGrids = new cJTSplitContainerControl();
                  // The master goes into Panel1 and the detail into Panel2, with Horizontal false
                  // and the splitter at 500.
                  C_SplitGrids.Horizontal = false;
                  C_SplitGrids.Dock= DockStyle.Fill;
                  C_SplitGrids.SplitterPosition = 500;
                  grp.Controls.Add(C_SplitGrids);
                  // Once both hosts fill their panels, the split container decides their size.
                  C_Master.Dock = DockStyle.Fill;
                  C_Detail.Dock = DockStyle.Fill;
                  C_SplitGrids.Panel1.Controls.Add(C_Master);
                  C_SplitGrids.Panel2.Controls.Add(C_Detail);
              }
              else
              {
                  C_Master.Dock = DockStyle.Fill;
                  grp.Dock = DockStyle.Fill;
                  grp.Controls.Add(C_Master);
              }
              // The group control, holding either the split container or the lone master host, is
              // the control this constructor adds to the form.
              Controls.Add(grp);
          }

          /// <summary>
          /// Escapes a value for a single-quoted SQL literal by doubling each quote, e.g. a'b
          /// becomes a''b; null yields an empty string so callers can concatenate without a check.
          /// </summary>
          private static string QuoteSQL(string s_value)
          {
              if (s_value == null) { return ""; }
              return s_value.Replace("'", "''");
          }

          /// <summary>
          /// Handles detail grid toolbar events; for an EditMatrices event it reads the focused row
          /// and tests its fieldtype against COMBOBOX, showing a cDBException's JTMessage or any
          /// other exception's message.
          /// </summary>
          void gridC_detail_jttoolbarclicked(object sender, EventArgs e)
          {
              string s_ret = "OK";
              try
              {
                  // The cast expects FDVSQL.cJTEventArgs; any other EventArgs throws
                  // InvalidCastException, which the general catch shows.
                  FDVSQL.cJTEventArgs jte = (FDVSQL.cJTEventArgs)e;
                  if (jte.EventType.IndexOf("EditMatrices") > -1)
                  {
                      cNodeType jtnode = gridC_detail.FocusedRowNode;
                      if (jtnode.NodeRow != null && jtnode.NodeRow["fieldtype"].ToString() == "COMBOBOX")
                      {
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
          /// Dispatches master grid toolbar events by substring of EventType: GenSkjFromStd,
          /// GenObjectGroupsFromStd, or ResetToDefault followed by an underscore and a table name.
          /// They are tested in that order and the first match wins. Both catch blocks call
          /// Rollback on formactiveconn, whichever branch was running.
          /// </summary>
          void gridC_master_jttoolbarclicked(object sender, EventArgs e)
          {
              string s_ret = "OK";
              try
              {
                  FDVSQL.cJTEventArgs jte = (FDVSQL.cJTEventArgs)e;
                  if (jte.EventType.IndexOf("GenSkjFromStd") > -1)
                  {
                      // The deletes below and the generated inserts run in one transaction on
                      // formactiveconn. Exceptions raised here roll it back in the catch blocks.
                      // GenerateTaskFromStandard catches its own errors, so the Commit only runs
                      // when it reports a finished import; otherwise the deletes are rolled back.
                      formactiveconn.BeginTransaction();
                      // remove current STD_TASKPROC and STD_TAKSTYPE
                      foreach (System.Data.DataTable dt in dbval_object.DSObject.Tables)
                      {
                          // Emptying the form's tables hides the rows about to be deleted, and
                          // AcceptChanges then leaves no pending changes for a later Save to
                          // write.
                          dt.Clear();
                      }
                      s_ret = "OK";
                      int i_ret = -1;
                      dbval_object.DSObject.AcceptChanges();

                      // Deletes go from child to parent: values, detail fields, procedures, then
                      // task types, each limited to rows created from the standard
                      // (created_from_ns = 'J'), so other rows stay. The first two find their rows
                      // through a subquery on std_taskproc, so they have to run before the
                      // procedures are deleted, or the subquery would match nothing.
                      formactiveconn.NewNonQueryCommand("delete from std_taskproc_det_values where taskproc_code in" +
                          " (select taskproc_code from std_taskproc where created_from_ns = 'J')");
                      s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                      // A status other than OK is turned into cDBException so the catch below
                      // rolls back the deletes already done; every database step in this file
                      // follows the same pattern.
                      if (s_ret != "OK") { throw new cDBException(s_ret); }

                      formactiveconn.NewNonQueryCommand("delete from std_taskproc_det where taskproc_code in" +
                          " (select taskproc_code from std_taskproc where created_from_ns = 'J')");
                      s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                      if (s_ret != "OK") { throw new cDBException(s_ret); }
                      formactiveconn.NewNonQueryCommand("delete from std_taskproc where created_from_ns = 'J'");
                      s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                      if (s_ret != "OK") { throw new cDBException(s_ret); }
                      formactiveconn.NewNonQueryCommand("delete from std_tasktype where created_from_ns = 'J'");
                      s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                      if (s_ret != "OK") { throw new cDBException(s_ret); }
                      // The import opens its own file dialog; cancelling it also leaves
                      // b_taskgenerated false.
                      GenerateTaskFromStandard();
                      if (b_taskgenerated)
                      {
                          formactiveconn.Commit();
                      }
                      else
                      {
                          formactiveconn.Rollback();
                      }
                  }
                  else if (jte.EventType.IndexOf("GenObjectGroupsFromStd") > -1)
                  {
                      // Object group rebuilding asks first, and any answer but Yes leaves all data
                      // alone. This branch calls no BeginTransaction.
                      string s_answ = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("DELETESTD"), cStartData.JTAppMainName);
                      if (s_answ == "Yes")
                      {
                          foreach (System.Data.DataTable dt in dbval_object.DSObject.Tables)
                          {
                              dt.Clear();
                          }
                          s_ret = "OK";
                          int i_ret = -1;
                          dbval_object.DSObject.AcceptChanges();
                          // Deletes generated groups, types and subgroups (genfromstd = 'J'); rows
                          // without that flag stay.
                          formactiveconn.NewNonQueryCommand("delete from objgrp where genfromstd = 'J'");
                          s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          formactiveconn.NewNonQueryCommand("delete from objgrptype where genfromstd = 'J'");
                          s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          formactiveconn.NewNonQueryCommand("delete from objsubgrp where genfromstd = 'J'");
                          s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          // GenerateObjectGroupsFromStandard shows its own errors and returns
                          // normally, so the reload below runs even after a partial run.
                          GenerateObjectGroupsFromStandard();
                          // Reloads with the pattern % to show the rebuilt rows.
                          dbval_object.GetData("%");
                      }
                  }
                  else if (jte.EventType.IndexOf("ResetToDefault") > -1)
                  {
                      // The table name is everything after the first underscore, e.g.
                      // ResetToDefault_objgrp gives objgrp; with no underscore, or one at index 0,
                      // nothing happens.
                      int i_ind = jte.EventType.IndexOf("_");
                      if (i_ind > 0)
                      {
                          string s_table = jte.EventType.Substring(i_ind + 1);

                          // Reset only runs when IsNotDevelopmentDB returns true for activeconn.
                          if (cStartData.IsNotDevelopmentDB(activeconn))
                          {
                              // Confirmation is asked only when the table holds rows; an empty
                              // table goes straight to the script.
                              if (ds_object.Tables[s_table].Rows.Count > 0)
                              {
                                  string s_answ = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("RESETTODEFAULTWARNING"), cStartData.JTAppMainName);
                                  if (s_answ == "Yes")
                                  {
                                      // Rows are marked deleted in the DataSet, and
                                      // dbval_object.Save then sends the deletions to the
                                      // database.
                                      foreach (DataRow dr in ds_object.Tables[s_table].Rows)
                                      {
                                          dr.Delete();
                                      }
                                      dbval_object.Save();
                                  }
                              }
                              // A separate cJTDBUpdate, built from the stored user, password and
                              // database name, runs the text file named after the table. This
                              // happens whether or not rows were deleted above, and when its
                              // DBStatus is OK the form reloads with s_codetype.
                              cJTDBUpdate upd = new cJTDBUpdate(cStartData.JTUser, cStartData.JTPwd, cStartData.JTDBName);
                              if (upd.DBStatus == "OK")
                              {
                                  upd.ExecuteTextFile(s_table);
                                  dbval_object.GetData(s_codetype);
                              }
                          }
                      }
                  }
              }
              catch (cDBException dbex)
              {
                  // Rollback runs for errors from any branch, including ResetToDefault, which
                  // began no transaction here.
                  formactiveconn.Rollback();
                  cUserMessage.ShowMessage(dbex.JTMessage);
              }
              catch (Exception ex)
              {
                  formactiveconn.Rollback();
                  cUserMessage.ShowMessage(ex.Message);
              }
          }

          /// <summary>
          /// Keeps the rich text fields of the master grid's detail panel in step with the current
          /// row. EventParameter holds the new row index and EventParameter2 the previous one, with
          /// -1 meaning none.
          /// </summary>
          void gridC_master_jtgridrowchanged(object sender, EventArgs e)
          {
              try
              {
                  FDVSQL.cJTEventArgs jte = (FDVSQL.cJTEventArgs)e;
                  // Only RowDeleted marks the form dirty; other row events leave the flag as it
                  // is.
                  if (jte.EventType == "RowDeleted") { b_gridviewisdirty = true; }
                  QuadaNix.cDetPanel dp = gridC_master.GridControlDetPanel;
                  // Without a detail panel or rich text fields nothing more is done.
                  if (dp != null)
                  {
                      if (dp.RTFEditRibbonFields != null)
                      {
                          int i_fielddatacurrrow = System.Convert.ToInt32(((FDVSQL.cJTEventArgs)e).EventParameter);
                          int i_fielddatapreviousrow = System.Convert.ToInt32(((FDVSQL.cJTEventArgs)e).EventParameter2);

                          for (int i = 0; i < dp.RTFEditRibbonFields.Count; i++)
                          {
                              cJTRichEditControlRibbon rec = (cJTRichEditControlRibbon)dp.RTFEditRibbonFields[i];
                              // Example: moving from row 3 to row 4 saves each field for row 3 and
                              // then loads it for row 4; when the previous index is -1 only the
                              // load runs.
                              if (i_fielddatapreviousrow > -1)
                              {
                                  // Post changes in rich text
                                  formactiveconn.BeginTransaction();
                                  // A transaction is begun on formactiveconn for each field, and
                                  // PostRTFFormat runs before SaveRTFText for the same row index.
                                  PostRTFFormat(rec, i_fielddatapreviousrow);
                                  SaveRTFText(rec, i_fielddatapreviousrow);
                              }
                              if (i_fielddatacurrrow > -1)
                              {
                                  // get rtf for new row
                                  GetOneRTFFieldData(rec, i_fielddatacurrrow, "-1");
                              }
                          }
                      }
                  }
              }
              catch (Exception ex)
              {
                  cUserMessage.ShowMessage(ex.Message);
              }
          }

          /// <summary>
          /// Writes the form's edits in a transaction on activeconn. Returns false when the user
          /// lacks update rights on koder, when dbval_object.Save returns anything but OK, or when
          /// an exception is caught.
          /// </summary>
          public override bool Save()
          {
              bool b_ok = true;
              string s_ret = "OK";

              try
              {
                  // The privilege check comes before BeginTransaction; without the right the user
                  // sees NOTPRIV and the result is false.
                  if (cStartData.CheckUpdatePriv("koder"))
                  {
                      activeconn.BeginTransaction();
                      // Post changes of grids to tables in dataset
                      PostData();
                      // When the first table is named engelsk, svensk, dansk or spansk (in any
                      // case), dbval_object.Save is skipped and s_ret stays OK, so the commit
                      // below still runs.
                      if (ds_object != null && ds_object.Tables.Count > 0 && 
                          (ds_object.Tables[0].TableName.ToLower() == "engelsk" || ds_object.Tables[0].TableName.ToLower() == "svensk" ||
                          ds_object.Tables[0].TableName.ToLower() == "dansk" || ds_object.Tables[0].TableName.ToLower() == "spansk"))
                      {
                      }
                      else
                      {
                          // dbval_object.Save returns a status string; OK leads to Commit, and
                          // anything else is shown to the user.
                          s_ret = dbval_object.Save();
                      }
                  }
                  else
                  {
                      cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                      b_ok = false;
                  }
                  if (s_ret != "OK")
                  {
                      b_ok = false;
                      cUserMessage.ShowMessage(s_ret);
                  }
                  else
                  {
                      activeconn.Commit();
                      // Only a committed save clears the dirty flag set by a deleted row.
                      b_gridviewisdirty = false;
                  }
              }
              catch (cDBException dbex)
              {
                  // Database exceptions roll back activeconn; other exceptions go to
                  // ExceptionHandling.
                  activeconn.Rollback();
                  b_ok = false;
                  cUserMessage.ShowMessage(dbex.JTMessage);
              }
              catch (Exception ex)
              {
                  b_ok = false;
                  cUserMessage.ExceptionHandling(ex);
              }
              return b_ok;
          }

          /// <summary>
          /// Pushes each grid's pending edits into the DataSet, then ends the current edit on each
          /// table's binding, so a value still being typed reaches its row before Save reads the
          /// tables.
          /// </summary>
          private void PostData()
          {
              string s_tablename;

              for (int i = 0; i < a_detgrids.Count; i++)
              {
                  ((cJTDetailGridControl)a_detgrids[i]).PostDataChanges();
              }
              for (int i = 0; i < FormDataSet.Tables.Count; i++)
              {
                  s_tablename = FormDataSet.Tables[i].TableName.ToString();
                  // EndCurrentEdit through the form's BindingContext commits the edit in progress
                  // on that table's current row.
                  this.BindingContext[FormDataSet, s_tablename].EndCurrentEdit();
              }
          }

          /// <summary>
          /// Writes one object group at level "1" (objgrp), "2" (objgrptype) or "3" (objsubgrp).
          /// The key is level plus both codes in lower case, so a repeat within one generation is
          /// skipped before it reaches the database.
          /// </summary>
          private void InsertOneObjType(string s_level, string s_code1, string s_code2, string s_desc, string s_unit)
          {
              string s_ret = "OK";
              try
              {
                  // The set of inserted keys is reset at the start of each generation.
                  if (ht_insertedtypes == null) { ht_insertedtypes = new Hashtable(); }
                  // Example: level 2 with ZB and 1 gives key 2#zb#1, so a later level 2 call with
                  // zb and 1 is skipped, while level 1 ZB has the key 1#zb# and is a separate
                  // entry.
                  string s_key = s_level + "#" + s_code1.ToLower() + "#" + s_code2.ToLower();
                  if (!ht_insertedtypes.ContainsKey(s_key))
                  {
                      // Level 1 is the default statement, and any level other than 2 or 3 also
                      // writes an objgrp row. The English description is the Norwegian text with
                      // the prefix en:. Levels 1 and 2 get module PRK7 and active flag 1, but
                      // objsubgrp gets neither.
                      string s_comm = "insert into objgrp (objgrp_code, description_no, description_en, genfromstd, fsmodule, active_flag) values ('" +
                          QuoteSQL(s_code1) + "', '" + QuoteSQL(s_desc) + "', 'en:" + QuoteSQL(s_desc) + "', 'J', 'PRK7', 1)";
                      if (s_level == "2")
                      {
                          // Only level 2 stores s_unit, in unittype; levels 1 and 3 ignore it.
                          s_comm = "insert into objgrptype (objgrp_code, objgrp_type, description_no, description_en, genfromstd, fsmodule, active_flag, unittype) values ('" +
                          QuoteSQL(s_code1) + "', '" + QuoteSQL(s_code2) + "', '" + QuoteSQL(s_desc) + "', 'en:" + QuoteSQL(s_desc) + "', 'J', 'PRK7', 1, '" + QuoteSQL(s_unit) + "')";
                      }
                      else if (s_level == "3")
                      {
                          s_comm = "insert into objsubgrp (objgrp_code, objsubgrp_code, description_no, description_en, genfromstd) values ('" +
                          QuoteSQL(s_code1) + "', '" + QuoteSQL(s_code2) + "', '" + QuoteSQL(s_desc) + "', 'en:" + QuoteSQL(s_desc) + "', 'J')";
                      }
                      int i_ret = -1;
                      formactiveconn.NewInsertCommand(s_comm);
                      s_ret = formactiveconn.ExecuteInsertSQL(ref i_ret);
                      if (s_ret != "OK") { throw new cDBException(s_ret); }
                      // The key is stored only after a successful insert, so a failed insert can
                      // be tried again by a later call with the same codes.
                      ht_insertedtypes.Add(s_key, s_key);
                  }
              }
              catch (cDBException dbex)
              {
                  // Errors are shown and not thrown, so the calling generation goes on with the
                  // next group.
                  cUserMessage.ShowMessage(dbex.JTMessage);
              }
              catch (Exception ex)
              {
                  cUserMessage.ShowMessage(ex.Message);
              }
          }

          /// <summary>
          /// Reads an object group's description from the column for the current language suffix,
          /// e.g. suffix no reads description_no, and returns s_desc as GetText left it, starting
          /// from an empty string.
          /// </summary>
          private string GetDescForCode(string s_objgrp_code)
          {
              string s_ret = "OK", s_desc = "";
              try
              {
                  formactiveconn.GetText("select description_" + cStartData.LangSuffix + " from objgrp where objgrp_code = '" + QuoteSQL(s_objgrp_code) + "'", ref s_desc);
                  if (s_ret != "OK") {throw new cDBException (s_ret); }
              }
              catch (cDBException dbex)
              {
                  cUserMessage.ShowMessage(dbex.JTMessage);
              }
              catch (Exception ex)
              {
                  cUserMessage.ShowMessage(ex.Message);
              }
              return s_desc;
          }

          /// <summary>
          /// Builds object groups and types from the imported standard tables and points
          /// std_taskproc rows at them through objgrp_code and objgrp_type. Fixed groups come
          /// first, then one group for each level 4 task type, then the ZJ4 sport groups and types.
          /// Last come types taken from the values of detail fields mapped to objgrp_type. An error
          /// stops the remaining steps and is shown.
          /// </summary>
          private void GenerateObjectGroupsFromStandard()
          {
              string s_ret = "OK";
              // A fresh key table for each run means keys from an earlier run no longer block
              // inserts.
              ht_insertedtypes = new Hashtable();
              try
              {
                  int i_ret = 0;

                  // 1 Vegnettet
                  InsertOneObjType("1", "ZB", "", "Veger", "");
                  // Group ZB gets types 1 and 2. The first update below puts every ZB procedure in
                  // type 1, and the second moves those whose Norwegian description contains grus
                  // to type 2, so the order of the two updates matters.
                  InsertOneObjType("2", "ZB", "1", "Veger med fast dekke", "");
                  InsertOneObjType("2", "ZB", "2", "Veger med grusdekke", "");
                  string s_comm = "update std_taskproc set objgrp_code = 'ZB', objgrp_type = '1' where taskproc_code like 'ZB%'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }
                  s_comm = "update std_taskproc set objgrp_type = '2' where taskproc_code like 'ZB%' and description_no like '%grus%'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }

                  // 2 Grøntanlegg veg
                  InsertOneObjType("1", "ZK3", "", "Gang og kjørearealer", "");
                  // Only procedures whose parent is exactly ZK3 are assigned here.
                  s_comm = "update std_taskproc set objgrp_code = 'ZK3' where parent_code = 'ZK3'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }

                  // 3 Avfallshåndtering
                  InsertOneObjType("1", "ZK6", "", "Avfallshåndtering", "");
                  // The LIKE pattern takes every parent code beginning with ZK6, so deeper ZK6
                  // levels join the same group.
                  s_comm = "update std_taskproc set objgrp_code = 'ZK6' where parent_code like 'ZK6%'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }

                  // 4 ZK7 Vedlikehold
                  s_comm = "update std_taskproc set objgrp_code = 'ZK3' where taskproc_code like 'ZK7%' and description_no like '% gang%'";
                  // The five ZK7 updates run in turn, so a procedure whose description matches
                  // several patterns keeps the group of the last match.
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }
                  s_comm = "update std_taskproc set objgrp_code = 'ZK4' where taskproc_code like 'ZK7%' and description_no like '%lekeutstyr%'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }
                  s_comm = "update std_taskproc set objgrp_code = 'ZK51' where taskproc_code like 'ZK7%' and description_no like '% utstyr%'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }
                  s_comm = "update std_taskproc set objgrp_code = 'ZK52' where taskproc_code like 'ZK7%' and description_no like '%installasjoner%'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }
                  s_comm = "update std_taskproc set objgrp_code = 'ZK53' where taskproc_code like 'ZK7%' and description_no like '%konstruksjoner%'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }

                  // 5 ZJ4 Idrettsanlegg
                  s_comm = "update std_taskproc set objgrp_code = 'ZJ4.22' where taskproc_code like 'ZJ%' and description_no like '%av utstyr%'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }
                  s_comm = "update std_taskproc set objgrp_code = 'ZK' where parent_code = 'ZK8'";
                  formactiveconn.NewNonQueryCommand(s_comm);
                  s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }

                  // 6 Alle skjema bortsett fra Avfallshåndtering og idrettsanlegg
                  DataSet ds = new DataSet();
                  s_comm = "select * from std_tasktype where (parent_code <> 'ZK6' and parent_code not like 'ZJ%') and codelevel = 4 order by tasktype_code";
                  s_ret = formactiveconn.GetDataSet(ref ds, "std_tasktype", s_comm);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }
                  string s_desc;
                  foreach (DataRow dr in ds.Tables["std_tasktype"].Rows)
                  {
                      // The group name is the description in lower case with the two listed
                      // prefixes removed and the first letter raised, e.g. Skjøtsel av plen gives
                      // plen and then Plen.
                      s_desc = dr["description_no"].ToString().ToLower();
                      s_desc = s_desc.Replace("skjøtsel av ","");
                      s_desc = s_desc.Replace("ettersyn og drift av ", "");
                      s_desc = s_desc.Substring(0, 1).ToUpper() +
                                  s_desc.Substring(1).ToLower();
                      InsertOneObjType("1", dr["tasktype_code"].ToString(), "", s_desc, "");
                      // Procedures directly under the task type take its code as their group.
                      s_comm = "update std_taskproc set objgrp_code = parent_code where parent_code = '" + QuoteSQL(dr["tasktype_code"].ToString()) + "'";
                      formactiveconn.NewNonQueryCommand(s_comm);
                      s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                      if (s_ret != "OK") { throw new cDBException(s_ret); }

                  }
                  // Clear only empties rows; the next step starts from a new DataSet.
                  ds.Clear();

                  // 7 Idrettsanlegg
                  ds = new DataSet();
                  s_comm = "select * from std_tasktype where parent_code like 'ZJ4%' order by tasktype_code";
                  s_ret = formactiveconn.GetDataSet(ref ds, "std_tasktype", s_comm);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }
                  // Two fixed groups ZJ4.21 and ZJ4.22 are added, and only ZJ4 task types at level
                  // 6 add types, all under ZJ4.21.
                  InsertOneObjType("1", "ZJ4.21", "", "Utendørs baner og dekker", "");
                  InsertOneObjType("1", "ZJ4.22", "", "Utstyr for idrettsanlegg", "");
                  foreach (DataRow dr in ds.Tables["std_tasktype"].Rows)
                  {
                      if (dr["codelevel"].ToString() == "6")
                      {
                          s_desc = dr["description_no"].ToString().ToLower();
                          s_desc = s_desc.Replace("drift og vedlikehold av ", "");
                          s_desc = s_desc.Substring(0, 1).ToUpper() +
                                      s_desc.Substring(1).ToLower();
                          // The type code is the last character of the task type code, e.g. a code
                          // ending in 3 gives type 3, and the update writes the same character
                          // into objgrp_type for procedures under that task type.
                          InsertOneObjType("2", "ZJ4.21", dr["tasktype_code"].ToString().Substring(dr["tasktype_code"].ToString().Length - 1), s_desc, "");
                          s_comm = "update std_taskproc set objgrp_code = 'ZJ4.21', objgrp_type = '" + QuoteSQL(dr["tasktype_code"].ToString().Substring(dr["tasktype_code"].ToString().Length - 1)) + "' where parent_code = '" + QuoteSQL(dr["tasktype_code"].ToString()) + "'";
                          formactiveconn.NewNonQueryCommand(s_comm);
                          s_ret = formactiveconn.ExecuteNonQuerySQL(ref i_ret);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                      }
                  }
                  // ds keeps its emptied std_tasktype table and gains std_taskproc_det below.
                  ds.Clear();

                  // Types from combobox
                  s_comm = "select * from std_taskproc_det order by taskproc_code, isyindex";
                  s_ret = formactiveconn.GetDataSet(ref ds, "std_taskproc_det", s_comm);
                  if (s_ret != "OK") { throw new cDBException(s_ret); }

                  // The four fixed types at the end are only written when std_taskproc_det holds
                  // rows.
                  if (ds.Tables["std_taskproc_det"].Rows.Count > 0)
                  {
                      string s_objgrp_code;
                      foreach (DataRow dr in ds.Tables["std_taskproc_det"].Rows)
                      {
                          s_objgrp_code = dr["taskproc_code"].ToString();
                          // Only detail fields mapped to objgrp_type on ZK or ZJ procedures give
                          // types. The group is chosen by prefix: ZK3 and ZK6 procedures use those
                          // groups, and any ZJ procedure uses ZJ4.22. Other ZK procedures use
                          // their first five characters, e.g. ZK2.13 gives ZK2.1.
                          if (dr["isyfieldmapping"].ToString() == "objgrp_type" && (dr["taskproc_code"].ToString().StartsWith("ZK") ||
                            dr["taskproc_code"].ToString().StartsWith("ZJ")))
                          {
                              if (dr["taskproc_code"].ToString().StartsWith("ZK3")) { s_objgrp_code = "ZK3"; }
                              else if (dr["taskproc_code"].ToString().StartsWith("ZK6")) { s_objgrp_code = "ZK6"; }
                              else if (dr["taskproc_code"].ToString().StartsWith("ZJ")) { s_objgrp_code = "ZJ4.22"; }
                              else { s_objgrp_code = s_objgrp_code.Substring(0, 5); }
                              string s_unittype = "";
                              // The procedure's unittype becomes the unit of every type made from
                              // this field.
                              s_ret = formactiveconn.GetText("select unittype from std_taskproc where taskproc_code = '" + QuoteSQL(dr["taskproc_code"].ToString()) + "'", ref s_unittype);
                              if (s_ret != "OK") { throw new cDBException(s_ret); }

                              DataSet ds_val = new DataSet();
                              // isyindex goes into the SQL unquoted, as a number.
                              string s_valcomm = "select * from std_taskproc_det_values where taskproc_code = '" + QuoteSQL(dr["taskproc_code"].ToString()) +
                                 "' and isyindex = " + dr["isyindex"].ToString() + " order by value_code";
                              s_ret = formactiveconn.GetDataSet(ref ds_val, "std_taskproc_det_values", s_valcomm);
                              if (s_ret != "OK") { throw new cDBException(s_ret); }
                              if (ds_val.Tables[0].Rows.Count > 0)
                              {
                                  foreach (DataRow dv in ds_val.Tables[0].Rows)
                                  {
                                      // Each value of the field becomes a level 2 type, with
                                      // value_text as its code and description_no as its text;
                                      // repeats across procedures that share a group are dropped
                                      // by the key check in InsertOneObjType.
                                      InsertOneObjType("2", s_objgrp_code, dv["value_text"].ToString(), dv["description_no"].ToString(), s_unittype);
                                  }
                              }
                          }
                      }
                      // Fixed types with the units areal, rund sum and antall come last; when a
                      // value above already gave the same group and code, the key check skips
                      // them.
                      InsertOneObjType("2", "ZK2.1", "1", "Plen", "areal");
                      InsertOneObjType("2", "ZK2.2", "1", "Grasbakke", "areal");
                      InsertOneObjType("2", "ZK4.1", "1", "Hele lekeplassarealer", "rund sum");
                      InsertOneObjType("2", "ZK4.2", "1", "Sandkasser", "antall");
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
          /// Imports a standard from an Access file the user picks. It reads the hefteid Z rows of
          /// overskrift, spestekst, spesteksthovtekst, spestekstundertekst and spesmatcelle, and
          /// builds rows for the four std_task tables in memory. Each table is then inserted
          /// through formactiveconn inside the caller's transaction, and b_taskgenerated tells the
          /// caller whether all four succeeded.
          /// </summary>
          private void GenerateTaskFromStandard()
          {
              string s_ret = "";
              // Reset first, so a cancelled dialog or any error leaves the flag false.
              b_taskgenerated = false;
              try
              {                  
                  OpenFileDialog ofd = new OpenFileDialog();
                  if ( ofd.ShowDialog() == DialogResult.OK)
                  {
                      string s_DBName;
                      cDBConn newconn;
                      string  s_versjon;
                      s_DBName = ofd.FileName;
                      // The file is opened as an MS Access database over OLEDB; a DBStatus other
                      // than OK shows the status in a message box and skips the import.
                      newconn = new cDBConn(s_DBName, "OLEDB", "MSAccess");
                      s_ret = newconn.DBStatus();
                      if (s_ret == "OK")
                      {
                          s_versjon = "";
                          // The single versjon value is stamped into ns_version on every generated
                          // row.
                          s_ret = newconn.GetText("select versjon from versjon", ref s_versjon);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }

                          DataSet ds = new DataSet();
                          // Selecting by the code DUMMY loads each target table's columns into ds,
                          // so NewRow below makes rows with the table's fields; all four tables
                          // share this one DataSet.
                          string s_comm = "select * from std_tasktype where tasktype_code = 'DUMMY'";
                          s_ret = formactiveconn.GetDataSet(ref ds, "std_tasktype", s_comm);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          s_comm = "select * from std_taskproc where taskproc_code = 'DUMMY'";
                          s_ret = formactiveconn.GetDataSet(ref ds, "std_taskproc", s_comm);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          s_comm = "select * from std_taskproc_det where taskproc_code = 'DUMMY'";
                          s_ret = formactiveconn.GetDataSet(ref ds, "std_taskproc_det", s_comm);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          s_comm = "select * from std_taskproc_det_values where taskproc_code = 'DUMMY'";
                          s_ret = formactiveconn.GetDataSet(ref ds, "std_taskproc_det_values", s_comm);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }

                          DataSet overskrift = new DataSet();
                          // Every source query filters on hefteid Z, which matches the Z prefix
                          // put on every generated code.
                          s_ret = newconn.GetDataSet(ref overskrift, "overskrift", "select * from overskrift where hefteid = 'Z' order by overskriftid");
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          s_ret = newconn.GetDataSet(ref overskrift, "spestekst", "select * from spestekst where hefteid = 'Z' order by overskriftid, spestekstid");
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          s_ret = newconn.GetDataSet(ref overskrift, "spesteksthovtekst", "select * from spesteksthovtekst where hefteid = 'Z' order by overskriftid, spestekstid, hovtekstid");
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          s_ret = newconn.GetDataSet(ref overskrift, "spestekstundertekst", "select * from spestekstundertekst where hefteid = 'Z' order by overskriftid, spestekstid, suttekstid");
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          // rad > 1 leaves out the first row of each matrix.
                          s_ret = newconn.GetDataSet(ref overskrift, "spesmatcelle", 
                            "select * from spesmatcelle where hefteid = 'Z' and rad > 1 order by overskriftid, avsnittid, avsnummer, kolonne, rad");
                          if (s_ret != "OK") { throw new cDBException(s_ret); }

                          DataRow dr, dr_new;

                          // One task type per overskrift row, with code Z plus the trimmed
                          // overskriftid. The parent is that code without its last character, with
                          // dots trimmed from both ends. Example: K3.1 gives ZK3.1 with parent
                          // ZK3, and K gives ZK with parent Z; an empty id gives Z and no parent.
                          foreach (DataRow dr_oversk in overskrift.Tables["overskrift"].Rows)
                          {
                              dr = dr_oversk;
                              dr_new = ds.Tables["std_tasktype"].NewRow();
                              dr_new["tasktype_code"] = "Z" + dr["overskriftid"].ToString().Trim();
                              if (dr_new["tasktype_code"].ToString().Length > 1)
                              {
                                  char[] ch = { '.'};
                                  string s = dr_new["tasktype_code"].ToString();
                                  dr_new["parent_code"] = dr_new["tasktype_code"].ToString().Substring(0, dr_new["tasktype_code"].ToString().Length - 1).Trim(ch);
                              }
                              // Level and description come straight from the source row, and the
                              // English text is en: plus the Norwegian.
                              dr_new["codelevel"] = dr["ovrnivaa"];
                              dr_new["description_no"] = dr["ovrtekst"];
                              dr_new["description_en"] = "en:" + dr["ovrtekst"];
                              dr_new["created_from_ns"] = "J";
                              dr_new["ns_version"] = s_versjon;
                              dr_new["ns_code"] = dr["overskriftid"].ToString();
                              ds.Tables["std_tasktype"].Rows.Add(dr_new);
                          }

                          string s_task;
                          DataRow[] den;
                          string s_stkmengderegel;
                          DataRow dr_taskproc;

                          // One procedure per spestekst row, coded Z plus overskriftid plus
                          // spestekstid, e.g. K3 and 12 give ZK312, under the task type of its
                          // overskrift. Its main texts, sorted by hovtekstid, become COMBOBOX
                          // fields when they refer to a matrix, and parts of the description
                          // otherwise.
                          foreach (DataRow dr_spestekst in overskrift.Tables["spestekst"].Rows)
                          {
                              s_task = "Z" + dr_spestekst["overskriftid"].ToString().Trim() +
                                  dr_spestekst["spestekstid"].ToString().Trim();
                              // The ids are compared as quoted strings in the filter.
                              den = overskrift.Tables["spesteksthovtekst"].Select("overskriftid = '" +
                                  dr_spestekst["overskriftid"].ToString() + "' and spestekstid='" +
                                  dr_spestekst["spestekstid"].ToString() + "'", "hovtekstid");
                              s_stkmengderegel = dr_spestekst["stkmengderegel"].ToString();
                              dr_taskproc = null;
                              dr_taskproc = ds.Tables["std_taskproc"].NewRow();
                              dr_taskproc["parent_code"] = "Z" + dr_spestekst["overskriftid"].ToString().Trim();
                              dr_taskproc["taskproc_code"] = s_task;
                              dr_taskproc["created_from_ns"] = "J";
                              dr_taskproc["ns_version"] = s_versjon;
                              dr_taskproc["ns_code"] = dr_spestekst["overskriftid"].ToString();
                              // unittype is the quantity rule in lower case; the same rule chooses
                              // the quantity field mapping further down.
                              dr_taskproc["unittype"] = s_stkmengderegel.ToLower();
                              ds.Tables["std_taskproc"].Rows.Add(dr_taskproc);
                              // Combobox fields are numbered from 1 in the order they appear; the
                              // quantity field uses 100 and sub-texts start at 11.
                              int i_indx = 1;
                              for (int i = 0; i < den.Length; i++)
                              {
                                  dr = den[i];
                                  // Main texts of one character or less are skipped, and the rest
                                  // are written with the first letter upper case and the remainder
                                  // lower case.
                                  if (dr["shttekst"].ToString().Trim().Length > 1)
                                  {
                                      string s_s = dr["shttekst"].ToString().Trim().Substring(0, 1).ToUpper() +
                                          dr["shttekst"].ToString().Trim().Substring(1).ToLower();
                                      // A main text with a non-blank shtspesmathefteid becomes a
                                      // COMBOBOX field whose choices are the rows of that matrix.
                                      if (dr["shtspesmathefteid"].ToString().Trim().Length > 0)
                                      {
                                          dr_new = ds.Tables["std_taskproc_det"].NewRow();
                                          dr_new["taskproc_code"] = s_task;
                                          dr_new["isyindex"] = i_indx;
                                          dr_new["fieldtype"] = "COMBOBOX";
                                          dr_new["description_no"] = s_s;
                                          dr_new["description_en"] = "en:" + s_s;

                                          // The mapping follows the text: Lokalisering maps to
                                          // sted and Kvalitet to kvalitet. Type maps to
                                          // objgrp_type only for the procedure's first combobox,
                                          // and other texts get no mapping.
                                          // GenerateObjectGroupsFromStandard later reads the
                                          // objgrp_type mapping.
                                          if (s_s.StartsWith("Lokalisering"))
                                          {
                                              dr_new["isyfieldmapping"] = "sted";
                                          }
                                          else if (s_s.StartsWith("Kvalitet"))
                                          {
                                              dr_new["isyfieldmapping"] = "kvalitet";
                                          }
                                          else if (s_s.StartsWith("Type") && i_indx == 1)
                                          {
                                              dr_new["isyfieldmapping"] = "objgrp_type";
                                          }
                                          dr_new["created_from_ns"] = "J";
                                          dr_new["ns_version"] = s_versjon;
                                          ds.Tables["std_taskproc_det"].Rows.Add(dr_new);

                                          // Matrix cells are found by the overskrift, avsnitt and
                                          // avsnummer that the main text names; avsnummer is
                                          // compared as a number and the other two as strings, and
                                          // cells are sorted by column, then row.
                                          DataRow[] ro_matr = overskrift.Tables["spesmatcelle"].Select("overskriftid = '" +
                                              dr["shtspesmatoverskriftid"].ToString() + "' and avsnittid = '" +
                                              dr["shtspesmatavsnittid"].ToString() + "' and avsnummer = " + dr["shtspesmatavsnummer"].ToString(),
                                              "kolonne, rad");

                                          // ha collects one s_matvalues per matrix row, keyed by
                                          // the row number as text; column 1 gives the value,
                                          // column 2 the text, and other columns are ignored.
                                          Hashtable ha = new Hashtable();
                                          s_matvalues s_matv;
                                          for (int j = 0; j < ro_matr.Length; j++)
                                          {
                                              if (ha.ContainsKey(ro_matr[j]["rad"].ToString()))
                                              {
                                                  s_matv = (s_matvalues) ha[ro_matr[j]["rad"].ToString()];
                                              }
                                              else
                                              {
                                                  s_matv = new s_matvalues();
                                                  ha.Add(ro_matr[j]["rad"].ToString(), s_matv);
                                              }
                                              s_matv.i_row = System.Convert.ToInt32(ro_matr[j]["rad"]);
                                              if (ro_matr[j]["kolonne"].ToString() == "1")
                                              {
                                                  s_matv.s_value = ro_matr[j]["smctekst"].ToString();
                                              }
                                              else if (ro_matr[j]["kolonne"].ToString() == "2")
                                              {
                                                  s_matv.s_text = ro_matr[j]["smctekst"].ToString();
                                              }
                                              // s_matvalues is a struct, so the copy taken from
                                              // the Hashtable has to be stored back for the change
                                              // to stick.
                                              ha[ro_matr[j]["rad"].ToString()] = s_matv;
                                          }
                                          // One value row per matrix row; Hashtable order is not
                                          // defined, but value_code carries the row number, and
                                          // the value query in GenerateObjectGroupsFromStandard
                                          // sorts by it.
                                          foreach (string s_rad in ha.Keys)
                                          {
                                              s_matv = (s_matvalues)ha[s_rad];
                                              dr_new = ds.Tables["std_taskproc_det_values"].NewRow();
                                              dr_new["taskproc_code"] = s_task;
                                              dr_new["isyindex"] = i_indx;
                                              dr_new["value_code"] = s_matv.i_row.ToString();
                                              dr_new["value_text"] = s_matv.s_value;
                                              dr_new["fieldtype"] = "TEKST";
                                              // A row with no column 2 cell has a null s_text and
                                              // gets empty descriptions.
                                              if (s_matv.s_text == null)
                                              {
                                                  dr_new["description_no"] = "";
                                                  dr_new["description_en"] = "en:";
                                              }
                                              else if (s_matv.s_text.ToUpper().StartsWith("KVALITETSKLASSE"))
                                              {
                                                  // Texts starting with KVALITETSKLASSE in any case
                                                  // keep K plus the next 16 characters in lower case,
                                                  // and the full text goes to std_text; e.g.
                                                  // KVALITETSKLASSE 1 gives Kvalitetsklasse 1.
                                                  dr_new["description_no"] = "K" + s_matv.s_text.Substring(1, 16).ToLower();
                                                  dr_new["description_en"] = "en:K" + s_matv.s_text.Substring(1, 16).ToLower();
                                                  dr_new["std_text"] = s_matv.s_text;
                                              }
                                              else
                                              {
                                                  // Other texts get the first letter upper case and
                                                  // the rest lower case.
                                                  dr_new["description_no"] = s_matv.s_text.Substring(0, 1).ToUpper() +
                                                      s_matv.s_text.Substring(1).ToLower();
                                                  dr_new["description_en"] = "en:" + dr_new["description_no"].ToString();
                                              }
                                              dr_new["created_from_ns"] = "J";
                                              dr_new["ns_version"] = s_versjon;
                                              ds.Tables["std_taskproc_det_values"].Rows.Add(dr_new);
                                          }
                                          // The counter rises only for matrix fields, so combobox
                                          // indexes run 1, 2, 3 without gaps.
                                          i_indx = i_indx + 1;
                                      }
                                      else
                                      {
                                          // Main texts without a matrix build the procedure
                                          // description: the first one sets it and the task type,
                                          // and later ones are added after a dash in lower case.
                                          // Example: Renhold then Benker gives Renhold - benker
                                          // with task type R.
                                          if (dr_taskproc["description_no"].ToString().Length == 0)
                                          {
                                              dr_taskproc["description_no"] = s_s;
                                              dr_taskproc["description_en"] = "en:" + s_s;
                                              // Task type is E for Ettersyn, R for Renhold, S when
                                              // skjøtsel appears anywhere in any case, and D
                                              // otherwise.
                                              if (s_s.StartsWith("Ettersyn"))
                                              {
                                                  dr_taskproc["tasktype"] = "E";
                                              }
                                              else if (s_s.StartsWith("Renhold"))
                                              {
                                                  dr_taskproc["tasktype"] = "R";
                                              }
                                              else if (s_s.ToLower().Contains("skjøtsel"))
                                              {
                                                  dr_taskproc["tasktype"] = "S";
                                              }
                                              else
                                              {
                                                  dr_taskproc["tasktype"] = "D";
                                              }
                                          }
                                          else
                                          {
                                              dr_taskproc["description_no"] = dr_taskproc["description_no"].ToString() + " - " +
                                                  dr["shttekst"].ToString().Trim().ToLower();
                                              dr_taskproc["description_en"] = dr_taskproc["description_en"].ToString() + " - " +
                                                  dr["shttekst"].ToString().Trim().ToLower();
                                          }
                                      }
                                  }
                              }
                              dr_taskproc = null;
                              // Every procedure gets one NUMBER field at isyindex 100 for the
                              // quantity, with its unit from stkenhet and the quantity rule as its
                              // description.
                              DataRow dr_total = ds.Tables["std_taskproc_det"].NewRow();
                              dr_total["taskproc_code"] = s_task;
                              dr_total["isyindex"] = 100;
                              dr_total["fieldtype"] = "NUMBER";
                              dr_total["unit"] = dr_spestekst["stkenhet"].ToString();
                              // Exactly areal maps to areal, any rule containing lengde maps to
                              // lengde, and anything else maps to antall, all compared in lower
                              // case.
                              if (s_stkmengderegel.ToLower() == "areal")
                              {
                                  dr_total["isyfieldmapping"] = "areal";
                              }
                              else if (s_stkmengderegel.ToLower().Contains("lengde"))
                              {
                                  dr_total["isyfieldmapping"] = "lengde";
                              }
                              else
                              {
                                  dr_total["isyfieldmapping"] = "antall";
                              }
                              dr_total["description_no"] = s_stkmengderegel;
                              dr_total["description_en"] = "en:" + s_stkmengderegel;
                              dr_total["created_from_ns"] = "J";
                              dr_total["ns_version"] = s_versjon;
                              ds.Tables["std_taskproc_det"].Rows.Add(dr_total);

                              // Sub-texts, sorted by suttekstid, become TEKST fields numbered from
                              // 11.
                              den = overskrift.Tables["spestekstundertekst"].Select("overskriftid = '" +
                                  dr_spestekst["overskriftid"].ToString() + "' and spestekstid='" +
                                  dr_spestekst["spestekstid"].ToString() + "'", "suttekstid");
                              i_indx = 11;
                              for (int i = 0; i < den.Length; i++)
                              {
                                  dr = den[i];
                                  dr_new = ds.Tables["std_taskproc_det"].NewRow();
                                  dr_new["taskproc_code"] = s_task;
                                  dr_new["isyindex"] = i_indx;
                                  dr_new["fieldtype"] = "TEKST";
                                  dr_new["description_no"] = dr["suttekst"].ToString();
                                  dr_new["description_en"] = "en:" + dr["suttekst"].ToString();
                                  dr_new["created_from_ns"] = "J";
                                  dr_new["ns_version"] = s_versjon;
                                  ds.Tables["std_taskproc_det"].Rows.Add(dr_new);
                                  i_indx = i_indx + 1;
                              }
                          }

                          // Tables are inserted parent first: task types, procedures, detail
                          // fields, then values. Each step builds an INSERT from the field and
                          // parameter lists generated for the DataSet table, sets it on
                          // formactiveconn, generates its parameters and inserts the table's rows.
                          string s_savecomm = "Insert into std_tasktype (" + WELDEBEX.cGenerateCommands.GenerateFieldList(ds, "std_tasktype") +
                                ") values (" + WELDEBEX.cGenerateCommands.GenerateInsertParamsList(ds, "std_tasktype") + ")";
                          formactiveconn.NewInsertCommand(s_savecomm);
                          WELDEBEX.cGenerateCommands.GenerateParameters(cActiveConn.ActiveConn, ds, "std_tasktype", "Insert", null);
                          DataTable dt = ds.Tables["std_tasktype"];
                          s_ret = formactiveconn.InsertIntoTable(ref dt);
                          // A failed insert throws, so b_taskgenerated stays false and the caller
                          // rolls back.
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          dt = null;

                          s_savecomm = "Insert into std_taskproc (" + WELDEBEX.cGenerateCommands.GenerateFieldList(ds, "std_taskproc") +
                                ") values (" + WELDEBEX.cGenerateCommands.GenerateInsertParamsList(ds, "std_taskproc") + ")";
                          formactiveconn.NewInsertCommand(s_savecomm);
                          WELDEBEX.cGenerateCommands.GenerateParameters(cActiveConn.ActiveConn, ds, "std_taskproc", "Insert", null);
                          dt = ds.Tables["std_taskproc"];
                          s_ret = formactiveconn.InsertIntoTable(ref dt);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          dt = null;

                          s_savecomm = "Insert into std_taskproc_det (" + WELDEBEX.cGenerateCommands.GenerateFieldList(ds, "std_taskproc_det") +
                                ") values (" + WELDEBEX.cGenerateCommands.GenerateInsertParamsList(ds, "std_taskproc_det") + ")";
                          formactiveconn.NewInsertCommand(s_savecomm);
                          WELDEBEX.cGenerateCommands.GenerateParameters(cActiveConn.ActiveConn, ds, "std_taskproc_det", "Insert", null);
                          dt = ds.Tables["std_taskproc_det"];
                          s_ret = formactiveconn.InsertIntoTable(ref dt);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          dt = null;

                          s_savecomm = "Insert into std_taskproc_det_values (" + 
                                WELDEBEX.cGenerateCommands.GenerateFieldList(ds, "std_taskproc_det_values") +
                                ") values (" + 
                                WELDEBEX.cGenerateCommands.GenerateInsertParamsList(ds, "std_taskproc_det_values") + ")";
                          formactiveconn.NewInsertCommand(s_savecomm);
                          WELDEBEX.cGenerateCommands.GenerateParameters(cActiveConn.ActiveConn, ds, 
                            "std_taskproc_det_values", "Insert", null);
                          dt = ds.Tables["std_taskproc_det_values"];
                          s_ret = formactiveconn.InsertIntoTable(ref dt);
                          if (s_ret != "OK") { throw new cDBException(s_ret); }
                          // Set only after the fourth table is inserted; this is the one path on
                          // which the caller commits.
                          b_taskgenerated = true;

                          // The Access file is closed only on this path; Dispose below runs for
                          // either DBStatus result, and an exception skips both.
                          newconn.CloseDB();
                      }
                      else
                      {
                          // The failed status is shown without throwing, so the flag stays false.
                          System.Windows.Forms.MessageBox.Show("Klarte ikke å åpne NS3420-databasen: " + s_ret);
                      }
                      newconn.Dispose();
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
          /// Holds one matrix row while its cells are gathered: i_row is the row number, s_value
          /// the column 1 text and s_text the column 2 text, which stays null until such a cell is
          /// seen.
          /// </summary>
          private struct s_matvalues
          {
              public int i_row;
              public string s_value;
              public string s_text;
          }
      }
  }
