/*
 * Lets the user add outdoor objects under a parent row, each with a chosen set of standard task
 * procedures, and save them in one database transaction. Picking a category in the radio group
 * reloads the tree with matching object group types. The CREATESTDTASKS button then copies checked
 * tree nodes into two in-memory tables, "addedobjects" and "addedtasks", which are linked by the
 * rowindex column and shown through the detail grid. Saving walks the staged objects, stores each
 * as a UTEOBJ object and builds one job specification for each linked task procedure. The form
 * fields ds_data, parentrow and activeconn are shared by all of these steps.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using CommonLibraries.DatabaseManager;
using FDVLib;
using DevExpress.XtraRichEdit.Model;
using DevExpress.XtraRichEdit.Keyboard;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.Import.Doc;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraRichEdit.Import.Html;
using FDVSQL;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using GarnoVan;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraLayout;
using FDVUserMessage;
using SeldaNex;





namespace QuadaNix
{
   /// <summary>
   /// Dialog form: the close button sets DialogResult to Cancel, and a successful save sets it to
   /// OK.
   /// </summary>
   public class cAddOutDoorObjects : cJTRibbonFormWindow
   {
      
      #region Variables
      /// <summary>
      /// Connection used for the tree query, the detail grid, object saving and the save
      /// transaction.
      /// </summary>
      private DatabaseHandler activeconn;
      /// <summary>
      /// Holds the two staging tables built in the constructor; staging appends rows to it and
      /// saving reads them back.
      /// </summary>
      private DataSet ds_data;
      private cJTTreeList ctl_tree;
      private cJTDetailGridControl detgrid;
      /// <summary>
      /// Its EditValue is the category prefix (or "ANNET") used to filter the tree query.
      /// </summary>
      private RadioGroup obj_code;
      /// <summary>
      /// The row the objects are added under; the code reads its "description", "mwoprocclass_code"
      /// and, when that column exists, "proland_code".
      /// </summary>
      private DataRow parentrow;
      #endregion


      #region Constructors
      /// <summary>
      /// Builds the staging tables before the controls, because the detail grid is created with
      /// ds_data passed by reference.
      /// </summary>
      public
      cAddOutDoorObjects(DatabaseHandler conn, DataRow drobjrow)
      {
         try
         {
            this.parentrow = drobjrow;
            this.activeconn = conn;

            string strRbConsEquip = "LOVSTD";
            InitializeRibbonForm(strRbConsEquip);
            this.Text = cStartData.JTFormTitle;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Font = cJTFonts.JTFont;

            ds_data = new DataSet();

            // lage input table i datasetet
            DataTable tbl_addedobjects = new DataTable("addedobjects");
            // Staged object fields; the names match the uteobj columns they are copied into when
            // saving.
            tbl_addedobjects.Columns.Add(new DataColumn("objgrp_code", typeof(string)));
            tbl_addedobjects.Columns.Add(new DataColumn("objgrp_type", typeof(string)));
            tbl_addedobjects.Columns.Add(new DataColumn("navn", typeof(string)));
            tbl_addedobjects.Columns.Add(new DataColumn("antall", typeof(double)));
            tbl_addedobjects.Columns.Add(new DataColumn("areal", typeof(double)));
            tbl_addedobjects.Columns.Add(new DataColumn("lengde", typeof(double)));
            tbl_addedobjects.Columns.Add(new DataColumn("sted", typeof(string)));
            tbl_addedobjects.Columns.Add(new DataColumn("kvalitet", typeof(string)));
            // Count of task rows staged for this object.
            tbl_addedobjects.Columns.Add(new DataColumn("tasksadded", typeof(int)));
            // Key that links this object row to its rows in "addedtasks".
            tbl_addedobjects.Columns.Add(new DataColumn("rowindex", typeof(int)));
            ds_data.Tables.Add(tbl_addedobjects);
            tbl_addedobjects = null;
            
            // lage input table i datasetet
            tbl_addedobjects = new DataTable("addedtasks");
            tbl_addedobjects.Columns.Add(new DataColumn("objgrp_code", typeof(string)));
            tbl_addedobjects.Columns.Add(new DataColumn("objgrp_type", typeof(string)));
            tbl_addedobjects.Columns.Add(new DataColumn("taskproc_code", typeof(string)));
            tbl_addedobjects.Columns.Add(new DataColumn("rowindex", typeof(int)));
            ds_data.Tables.Add(tbl_addedobjects);


            //  - valg
            cJTPanelControl pnl_valg = new cJTPanelControl();
            pnl_valg.Dock = DockStyle.Top;
            pnl_valg.Height = 200;

            this.obj_code = new RadioGroup();
            this.obj_code.Text = cJTApplicationText.GetUserMessage("CHOOSEOBJTYPE");
            // Each item's value is the object group prefix used in the tree filter; item text
            // comes from the menu text lookup.
            this.obj_code.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ZB", cJTApplicationText.GetMenuText("ROADS")));
            this.obj_code.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ZK1", cJTApplicationText.GetMenuText("NATUREAREAS")));
            this.obj_code.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ZK2", cJTApplicationText.GetMenuText("GRASANDPLANTS")));
            this.obj_code.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ZK3", cJTApplicationText.GetMenuText("GANGKJORE")));
            this.obj_code.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ZK4", cJTApplicationText.GetMenuText("LEKEPLASS")));
            this.obj_code.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ZK5", cJTApplicationText.GetMenuText("UTSINSTKONSTR")));
            this.obj_code.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ZJ", cJTApplicationText.GetMenuText("IDRETT")));
            // "ANNET" is handled as a special case in AddDataToTreeList instead of as a prefix.
            this.obj_code.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem("ANNET", cJTApplicationText.GetMenuText("OTHEREQUIP")));
            this.obj_code.Location = new System.Drawing.Point(10, 40);
            this.obj_code.Size = new Size(400,150);
            // No item is preselected, so the tree stays empty until the user picks a category.
            this.obj_code.EditValueChanged += new EventHandler(obj_code_EditValueChanged);
            pnl_valg.Controls.Add(obj_code);
            

            //title
            cJTLabel lbl_title = new cJTLabel();
            lbl_title.Location = new System.Drawing.Point(10, 10);
            lbl_title.Size = new System.Drawing.Size(1180, 30);
            lbl_title.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 4);
            // Assumes the parent row has a "description" column; if it is missing, the exception
            // is caught below.
            lbl_title.Text = cJTApplicationText.GetUserMessage("ADDOBJECTS", drobjrow["description"].ToString());
            pnl_valg.Controls.Add(lbl_title);

            // split panel
            cJTSplitContainerControl splitvalg = new cJTSplitContainerControl();
            splitvalg.Dock = DockStyle.Fill;
            splitvalg.Horizontal = true;
            splitvalg.SplitterPosition = 475;

            // tree
            this.ctl_tree = new cJTTreeList("OBJECTTEMPLATES");
            ctl_tree.Name = "ctl_tree";
            ctl_tree.Dock = DockStyle.Fill;
            ctl_tree.JTImageList = new cJTImageList();
            ctl_tree.OptionsView.ShowCheckBoxes = true;
            splitvalg.Panel1.Controls.Add(ctl_tree);

            cJTPanelControl btnpanel = new cJTPanelControl();
            btnpanel.Dock = DockStyle.Bottom;
            btnpanel.Height = 50;
            splitvalg.Panel1.Controls.Add(btnpanel);


            // grid
            string dbtable = "UTEOBJ_ADD";
            XtraUserControl ctl_grid = new XtraUserControl();
            ctl_grid.Dock = DockStyle.Fill;
            // The grid control is created against the "UTEOBJ_ADD" layout and attaches itself to
            // ctl_grid; no reference to it is kept here.
            new cJTDetailGridControl(activeconn, ref ds_data, "", dbtable, "", dbtable, false, 815, false, ref ctl_grid);
            splitvalg.Panel2.Controls.Add(ctl_grid);


            this.Controls.Add(splitvalg);
            this.Controls.Add(pnl_valg);

            
            
            //button
            cJTButton selectbtn = new cJTButton();
            selectbtn.Size = new Size(150, 30);
            selectbtn.Location = new System.Drawing.Point(10, 10);
            selectbtn.Text = cJTApplicationText.GetUserMessage("CREATESTDTASKS");
            selectbtn.Click += new EventHandler(btn_lagre_Click);
            btnpanel.Controls.Add(selectbtn);  

            cJTButton btnlukk = new cJTButton();
            btnlukk.Size = new Size(150, 30);
            btnlukk.Location = new System.Drawing.Point(450, 80);
            btnlukk.Text = cJTApplicationText.GetUserMessage("CLOSE");
            btnlukk.Click += new EventHandler(btn_lukk_Click);
            pnl_valg.Controls.Add(btnlukk);

            cJTButton btnlagre = new cJTButton();
            btnlagre.Size = new Size(150, 30);
            btnlagre.Location = new System.Drawing.Point(450, 40);
            btnlagre.Text = cJTApplicationText.GetUserMessage("TBMSaveDB");
            btnlagre.Click += new EventHandler(btn_lagretildb_Click);
            pnl_valg.Controls.Add(btnlagre);

            this.ClientSize = new System.Drawing.Size(1200, 1000);
            this.WindowState = FormWindowState.Maximized;



            AddRibbon(); //ribbon need to be added after all other controls are added to the form

         }
         catch (DatabaseException e)
         {
            MessageBox.Show(e.DatabaseMessage);
         }
         catch (System.Exception e)
         {
            MessageBox.Show(e.Message);
         }
      }
      #endregion

      #region Events
      
      /// <summary>
      /// All objects and their job specifications are written inside one transaction, so any
      /// failure rolls back everything saved by this click. The staging tables are not cleared, so
      /// after a rollback a second save writes the same rows again.
      /// </summary>
      private void btn_lagretildb_Click(object sender, System.EventArgs e)
      {
         string retval = "OK";
         try
         {
            
            this.activeconn.BeginTransaction();
            // One new UTEOBJ object for each staged row, including each copy made from a node
            // count above 1.
            foreach (DataRow dr in ds_data.Tables["addedobjects"].Rows)
            {
               cISYObject obj = new cISYObject(this.activeconn, "UTEOBJ");
               obj.NewObject("", "UTEOBJ", null);
               // proland_code is copied only when the parent row's table has that column.
               if (this.parentrow.Table.Columns.Contains("proland_code")) obj.DSObject.Tables["uteobj"].Rows[0]["proland_code"] = this.parentrow["proland_code"].ToString();
               obj.DSObject.Tables["uteobj"].Rows[0]["objgrp_code"] = dr["objgrp_code"];
               obj.DSObject.Tables["uteobj"].Rows[0]["objgrp_type"] = dr["objgrp_type"];
               obj.DSObject.Tables["uteobj"].Rows[0]["navn"] = dr["navn"];
               obj.DSObject.Tables["uteobj"].Rows[0]["antall"] = dr["antall"];
               obj.DSObject.Tables["uteobj"].Rows[0]["areal"] = dr["areal"];
               obj.DSObject.Tables["uteobj"].Rows[0]["lengde"] = dr["lengde"];
               obj.DSObject.Tables["uteobj"].Rows[0]["sted"] = dr["sted"];
               obj.DSObject.Tables["uteobj"].Rows[0]["kvalitet"] = dr["kvalitet"];
               obj.Save();
               // The objid is read after Save, because the task rows below need the key of the
               // stored object.
               string objid = obj.DSObject.Tables["uteobj"].Rows[0]["objid"].ToString();

               // legge til arbeidsoppgaver
               DataRow[] rows = ds_data.Tables["addedtasks"].Select("rowindex=" + dr["rowindex"].ToString());
               // No job specifications are made when the saved object came back without an objid.
               if (rows.Length > 0 && objid.Length > 0)
               {
                  for (int i = 0; i < rows.Length; i++)
                  {
                     string taskproc_code = rows[i]["taskproc_code"].ToString();

                     DataSet ds_proctasks = new DataSet();
                     // Single quotes in the code are doubled so the value stays inside the SQL
                     // string literal; the description column follows the current language suffix.
                     retval = this.activeconn.GetDataSet(ds_proctasks, "std_taskproc", "select taskproc_code, description_" + cStartData.LangSuffix + ", tasktype from std_taskproc where taskproc_code = '" + taskproc_code.Replace("'", "''") + "' order by taskproc_code");
                     // Any result other than "OK" becomes a DatabaseException, so the catch below
                     // rolls back the whole transaction.
                     if (retval != "OK") throw new DatabaseException(retval);
                     retval = this.activeconn.GetDataSet(ds_proctasks, "std_taskproc_det", "select taskproc_code, isyindex, description_" + cStartData.LangSuffix + ", null as verdi, fieldtype, isyfieldmapping, def_value from std_taskproc_det where taskproc_code= '" + taskproc_code.Replace("'", "''") + "' order by taskproc_code, isyindex");
                     if (retval != "OK") throw new DatabaseException(retval);

                     // A task code with no std_taskproc row is skipped without an error.
                     if (ds_proctasks.Tables["std_taskproc"].Rows.Count > 0)
                     {
                        // spec
                        string pkey = taskproc_code;
                        cJobSpes jobspes = new cJobSpes(this.activeconn);
                        jobspes.NewObject(objid, "PRKSKJ", null);
                        jobspes.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"] = objid;
                        jobspes.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["jobbspes_k"] = pkey;
                        jobspes.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["taskproc_code"] = taskproc_code;
                        jobspes.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"] = "PRKSKJ";
                        jobspes.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = ds_proctasks.Tables["std_taskproc"].Rows[0]["tasktype"];
                        jobspes.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"] = ds_proctasks.Tables["std_taskproc"].Rows[0]["description_" + cStartData.LangSuffix];
                        // The header row's edit is ended before the detail rows are added.
                        jobspes.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0].EndEdit();

                        foreach (DataRow dr1 in ds_proctasks.Tables["std_taskproc_det"].Rows)
                        {
                           DataRow newrow = jobspes.DSObject.Tables["t270jobb_det"].NewRow();
                           newrow["tek_nr"] = dr1["isyindex"];
                           newrow["tekn_verdi"] = dr1["def_value"];
                           // If the detail row's isyfieldmapping names a column of the staged
                           // object row, that value replaces def_value. Example: mapping "areal",
                           // def_value 0, staged areal 120 gives tekn_verdi 120.
                           if (dr1["isyfieldmapping"].ToString().Length > 0 && dr.Table.Columns.Contains(dr1["isyfieldmapping"].ToString())) newrow["tekn_verdi"] = dr[dr1["isyfieldmapping"].ToString()];
                           jobspes.DSObject.Tables["t270jobb_det"].Rows.Add(newrow);
                        }

                        jobspes.Save();


                     }

                  }
               }


            }





            // Commits only after every staged object and all its job specifications have saved.
            this.activeconn.Commit();
         }
         catch (DatabaseException e1)
         {
            this.activeconn.Rollback();
            cUserMessage.ShowMessage(e1.DatabaseMessage);
            return;
         }
         catch (System.Exception e1)
         {
            this.activeconn.Rollback();
            cUserMessage.ShowMessage(e1.Message);
            return;
         }

         // The dialog closes with OK after a commit; after a rollback it stays open.
         this.DialogResult = System.Windows.Forms.DialogResult.OK;
      }

      /// <summary>
      /// Loads the object group types for the selected category into the tree, replacing nothing
      /// itself; the caller clears the old nodes first.
      /// </summary>
      private void AddDataToTreeList()
      {
         string retval = "OK";
         try
         {
            DataSet ds_objectgrps = new DataSet();

            // Example: EditValue "ZK3" gives the filter "objgrp_code like 'ZK3%'".
            string filter = "objgrp_code like '" + ((obj_code.EditValue).ToString()) + "%'";
            // "ANNET" selects every group not starting with ZB or ZK, so groups starting with ZJ
            // appear here as well as under the ZJ item.
            if (((obj_code.EditValue).ToString()) == "ANNET") filter = "(objgrp_code not like 'ZB%' and objgrp_code not like 'ZK%')";

            // taskproc_code, taskproc_name, velg, existing and antallobj are constant placeholder
            // columns used for the tree layout; antallobj starts at '0'.
            string strSQL = "select objgrp_code, objgrp_type, description_" + cStartData.LangSuffix + " as objgrptype_name, '' as taskproc_code, '' as taskproc_name, '' as velg, unittype, 'N' as existing, '0' as antallobj from objgrptype where " + filter + " order by objgrp_code, objgrp_type";
            retval = activeconn.GetDataSet(ds_objectgrps, "objgrptype", strSQL);
            if (retval != "OK")
               throw new DatabaseException(retval);


            // The tree is filled using the "OBJECTTEMPLATES" layout, the same name the tree was
            // created with.
            ctl_tree.PopuLateList(ds_objectgrps, "OBJECTTEMPLATES", false, false);


         }
         catch (DatabaseException e)
         {
            cUserMessage.ShowMessage(e.DatabaseMessage);
         }
         catch (System.Exception e)
         {

         }

      }

      /// <summary>
      /// Clears first so that switching category does not mix nodes from two queries.
      /// </summary>
      private void obj_code_EditValueChanged(object sender, EventArgs e)
      {
         ctl_tree.ClearNodes();
         AddDataToTreeList();
      }

      private void btn_lukk_Click(object sender, EventArgs e)
      {
         this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      }

      /// <summary>
      /// Stages checked top-level nodes and their checked child nodes into the two staging tables,
      /// then resets those nodes so a second click does not stage them again.
      /// </summary>
      private void btn_lagre_Click(object sender, EventArgs e)
      {
         try
         {
            if (ctl_tree != null)
            {
               if (ctl_tree.Nodes.Count > 0)
               {
                  // Only top-level nodes are walked here; child nodes are read from within each
                  // checked parent.
                  foreach (TreeListNode node in ctl_tree.Nodes)
                  {
                     if (node.Checked)
                     {
                        // Each node's Tag is expected to be a cNodeType that carries its data row.
                        DataRow dr = ((cNodeType)node.Tag).NodeRow;
                        if (dr != null)
                        {
                           string objgrp_code = dr["objgrp_code"].ToString();
                           string objgrp_type = dr["objgrp_type"].ToString();

                           int antallobj = 1;
                           try
                           {
                              // Column 1 holds the number of objects to create. A value that
                              // cannot be converted falls back to 1, while "0" converts and stages
                              // nothing.
                              antallobj = Convert.ToInt32(node.GetValue(1));
                           }
                           catch
                           {
                              antallobj = 1;
                           }

                           // Each copy gets its own object row and its own copies of the task
                           // rows. Example: count 2 with 3 checked children gives 2 object rows
                           // and 6 task rows.
                           for (int j = 0; j < antallobj; j++)
                           {
                              // legge til input tabell
                              int rowindex = ds_data.Tables["addedobjects"].Rows.Count;
                              DataRow newrow = ds_data.Tables["addedobjects"].NewRow();
                              newrow["objgrp_code"] = objgrp_code;
                              newrow["objgrp_type"] = objgrp_type;
                              newrow["navn"] = dr["objgrptype_name"];
                              // Every staged object takes its quality value from the parent row.
                              newrow["kvalitet"] = parentrow["mwoprocclass_code"];
                              
                              // legge til arbeidsoppgaver
                              int antalladdedtasks = 0;
                              foreach (TreeListNode chlnode in node.Nodes)
                              {
                                 if (chlnode.Checked)
                                 {
                                    DataRow tmpdr = ((cNodeType)chlnode.Tag).NodeRow;
                                    if (tmpdr != null)
                                    {
                                       string taskproc_code = tmpdr["taskproc_code"].ToString();

                                       DataRow newtaskrow = ds_data.Tables["addedtasks"].NewRow();
                                       newtaskrow["objgrp_code"] = objgrp_code;
                                       newtaskrow["objgrp_type"] = objgrp_type;
                                       newtaskrow["taskproc_code"] = taskproc_code;
                                       // The parent object's rowindex ties this task to that
                                       // object copy when saving.
                                       newtaskrow["rowindex"] = rowindex;
                                       ds_data.Tables["addedtasks"].Rows.Add(newtaskrow);
                                       antalladdedtasks++;
                                    }
                                 }
                              }

                              // Set after the child loop, once the number of staged tasks is
                              // known.
                              newrow["tasksadded"] = antalladdedtasks;
                              newrow["rowindex"] = rowindex;
                              ds_data.Tables["addedobjects"].Rows.Add(newrow);
                           }


                        }

                        // reset canvalg så ikke dette skal være dobbelt opp
                        foreach (TreeListNode node2 in node.Nodes)
                        {
                           node2.Checked = false;
                        }
                        // Resetting the count to "0" means that if the node is checked again
                        // without a new count, nothing is staged.
                        node.SetValue(1, "0");
                        node.Checked = false;
                        node.Expanded = false;
                     }

                  }




               }
            }
         }
         catch (DatabaseException e1)
         {
            cUserMessage.ShowMessage(e1.DatabaseMessage);
         }
         catch (Exception e1)
         {
            cUserMessage.ShowMessage(e1.Message);
         }
      }
      #endregion

   }
}
