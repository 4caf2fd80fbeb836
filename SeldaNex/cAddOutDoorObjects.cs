/*
 * Builds a maximized form where the user picks an outdoor object category, checks object templates
 * and task procedures in a tree, stages them, and then writes them as new objects under a parent
 * row. Choosing a radio item reloads the tree from objgrptype. The stage button copies the checked
 * nodes into two in-memory tables, addedobjects and addedtasks, which are linked by rowindex. The
 * save-to-database button turns each staged object into a saved object, plus one job specification
 * per linked task, inside one transaction. Saving only reads the staged tables, so staging has to
 * happen first.
 */
#region using
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using JTDBConn;
using WELDEBEX;
using JTLib;
using JTUserMessage;
using LanviZo;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

#endregion

namespace SeldaNex
{
	public class cAddOutDoorObjects : SeldaNex.cJTRibbonFormWindow
    {
        /// <summary>
        /// Connection passed in by the caller; used for the template query, for the objects and job
        /// specifications created on save, and for the transaction around that save.
        /// </summary>
        private JTDBConn.cDBConn activeconn;
        /// <summary>
        /// Holds the two staging tables built in the constructor; shared by the stage handler, the
        /// save handler and the detail grid.
        /// </summary>
        System.Data.DataSet ds_data;
        cJTTreeList ctl_tree;
        cJTDetailGridControl detgrid;
        private DevExpress.XtraEditors.RadioGroup obj_code;
        /// <summary>
        /// The row the new objects go under. Its description titles the form and its
        /// mwoprocclass_code fills each staged object's kvalitet. Its proland_code, when that
        /// column exists, is copied to each saved object.
        /// </summary>
        DataRow parentrow;
		/// <summary>
		/// drobjrow must have a description column, read here, and a mwoprocclass_code column, read
		/// when staging. Any exception while the form is built is shown in a message box rather
		/// than thrown to the caller.
		/// </summary>
		public cAddOutDoorObjects(JTDBConn.cDBConn conn, DataRow drobjrow)
		{
			string result = "OK";
            try
			{
                parentrow = drobjrow;
                activeconn = conn;
                
                string aroundreport = "LOVSTD";  //cJTRibbonFormWindow get this reportform dataset
                this.InitializeRibbonForm(aroundreport);

                this.Text = cStartData.JTFormTitle;
                this.StartPosition = FormStartPosition.CenterScreen;

                this.Font = cJTFonts.JTFont;

                ds_data = new DataSet();
                // Staging table for objects: one row per object to create. rowindex holds the
                // row's own position in this table so that task rows can point back to it, and
                // tasksadded counts how many task rows point to it.
                DataTable dt = new DataTable("addedobjects");

                dt.Columns.Add(new DataColumn("objgrp_code", typeof(string)));
                dt.Columns.Add(new DataColumn("objgrp_type", typeof(string)));
                dt.Columns.Add(new DataColumn("navn", typeof(string)));
                dt.Columns.Add(new DataColumn("antall", typeof(double)));
                dt.Columns.Add(new DataColumn("areal", typeof(double)));
                dt.Columns.Add(new DataColumn("lengde", typeof(double)));
                dt.Columns.Add(new DataColumn("sted", typeof(string)));
                dt.Columns.Add(new DataColumn("kvalitet", typeof(string)));
                dt.Columns.Add(new DataColumn("tasksadded", typeof(int)));
                dt.Columns.Add(new DataColumn("rowindex", typeof(int)));
	
                ds_data.Tables.Add(dt);       
                dt = null;

                // Staging table for tasks: one row per checked task under a staged object. It is
                // joined to its object by rowindex rather than by group code, because several
                // objects of the same group can be staged with different task sets.
                dt = new DataTable("addedtasks");
                dt.Columns.Add(new DataColumn("objgrp_code", typeof(string)));
                dt.Columns.Add(new DataColumn("objgrp_type", typeof(string)));
                dt.Columns.Add(new DataColumn("taskproc_code", typeof(string)));
                dt.Columns.Add(new DataColumn("rowindex", typeof(int)));
                ds_data.Tables.Add(dt);

                #region Top area
              
                cJTPanelControl tarea = new cJTPanelControl();
                tarea.Dock = System.Windows.Forms.DockStyle.Top;
               
                tarea.Height = 200;

                // Item values are objgrp_code prefixes used to filter the templates; ANNET is not
                // a prefix and is handled separately in AddDataToTreeList.
                obj_code = new DevExpress.XtraEditors.RadioGroup();
                obj_code.Text = cJTApplicationText.GetUserMessage("CHOOSEOBJTYPE");
                obj_code.Properties.Items.Add(new RadioGroupItem("ZB", cJTApplicationText.GetMenuText("ROADS"))); //veier
                obj_code.Properties.Items.Add(new RadioGroupItem("ZK1", cJTApplicationText.GetMenuText("NATUREAREAS"))); //Naturområder
                obj_code.Properties.Items.Add(new RadioGroupItem("ZK2", cJTApplicationText.GetMenuText("GRASANDPLANTS"))); //Gress og planter
                obj_code.Properties.Items.Add(new RadioGroupItem("ZK3", cJTApplicationText.GetMenuText("GANGKJORE"))); //Sykkel og gangveier
                obj_code.Properties.Items.Add(new RadioGroupItem("ZK4", cJTApplicationText.GetMenuText("LEKEPLASS"))); //Lekeplasser
                obj_code.Properties.Items.Add(new RadioGroupItem("ZK5", cJTApplicationText.GetMenuText("UTSINSTKONSTR"))); //Utsmykningskonstruksjoner
                obj_code.Properties.Items.Add(new RadioGroupItem("ZJ", cJTApplicationText.GetMenuText("IDRETT"))); //Idrettsanlegg
                obj_code.Properties.Items.Add(new RadioGroupItem("ANNET", cJTApplicationText.GetMenuText("OTHEREQUIP"))); //Andre
                obj_code.Location = new Point(10,40);
                obj_code.Size = new Size(400,150);
                // Every change of selection rebuilds the tree, so checks that have not yet been
                // staged are lost.
                obj_code.EditValueChanged += new EventHandler(obj_code_EditValueChanged);
                tarea.Controls.Add(obj_code);

                cJTLabel ctlMessage = new cJTLabel();
                ctlMessage.Location = new Point(10, 10);
                ctlMessage.Size = new Size(1180, 30);
                ctlMessage.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 4f);
                ctlMessage.Text = cJTApplicationText.GetUserMessage("ADDOBJECTS", drobjrow["description"].ToString());
                tarea.Controls.Add(ctlMessage);

                cJTSplitContainerControl bsWrapper = new cJTSplitContainerControl();
                bsWrapper.Dock = System.Windows.Forms.DockStyle.Fill;

                bsWrapper.Horizontal = true;


                bsWrapper.SplitterPosition = 475;

                // The stage handler reads top-level nodes as object groups and their child nodes
                // as task procedures, and the checkboxes on both levels decide what is staged.
                ctl_tree = new cJTTreeList("OBJECTTEMPLATES");
                ctl_tree.Name = "ctl_tree";

                ctl_tree.JTImageList = new cJTImageList();
                ctl_tree.OptionsView.ShowCheckBoxes = true;

                ctl_tree.Dock = System.Windows.Forms.DockStyle.Fill;
                bsWrapper.Panel1.Controls.Add(ctl_tree);

                // Strip docked under the tree that holds the stage button.
                cJTPanelControl fpanel = new cJTPanelControl();
                fpanel.Dock = DockStyle.Bottom;
                fpanel.Height = 50;
                bsWrapper.Panel1.Controls.Add(fpanel);

                #endregion


               
                string rowtype = "UTEOBJ_ADD";
                DevExpress.XtraEditors.XtraUserControl card_area = new DevExpress.XtraEditors.XtraUserControl();
                card_area.Dock = System.Windows.Forms.DockStyle.Fill;

                // The grid is given ds_data by reference, so it works on the same staging tables
                // the handlers fill; rowtype UTEOBJ_ADD is passed as both type arguments.
                detgrid = new cJTDetailGridControl(activeconn, ref ds_data, "",
                                                                  rowtype,
                                                                  "",
                                                                  rowtype,
                                                                  false, 815, false, ref card_area);

                bsWrapper.Panel2.Controls.Add(card_area);

                // WinForms docks controls in reverse order of addition, so tarea, added after
                // this, takes the top 200 pixels first and the split container fills what remains.
                this.Controls.Add(bsWrapper);

                this.Controls.Add(tarea);

                // Stages the checked tree nodes into ds_data; this button writes nothing to the
                // database.
                cJTButton cmd_lagre = new cJTButton();
                cmd_lagre.Size = new System.Drawing.Size(150, 30);
                cmd_lagre.Location = new Point(10, 10);
                cmd_lagre.Text = cJTApplicationText.GetUserMessage("CREATESTDTASKS");
                cmd_lagre.Click += new EventHandler(this.btn_lagre_Click);
                fpanel.Controls.Add(cmd_lagre);

                // for å gjøre ferdig uten å lagre
                cJTButton cmd_lukk = new cJTButton();
                cmd_lukk.Size = new System.Drawing.Size(150, 30);
                cmd_lukk.Location = new Point(450, 80);
                cmd_lukk.Text = cJTApplicationText.GetUserMessage("CLOSE");
                cmd_lukk.Click += new EventHandler(this.btn_lukk_Click);
                tarea.Controls.Add(cmd_lukk);

                // Writes the staged rows to the database and closes the form with OK when that
                // succeeds.
                cJTButton cmd_save = new cJTButton();
                cmd_save.Size = new System.Drawing.Size(150, 30);
                cmd_save.Location = new Point(450, 40);
                cmd_save.Text = cJTApplicationText.GetUserMessage("TBMSaveDB");

                cmd_save.Click += new EventHandler(this.btn_lagretildb_Click);
                tarea.Controls.Add(cmd_save);
             

                this.ClientSize = new System.Drawing.Size(1200, 1000);
                this.WindowState = FormWindowState.Maximized;

                this.AddRibbon();

			}
			catch(cDBException dbExc)
			{
				System.Windows.Forms.MessageBox.Show(dbExc.JTMessage);				
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		
		}

        #region EventHandlers

        /// <summary>
        /// Writes every staged object and its tasks inside one transaction. On any failure the
        /// transaction is rolled back, the error is shown and the form stays open.
        /// </summary>
        private void btn_lagretildb_Click(object sender, System.EventArgs e)  {
             string result = "OK";
            try
            {
                //1. gå igjennom itemen og lagre til db etter å ha sjekker hva som er i item 
                activeconn.BeginTransaction();

                // Each staged row becomes its own new object record, created in staging order.
                foreach(DataRow aitemrow in ds_data.Tables["addedobjects"].Rows)
                {
                    WELDEBEX.cISYObject jtisy = new cISYObject(activeconn, "UTEOBJ");
                    jtisy.NewObject("", "UTEOBJ");
                    //overfør verdier fra item row til objektet

                    if (parentrow.Table.Columns.Contains("proland_code"))
                        jtisy.DSObject.Tables["uteobj"].Rows[0]["proland_code"] = parentrow["proland_code"].ToString();

                    // Only the descriptive staged values are copied; rowindex and tasksadded stay
                    // behind because they only link staging rows to each other.
                    jtisy.DSObject.Tables["uteobj"].Rows[0]["objgrp_code"] = aitemrow["objgrp_code"];
                    jtisy.DSObject.Tables["uteobj"].Rows[0]["objgrp_type"] = aitemrow["objgrp_type"];
                    jtisy.DSObject.Tables["uteobj"].Rows[0]["navn"] = aitemrow["navn"];
                    jtisy.DSObject.Tables["uteobj"].Rows[0]["antall"] = aitemrow["antall"];
                    jtisy.DSObject.Tables["uteobj"].Rows[0]["areal"] = aitemrow["areal"];
                    jtisy.DSObject.Tables["uteobj"].Rows[0]["lengde"] = aitemrow["lengde"];
                    jtisy.DSObject.Tables["uteobj"].Rows[0]["sted"] = aitemrow["sted"];
                    jtisy.DSObject.Tables["uteobj"].Rows[0]["kvalitet"] = aitemrow["kvalitet"];

                    // Saving first gives the object its objid, which every job specification below
                    // needs as its owner key.
                    jtisy.Save();

                    string objkeyvalue = jtisy.DSObject.Tables["uteobj"].Rows[0]["objid"].ToString();
                    // Picks this object's tasks by the rowindex stamped at staging time; e.g. the
                    // third staged object has rowindex 2 and takes only the task rows with
                    // rowindex 2.
                    DataRow[] ataskrows = ds_data.Tables["addedtasks"].Select("rowindex=" + aitemrow["rowindex"].ToString());
                    // When the object got no objid, its tasks are skipped, so no job specification
                    // is saved without an owner.
                    if (ataskrows.Length > 0 && objkeyvalue.Length > 0)
                    {
                        for (int ii = 0; ii < ataskrows.Length; ii++)
                        {
                            string ataskproccode = ataskrows[ii]["taskproc_code"].ToString();
                            System.Data.DataSet dsatask = new DataSet();;
                            // Quotes in the task code are doubled inside the SQL literal. The
                            // description column is chosen by the language suffix, and the same
                            // suffix is used to read it back for the heading.
                            result = activeconn.GetDataSet(ref dsatask, "std_taskproc", "select taskproc_code, description_" + cStartData.LangSuffix + ", tasktype from std_taskproc where taskproc_code = '" + ataskproccode.Replace("'", "''") + "' order by taskproc_code");
                            if (result != "OK")
                                throw new cDBException(result);
                        
                            // Hent data fra standard arbeidsprosess detalj tabellen
                            result = activeconn.GetDataSet(ref dsatask, "std_taskproc_det", "select taskproc_code, isyindex, description_" + cStartData.LangSuffix + ", null as verdi, fieldtype, isyfieldmapping, def_value from std_taskproc_det where taskproc_code= '" + ataskproccode.Replace("'", "''") + "' order by taskproc_code, isyindex");
                            // A failed query throws, and the catch below turns that into a
                            // rollback of everything saved so far in this click.
                            if (result != "OK")
                                throw new cDBException(result);

                            // A task code with no std_taskproc row gets no job specification, and
                            // the save carries on with the next task.
                            if (dsatask.Tables["std_taskproc"].Rows.Count > 0)
                            {
                                // The task code itself is used as the specification key
                                // jobbspes_k.
                                string anewkey = ataskproccode;
                                cJobSpes jobspecs = new cJobSpes(activeconn);
                                jobspecs.NewObject(objkeyvalue, "PRKSKJ");
                                jobspecs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"] = objkeyvalue;
                                jobspecs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["jobbspes_k"] = anewkey;
                                jobspecs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["taskproc_code"] = ataskproccode;
                                jobspecs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["kategori"] = "PRKSKJ";


                                //tektype, header, taskproc_code
                                jobspecs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"] = dsatask.Tables["std_taskproc"].Rows[0]["tasktype"];
                                // The heading comes from the language-specific description column
                                // returned by the first query.
                                jobspecs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"] = dsatask.Tables["std_taskproc"].Rows[0]["description_" + cStartData.LangSuffix];

                                // Closes any pending edit on the header row before detail rows are
                                // added and the specification is saved.
                                jobspecs.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0].EndEdit();

                                //Add det-rows
                                foreach (DataRow dr in dsatask.Tables["std_taskproc_det"].Rows)
                                {
                                    // Each detail row of the standard procedure becomes one detail
                                    // line, keyed by isyindex and starting from def_value.
                                    DataRow theNewRow = jobspecs.DSObject.Tables["t270jobb_det"].NewRow();
                                    theNewRow["tek_nr"] = dr["isyindex"];
                                    theNewRow["tekn_verdi"] = dr["def_value"];

                                    // When isyfieldmapping names a column of addedobjects, the
                                    // staged object's value replaces the default; e.g. a mapping
                                    // of areal with a staged areal of 120 stores 120 instead of
                                    // def_value. An empty or unknown mapping keeps the default.
                                    if (dr["isyfieldmapping"].ToString().Length > 0 && aitemrow.Table.Columns.Contains(dr["isyfieldmapping"].ToString()))
                                        theNewRow["tekn_verdi"]=aitemrow[dr["isyfieldmapping"].ToString()];
                                    jobspecs.DSObject.Tables["t270jobb_det"].Rows.Add(theNewRow);
                                }

                                // Saved inside the same open transaction as its object, so a later
                                // failure rolls both back.
                                jobspecs.Save();
                            }      
                        }
                    }
                }
               
                //2. lukk formen med ok
                activeconn.Commit();

            }
            
            catch (cDBException dbexc)
            {
                activeconn.Rollback();      
                cUserMessage.ShowMessage(dbexc.JTMessage);
                return;
            }
            catch (Exception exc)
            {
                activeconn.Rollback();      
                cUserMessage.ShowMessage(exc.Message);
                return;
            }
            // Reached only after the commit; setting DialogResult closes the form when it was
            // opened with ShowDialog, and the caller then sees OK.
            this.DialogResult = DialogResult.OK;
        }


        #endregion

        #region Eventhandlers

        /// <summary>
        /// Loads the object templates for the selected radio item into the tree. The value is used
        /// as a prefix, e.g. ZK1 gives objgrp_code like 'ZK1%'. ANNET instead takes every code that
        /// starts with neither ZB nor ZK, which includes the ZJ codes. The query also returns
        /// constant columns: empty taskproc_code, taskproc_name and velg, existing 'N' and
        /// antallobj '0'.
        /// </summary>
        private void AddDataToTreeList()
        {
            string result = "OK";
            try {
               
                System.Data.DataSet ds = new DataSet();
                string filterstring = "objgrp_code like '" + obj_code.EditValue.ToString().Replace("'", "''") + "%'";
                if (obj_code.EditValue.ToString() == "ANNET")
                    filterstring = "(objgrp_code not like 'ZB%' and objgrp_code not like 'ZK%')"; 

                 string sql = "select objgrp_code, objgrp_type, description_" + cStartData.LangSuffix + @" as objgrptype_name, 
                        '' as taskproc_code,'' as taskproc_name,'' as velg, 
                        unittype, 'N' as existing, '0' as antallobj from objgrptype where " + filterstring +
                        " order by objgrp_code, objgrp_type";
                
                result = this.activeconn.GetDataSet(ref ds, "objgrptype", sql);
                if (result != "OK")
                    throw new cDBException(result);
            
               this.ctl_tree.PopuLateList(ds, "OBJECTTEMPLATES", false, false); 

            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {}
        }
        #endregion

        //Det skjer endringer på radiobuttonene
        private void obj_code_EditValueChanged(object sender, EventArgs e)
        {
            // Clears first so that nodes from the previous category are not mixed with the new
            // ones.
            ctl_tree.ClearNodes();
            AddDataToTreeList(); 
        }

        #region EventHandlers

        private void btn_lukk_Click(object sender, System.EventArgs e)
        {

            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// For each checked top-level node, adds as many object rows as the count in column 1, and
        /// under each of those one task row per checked child node. Afterwards the node and its
        /// children are unchecked, the count is reset to 0 and the node is collapsed, so pressing
        /// again does not stage the same selection twice.
        /// </summary>
        private void btn_lagre_Click(object sender, System.EventArgs e)
        {
            string result = "OK";
            try {
                //Read all nodes in the treelist
                if (ctl_tree != null && ctl_tree.Nodes.Count > 0) {          
                    // Only top-level nodes are scanned; a checked child under an unchecked parent
                    // is not staged.
                    foreach (TreeListNode atreelist in ctl_tree.Nodes) {
                        if (atreelist.Checked) {
                            DataRow arow = ((cNodeType)atreelist.Tag).NodeRow;

                            if (arow != null) {
                                string gruppcode = arow["objgrp_code"].ToString();
                                string gruppType = arow["objgrp_type"].ToString();
                                // Column 1 of the node holds the number of copies. A value that
                                // can't be converted to an int falls back to 1. A count of 0 or
                                // below stages nothing for this node, although its checks are
                                // still cleared below.
                                int antall = 1;
                                try {
                                    antall = Convert.ToInt32(atreelist.GetValue(1));
                                }
                                catch {
                                    antall = 1;
                                }

                                for (int i=0; i < antall;i++) {
                                    // The row count before adding is this object's index; e.g.
                                    // with two rows already staged, the new object and its tasks
                                    // get rowindex 2. Rows are only ever appended, so each index
                                    // stays unique.
                                    int rowindex = ds_data.Tables["addedobjects"].Rows.Count;
                                    DataRow newrow = ds_data.Tables["addedobjects"].NewRow();
                                    newrow["objgrp_code"] = gruppcode;
                                    newrow["objgrp_type"] = gruppType;
                                    newrow["navn"] = arow["objgrptype_name"];
                                    newrow["kvalitet"] = parentrow["mwoprocclass_code"];
                                    int addedtasks = 0;
                                    // Task rows are added once per copy, so an antall of 3 with
                                    // two checked tasks adds 3 objects and 6 task rows.
                                    foreach (TreeListNode atask in atreelist.Nodes) {
                                        if (atask.Checked) {
                                            DataRow artask = ((cNodeType)atask.Tag).NodeRow;
                                            if (artask != null) {
                                                string ataskcode = artask["taskproc_code"].ToString();
                                                DataRow taskrow = ds_data.Tables["addedtasks"].NewRow();
                                                taskrow["objgrp_code"] = gruppcode;
                                                taskrow["objgrp_type"] = gruppType;
                                                taskrow["taskproc_code"] = ataskcode;
                                                taskrow["rowindex"] = rowindex;

                                                ds_data.Tables["addedtasks"].Rows.Add(taskrow);
                                                addedtasks++;
                                            }
                                        }
                                    }

                                    newrow["tasksadded"] = addedtasks;
                                    newrow["rowindex"] = rowindex;

                                    ds_data.Tables["addedobjects"].Rows.Add(newrow);
                                }
                            }

                            // Clearing happens after the copy loop, so every copy reads the same
                            // checks.
                            foreach (TreeListNode atask in atreelist.Nodes) {
                                atask.Checked = false;
                            }


                            atreelist.SetValue(1, "0"); 
                            atreelist.Checked = false;
                            atreelist.Expanded = false;
                       
                        }
                    }
                }
             
            }      
                  
            catch (cDBException dbExc)
            {
                cUserMessage.ShowMessage(dbExc.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
   
      
        }
    
        #endregion

	}
}
