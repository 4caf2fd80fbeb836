/*
 * Shows, for one lease, a log of cost regulations on its property lines and its additional cost
 * lines, and lets the user run a manual regulation of those costs. The constructor normalises the
 * lease id and calls GetData, which fills the shared DataSet from two SQL templates with the id
 * substituted. It then lays out two detail grids bound to that DataSet. The toolbar handler runs
 * an Invoicing.Regulering for the lease and lets the user edit yearly costs in a ManualRegulation
 * dialog. It copies those edits into the regulation's log and contract tables, saves them, sets
 * DataIsSaved and reloads the grids through GetData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraBars;
using DevExpress.XtraLayout;
using QuadaNix;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;

namespace QuadaNix.Egenskapsbilder
{
    /// <summary>
    /// Shows the regulation history of a lease and allows a manual regulation of its costs.
    /// </summary>
    public class RegHistory : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Grid in the upper split panel, bound to the property regulation log table of ds.
        /// </summary>
        private cJTDetailGridControl gridleacpipro;
        /// <summary>
        /// Grid in the lower split panel, bound to the additional cost regulation log table of ds.
        /// </summary>
        private cJTDetailGridControl gridleacpiadd;
        private cJTPanelControl pan_main;
        private cJTDevExToolStrip det_tstr;
        /// <summary>
        /// DataSet shared by GetData and both grids; GetData empties and refills this same
        /// instance, so the grids created on it see reloaded rows without being rebuilt.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// Public flag that the toolbar handler sets to true once a manual regulation has been
        /// saved; nothing shown here sets it back to false.
        /// </summary>
        public bool DataIsSaved = false;

        /// <summary>
        /// GetDataTest 
        /// </summary>
        private void GetDataTest()
        {
            // GetDataSet reports success with the string "OK" and failure with any other text, so
            // retval starts as "OK".
            string retval = "OK";

            try
            {
                // Same load as GetData, but the _test templates join log rows to contract rows
                // through negated ids (0 - id), so they read log rows whose lease id is minus this
                // lease's id.
                retval = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "leacpipro", s_leacpiprosql_test.Replace("{lealease_id}", lealease_id));
                // A non-OK result becomes a DatabaseException, which skips the second load and is
                // ended by the catch blocks below.
                if (retval != "OK") throw new DatabaseException(retval);

                // {COSTFLAG} is replaced by the SQL literal 'C', so every row gets the constant
                // value C in its cost_flag column.
                retval = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "leacpiadd", s_leacpiaddsql_test.Replace("{COSTFLAG}", "'C'").Replace("{lealease_id}", lealease_id));
                if (retval != "OK") throw new DatabaseException(retval);
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// GetData 
        /// </summary>
        private void GetData()
        {
            string retval = "OK";

            try
            {
                // Clear removes the rows of every table in ds but keeps the tables. Rows from an
                // earlier load, for example before the reload after a save, are gone before the
                // tables are filled again.
                ds.Clear();
                // Loads table "leacpipro". Only the {lealease_id} placeholder is replaced; the id
                // was reduced to a parsed integer by the constructor, so only its digits (and a
                // sign) reach the query text.
                retval = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "leacpipro", s_leacpiprosql.Replace("{lealease_id}", lealease_id));
                if (retval != "OK") throw new DatabaseException(retval);

                // Loads table "leacpiadd"; like the first load, any non-OK result stops the method
                // before the column renaming below.
                retval = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "leacpiadd", s_leacpiaddsql.Replace("{COSTFLAG}", "'C'").Replace("{lealease_id}", lealease_id));
                if (retval != "OK") throw new DatabaseException(retval);

                // To fit the the data bindings between gridview and datasource, transform field names to lower.
                foreach (DataTable dt in ds.Tables)
                {
                    // The renaming covers every column of every table in ds, including columns
                    // taken from leaseadd.* and leasepro.*; for example OLD_COSTUNIT becomes
                    // old_costunit.
                    foreach (DataColumn dc in dt.Columns)
                    {
                        dc.ColumnName = dc.ColumnName.ToLower();
                    }
                }
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Instance field initializers run before the constructor body, so the localized texts from
        /// cJTApplicationText are read once for each control created.
        /// </summary>
        private string s_leacpiaddsql_test = "select leaseadd.*, '" + cJTApplicationText.GetUserMessage("TILLEGGSKOSTNADER") + "' as cost_cat, leaaddtype.description as cost_type, {COSTFLAG} as cost_flag, " +
            "case when leacpiadd.old_cost_unit is not null then leacpiadd.old_cost_unit when leacpiadd.old_cost_year is not null then leacpiadd.old_cost_year when leacpiadd.old_cost_month is not null then leacpiadd.old_cost_month end old_costsforunit, " +
            "case when leacpiadd.old_cost_unit is not null then leaseadd.unit_description when leacpiadd.old_cost_year is not null then '" + cJTApplicationText.GetUserMessage("YEARLY") + "' when leacpiadd.old_cost_month is not null then '" + cJTApplicationText.GetUserMessage("MONTHLY") + "' end old_costunit, " +
            "case when leacpiadd.old_cost_unit is not null then 'U' when leacpiadd.old_cost_year is not null then 'Y' when leacpiadd.old_cost_month is not null then 'M' end old_costunittype, " +
            "case when leacpiadd.new_cost_unit is not null then leacpiadd.new_cost_unit when leacpiadd.new_cost_year is not null then leacpiadd.new_cost_year when leacpiadd.new_cost_month is not null then leacpiadd.new_cost_month end new_costsforunit, " +
            "case when leacpiadd.new_cost_unit is not null then leaseadd.unit_description when leacpiadd.new_cost_year is not null then '" + cJTApplicationText.GetUserMessage("YEARLY") + "' when leacpiadd.new_cost_month is not null then '" + cJTApplicationText.GetUserMessage("MONTHLY") + "' end new_costunit, " +
            "case when leacpiadd.new_cost_unit is not null then 'U' when leacpiadd.new_cost_year is not null then 'Y' when leacpiadd.new_cost_month is not null then 'M' end new_costunittype, " +
            "leacpiadd.old_cost_unit, leacpiadd.old_cost_month, leacpiadd.old_cost_year, leacpiadd.new_cost_unit, leacpiadd.new_cost_month, leacpiadd.new_cost_year, " +
            "leacpiadd.cpi_year_from, leacpiadd.cpi_month_from, leacpiadd.cpi_year_to, leacpiadd.cpi_month_to, leacpiadd.cpi_pct_used, leacpiadd.old_from_year, leacpiadd.old_from_month, leacpiadd.old_from_date, " +
            "leacpiadd.old_to_year, leacpiadd.old_to_month, leacpiadd.old_to_date, " +
            "leacpiadd.date_run, leacpiadd.user_run " +
            "from leaseadd, leacpiadd, lealease, leaaddtype where leacpiadd.leaadd_id = leaaddtype.leaadd_id and leacpiadd.lealease_id = 0 - leaseadd.lealease_id and " +
            "leacpiadd.leaseadd_id = 0 - leaseadd.leaseadd_id and leacpiadd.lealease_id = 0 - lealease.lealease_id and leacpiadd.lealease_id = 0 - {lealease_id} order by leacpiadd.date_run desc";
        /// <summary>
        /// Additional cost history for one lease, newest run first. Each CASE picks the first
        /// non-null of the unit, yearly and monthly cost. For example, old_cost_unit null and
        /// old_cost_year 12000 give old_costsforunit 12000, old_costunit the YEARLY text and
        /// old_costunittype 'Y'. For a unit cost the label is leaseadd.unit_description.
        /// </summary>
        private string s_leacpiaddsql = "select leaseadd.*, '" + cJTApplicationText.GetUserMessage("TILLEGGSKOSTNADER") + "' as cost_cat, leaaddtype.description as cost_type, {COSTFLAG} as cost_flag, " +
            "case when leacpiadd.old_cost_unit is not null then leacpiadd.old_cost_unit when leacpiadd.old_cost_year is not null then leacpiadd.old_cost_year when leacpiadd.old_cost_month is not null then leacpiadd.old_cost_month end old_costsforunit, " +
            "case when leacpiadd.old_cost_unit is not null then leaseadd.unit_description when leacpiadd.old_cost_year is not null then '" + cJTApplicationText.GetUserMessage("YEARLY") + "' when leacpiadd.old_cost_month is not null then '" + cJTApplicationText.GetUserMessage("MONTHLY") + "' end old_costunit, " +
            "case when leacpiadd.old_cost_unit is not null then 'U' when leacpiadd.old_cost_year is not null then 'Y' when leacpiadd.old_cost_month is not null then 'M' end old_costunittype, " +
            "case when leacpiadd.new_cost_unit is not null then leacpiadd.new_cost_unit when leacpiadd.new_cost_year is not null then leacpiadd.new_cost_year when leacpiadd.new_cost_month is not null then leacpiadd.new_cost_month end new_costsforunit, " +
            "case when leacpiadd.new_cost_unit is not null then leaseadd.unit_description when leacpiadd.new_cost_year is not null then '" + cJTApplicationText.GetUserMessage("YEARLY") + "' when leacpiadd.new_cost_month is not null then '" + cJTApplicationText.GetUserMessage("MONTHLY") + "' end new_costunit, " +
            "case when leacpiadd.new_cost_unit is not null then 'U' when leacpiadd.new_cost_year is not null then 'Y' when leacpiadd.new_cost_month is not null then 'M' end new_costunittype, " +
            "leacpiadd.old_cost_unit, leacpiadd.old_cost_month, leacpiadd.old_cost_year, leacpiadd.new_cost_unit, leacpiadd.new_cost_month, leacpiadd.new_cost_year, " +
            "leacpiadd.cpi_year_from, leacpiadd.cpi_month_from, leacpiadd.cpi_year_to, leacpiadd.cpi_month_to, leacpiadd.cpi_pct_used, leacpiadd.old_from_year, leacpiadd.old_from_month, leacpiadd.old_from_date, " +
            "leacpiadd.old_to_year, leacpiadd.old_to_month, leacpiadd.old_to_date, " +
            "leacpiadd.date_run, leacpiadd.user_run " +
            "from leaseadd, leacpiadd, lealease, leaaddtype where leacpiadd.leaadd_id = leaaddtype.leaadd_id and leacpiadd.lealease_id = leaseadd.lealease_id and " +
            "leacpiadd.leaseadd_id = leaseadd.leaseadd_id and leacpiadd.lealease_id = lealease.lealease_id and leacpiadd.lealease_id = {lealease_id} order by leacpiadd.date_run desc";
        /// <summary>
        /// Names of columns that describe additional cost rows but are not stored fields of
        /// leacpiadd: the category, type and flag columns and the unit cost columns.
        /// </summary>
        private List<string> leacpiadd_nodbfields = new List<string> { "cost_cat", "cost_type", "cost_flag", "costsforunit", "costunit", "costunittype" };

        /// <summary>
        /// Holds "0" until the constructor replaces it with the parsed id.
        /// </summary>
        private string lealease_id = "0";

        /// <summary>
        /// RegHistory 
        /// </summary>
        /// <param name="in_lealease_id"></param>
        public RegHistory(string in_lealease_id)
        {
            XtraUserControl xuc;
            SplitContainerControl pan;
            GroupControl grp;
            long parsed_lealease_id;
            // TryParse turns the argument into a plain integer string. "0042" becomes "42", " 17 "
            // becomes "17" (surrounding white space is allowed), and "abc", empty text or null
            // become "0". The SQL placeholders therefore only ever receive an integer.
            lealease_id = long.TryParse(in_lealease_id, out parsed_lealease_id) ? parsed_lealease_id.ToString() : "0";

            try
            {
                ds = new DataSet();
                // Data is loaded before the grids are created, so the tables the grids name
                // already exist in ds when they bind.
                GetData();

                // Main.
                pan = new SplitContainerControl();
                // With Horizontal false, the split is vertical: Panel1 sits above Panel2, and
                // SplitterPosition gives Panel1 a height of 500 pixels.
                pan.Horizontal = false;
                pan.SplitterPosition = 500;
                pan.Dock = DockStyle.Fill;

                xuc = new XtraUserControl();
                xuc.Dock = DockStyle.Fill;

                // The grid is given ds and the host control by reference, and is bound to the
                // property regulation log table by name.
                gridleacpipro = new cJTDetailGridControl(ref ds, "LEACPIPRO", ref xuc, null, true, true);
                // The toolbar item named Get is hidden; this control loads its data itself through
                // GetData.
                gridleacpipro.HideToolbarItem("Get");

                grp = new GroupControl();
                grp.Dock = DockStyle.Fill;
                grp.Text = "Regulering av leieobjekter";

                grp.Controls.Add(xuc);

                pan.Panel1.Controls.Add(grp);

                // A new host control is made for the second grid, so it is not placed in the
                // control already inside the upper group.
                xuc = new XtraUserControl();
                xuc.Dock = DockStyle.Fill;

                // The second grid is bound in the same way to the additional cost regulation log
                // table.
                gridleacpiadd = new cJTDetailGridControl(ref ds, "LEACPIADD", ref xuc, null, true, true);
                gridleacpiadd.HideToolbarItem("Get");

                grp = new GroupControl();
                grp.Dock = DockStyle.Fill;
                grp.Text = "Regulering av tilleggskostnader";

                grp.Controls.Add(xuc);

                pan.Panel2.Controls.Add(grp);

               
                // The split container is added last, after both panels hold their groups.
                this.Controls.Add(pan);
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// InsertManualRows 
        /// </summary>
        /// <param name="reg"></param>
        /// <param name="cpitablename"></param>
        /// <param name="tablename"></param>
        /// <param name="s_unitcostfieldname"></param>
        /// <param name="s_pkfieldname"></param>
        private void InsertManualRows(Invoicing.Regulering reg, string cpitablename, string tablename, string s_unitcostfieldname, string s_pkfieldname)
        {
            DataRow dr;
            DataRow dr_reg;
            DataRow dr_reg_pro;
            DataRow dr_reg_add;

            // This local ds hides the field, so the whole method works on the regulation's
            // in-memory data set, not on the data shown in the grids.
            DataSet ds = reg.RegData;
            // cpitablename is the log table that receives one new row per contract row, for
            // example "leacpipro" for "leasepro".
            DataTable dtcpi = ds.Tables[cpitablename];
            // Review tables; a row is added to one of them only when tablename is "leasepro" or
            // "leaseadd".
            DataTable regcostspro = ds.Tables["regcostspro"];
            DataTable regcostsadd = ds.Tables["regcostsadd"];

            // One log row is written for each contract row of the table, whatever its cost values
            // are; an empty table adds nothing.
            foreach (DataRow r in ds.Tables[tablename].Rows)
            {
                dr = dtcpi.NewRow();
                // SetFieldsInRegLogTable fills the common fields of the log row from the contract
                // row; the new cost values are then set below.
                reg.SetFieldsInRegLogTable(dr, r, s_pkfieldname, tablename, cpitablename);
                
                // ToString of DBNull is empty, so an empty field stays DBNull and any other value
                // is copied as it is. For example, cost_sq 150.5 gives new_cost_sq 150.5, while a
                // null cost_sq gives a null new_cost_sq. The unit cost field is cost_sq for
                // property lines and cost_unit for additional lines.
                if (r[s_unitcostfieldname].ToString().Length > 0) dr["new_" + s_unitcostfieldname] = r[s_unitcostfieldname]; else dr["new_" + s_unitcostfieldname] = System.DBNull.Value;
                if (r["cost_month"].ToString().Length > 0) dr["new_cost_month"] = r["cost_month"]; else dr["new_cost_month"] = System.DBNull.Value;
                if (r["cost_year"].ToString().Length > 0) dr["new_cost_year"] = r["cost_year"]; else dr["new_cost_year"] = System.DBNull.Value;
                // The log row is added before the review row is built, because
                // SetFieldsInPrognosisRegTable is given this row as a source.
                dtcpi.Rows.Add(dr);

                // Update origsnal table.
                r[s_unitcostfieldname] = dr["new_" + s_unitcostfieldname];
                // The contract row gets back the values just stored in the log row, so both rows
                // agree; an empty value is left as DBNull.
                r["cost_month"] = dr["new_cost_month"];
                r["cost_year"] = dr["new_cost_year"];
                r.EndEdit();

                // Insert into data for cost review registration.
                if (tablename == "leasepro")
                {
                    // The review row is filled from both the new log row and the contract row and
                    // is added to the table that matches tablename.
                    dr_reg_pro = regcostspro.NewRow();
                    reg.SetFieldsInPrognosisRegTable(dr_reg_pro, dr, r, tablename);
                    regcostspro.Rows.Add(dr_reg_pro);
                }
                else if (tablename == "leaseadd")
                {
                    dr_reg_add = regcostsadd.NewRow();
                    reg.SetFieldsInPrognosisRegTable(dr_reg_add, dr, r, tablename);
                    regcostsadd.Rows.Add(dr_reg_add);
                }
            }
       }

        /// <summary>
        /// det_tstr_ItemClicked 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            // Each toolbar item routed here must carry a Tag, since its ToString is taken; only
            // the tag "RegulerMan" starts any work.
            string tag = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();
            Invoicing.Regulering reg;
            string retval;

            if (tag == "RegulerMan")
            {
                // A new regulation is made for this control's parsed lease id on every click, so
                // no state from an earlier run is carried over.
                reg = new Invoicing.Regulering(lealease_id);
                // SaveData is cleared before the run; the results are written only later through
                // reg.Save, after the dialog has been confirmed.
                reg.SaveData = false;
                retval = reg.RegulateContractCosts();
                // RegulateContractCosts returns "OK" or a message text; any message is shown to
                // the user and the handler ends without opening the dialog.
                if (retval != "OK")
                {
                    cUserMessage.ShowMessage(retval);
                    return;
                }
                else
                {
                    DataSet ds = reg.RegData;

                    // && binds tighter than ||. The question is asked when there are property
                    // lines but no property review rows, or additional lines but no additional
                    // review rows. For example, 3 leasepro rows and 0 regcostspro rows trigger it,
                    // whatever the add tables hold.
                    if (ds.Tables["regcostspro"].Rows.Count == 0 && ds.Tables["leasepro"].Rows.Count > 0 || ds.Tables["regcostsadd"].Rows.Count == 0 && ds.Tables["leaseadd"].Rows.Count > 0)
                    {
                        // The answer is compared with the string "Yes"; any other result skips the
                        // manual rows and goes straight on to the dialog.
                        if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("UPDAMOUNTCONTRACT"), "ISY Eiendom") == "Yes")
                        {
                            // On Yes both calls run, so every property line and every additional
                            // line gets a log row with its current costs and a review row.
                            InsertManualRows(reg, "leacpipro", "leasepro", "cost_sq", "leasepro_id");
                            InsertManualRows(reg, "leacpiadd", "leaseadd", "cost_unit", "leaseadd_id");
                        }
                    }

                    DataTable temp_regcostspro = ds.Tables["regcostspro"];
                    DataTable temp_regcostsadd = ds.Tables["regcostsadd"];
                    ManualRegulation regmanual;
                    // Each property review row gets an "object" value: the FullPathName of an
                    // ISYParentObject built from that row.
                    foreach (DataRow regdr in temp_regcostspro.Rows)
                    {
                        FDVSQL.ISYParentObject o = new FDVSQL.ISYParentObject(regdr, false);
                        regdr["object"] = o.FullPathName;
                    }
                    // AcceptChanges marks every review row as unchanged, including rows added
                    // above and the object names just set. GetChanges after the dialog then
                    // returns only the edits made inside ManualRegulation.
                    temp_regcostspro.AcceptChanges();
                    temp_regcostsadd.AcceptChanges();
                    // The dialog is given the whole regulation data set and edits its review
                    // tables in place.
                    regmanual = new ManualRegulation(ds);
                    
                    // The dialog is shown only if it is still undisposed after construction; a
                    // cancelled dialog leaves the changes unsaved and the grids as they were.
                    if (regmanual != null && !regmanual.IsDisposed)
                    {                      
                        if (regmanual.ShowDialog() == DialogResult.OK)
                        {
                            // Changed data for pro.
                            DataTable changes_regcostspro = temp_regcostspro.GetChanges(DataRowState.Modified);

                            // GetChanges returns null when no row is modified, hence the null
                            // check; otherwise it returns a copy holding only the rows in the
                            // Modified state.
                            if (changes_regcostspro != null && changes_regcostspro.Rows.Count > 0)
                            {
                                DataRow[] changedrows;
                                DataRow[] contractrows;
                                foreach (DataRow dr in changes_regcostspro.Rows)
                                {
                                    // Rows in the copy keep their Modified state, so this test
                                    // holds for each of them.
                                    if (dr.RowState == DataRowState.Modified)
                                    {
                                        // The filter is built from the row's values, for example
                                        // "lealease_id=12 and leasepro_id=4". Every matching log
                                        // row of this regulation, calculated or added manually,
                                        // gets the edited yearly cost.
                                        changedrows = ds.Tables["leacpipro"].Select("lealease_id=" + dr["lealease_id"] + " and leasepro_id=" + dr["leasepro_id"]);

                                        for (int i = 0; i < changedrows.Length; i++)
                                        {
                                            // Only the yearly cost is overwritten; new monthly and
                                            // unit cost values in the log row stay as they were.
                                            changedrows[i]["new_cost_year"] = dr["newyearcost"];
                                            changedrows[i].EndEdit();
                                        }

                                        // The matching property line of the contract gets the same
                                        // yearly cost, so the log and the contract line agree when
                                        // saved.
                                        contractrows = ds.Tables["leasepro"].Select("lealease_id=" + dr["lealease_id"] + " and leasepro_id=" + dr["leasepro_id"]);

                                        for (int i = 0; i < contractrows.Length; i++)
                                        {
                                            contractrows[i]["cost_year"] = dr["newyearcost"];
                                            contractrows[i].EndEdit();
                                        }
                                   }
                                }
                            }

                            // Changed data for add.
                            DataTable changes_regcostsadd = temp_regcostsadd.GetChanges(DataRowState.Modified);

                            // Same steps for additional cost lines, matched on lealease_id and
                            // leaseadd_id against leacpiadd and leaseadd.
                            if (changes_regcostsadd != null && changes_regcostsadd.Rows.Count > 0)
                            {
                                DataRow[] changedrows;
                                DataRow[] contractrows;
                                foreach (DataRow dr in changes_regcostsadd.Rows)
                                {
                                    if (dr.RowState == DataRowState.Modified)
                                    {
                                        // For example, "lealease_id=12 and leaseadd_id=7" selects
                                        // the log rows of that additional cost line.
                                        changedrows = ds.Tables["leacpiadd"].Select("lealease_id=" + dr["lealease_id"] + " and leaseadd_id=" + dr["leaseadd_id"]);

                                        for (int i = 0; i < changedrows.Length; i++)
                                        {
                                            changedrows[i]["new_cost_year"] = dr["newyearcost"];
                                            changedrows[i].EndEdit();
                                        }

                                        // The additional cost line of the contract takes the
                                        // edited yearly cost as well.
                                        contractrows = ds.Tables["leaseadd"].Select("lealease_id=" + dr["lealease_id"] + " and leaseadd_id=" + dr["leaseadd_id"]);

                                        for (int i = 0; i < contractrows.Length; i++)
                                        {
                                            contractrows[i]["cost_year"] = dr["newyearcost"];
                                            contractrows[i].EndEdit();
                                        }
                                    }
                                }
                            }                           
                            

                            // Saves the regulation's data set with the edited costs, then flags
                            // the save and reloads both grids so they show the new log rows.
                            reg.Save();
                            DataIsSaved = true;
                            GetData();
                        }
                    }
                }
            } // if (tag == "RegulerMan")
        }       

        /// <summary>
        /// Static field initializers run once for the type, so the localized texts in the property
        /// queries are fixed the first time the class is used. This variant matches leacpipro rows
        /// to leasepro through negated lease and line ids and has no gateadresse column.
        /// </summary>
        private static string s_leacpiprosql_test = "select case when leasepro.proground_code is not null then proground.komm when leasepro.probld_code is not null then (select komm from proground where proground_code = probld.proground_code) end komm, " +
            "case when leasepro.proground_code is not null then proground.gnr when leasepro.probld_code is not null then (select gnr from proground where proground_code = probld.proground_code) end gnr, " +
            "case when leasepro.proground_code is not null then proground.bnr when leasepro.probld_code is not null then (select bnr from proground where proground_code = probld.proground_code) end bnr, " +
            "case when leasepro.proground_code is not null then proground.fnr when leasepro.probld_code is not null then (select fnr from proground where proground_code = probld.proground_code) end fnr, " +
            "case when leasepro.proground_code is not null then proground.snr when leasepro.probld_code is not null then (select snr from proground where proground_code = probld.proground_code) end snr, " +
            "case when leacpipro.old_cost_sq is not null then leacpipro.old_cost_sq when leacpipro.old_cost_year is not null then leacpipro.old_cost_year when leacpipro.old_cost_month is not null then leacpipro.old_cost_month end old_costsforunit, " +
            "case when leacpipro.old_cost_sq is not null then '" + cJTApplicationText.GetUserMessage("M2") + "' when leacpipro.old_cost_year is not null then '" + cJTApplicationText.GetUserMessage("YEARLY") + "' when leacpipro.old_cost_month is not null then '" + cJTApplicationText.GetUserMessage("MONTHLY") + "' end old_costunit, " +
            "case when leacpipro.new_cost_sq is not null then leacpipro.new_cost_sq when leacpipro.new_cost_year is not null then leacpipro.new_cost_year when leacpipro.new_cost_month is not null then leacpipro.new_cost_month end new_costsforunit, " +
            "case when leacpipro.new_cost_sq is not null then '" + cJTApplicationText.GetUserMessage("M2")  + "' when leacpipro.new_cost_year is not null then '" + cJTApplicationText.GetUserMessage("YEARLY") + "' when leacpipro.new_cost_month is not null then '" + cJTApplicationText.GetUserMessage("MONTHLY") + "' end new_costunit, " +
            "case when leasepro.probldrom_code is not null then 'PROBLDROM->' || leasepro.probld_code || '->' || leasepro.probldrom_code when leasepro.probldfloor_code is not null then 'PROBLDFLOOR->' || leasepro.probld_code || '->' || leasepro.probldfloor_code " +
            "when leasepro.probldflat_code is not null then 'PROBLDFLAT->' || leasepro.probld_code || '->' || leasepro.probldflat_code when leasepro.proland_code is not null then 'PROLAND->' || leasepro.proland_code " +
            "when leasepro.probld_code is not null then 'PROBLD->' || leasepro.probld_code when leasepro.proground_code is not null then 'PROGROUND->' || leasepro.proground_code when leasepro.pro_code is not null then 'PRO->' || leasepro.pro_code end rent_object, " +
            "case " +
            " when leasepro.probldrom_code is not null then probld.name||' - '||leasepro.probldrom_code||' '||(select description || ' ' || astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code) " +
            "when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||' - '||probldfloor.description " +
            "when leasepro.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) when leasepro.proland_code is not null then " + isyDBC.isyNvl("proland.description", "proland.proland_code") + " " +
            "when leasepro.probld_code is not null then " + isyDBC.isyNvl("probld.name", "probld.probld_code") + " when leasepro.proground_code is not null then " + isyDBC.isyNvl("proground.name", "proground.proground_code") + " " +
            "when leasepro.pro_code is not null then " + isyDBC.isyNvl("pro.name", "pro.pro_code") + " end rent_object_name, " +
            "case " +
            " when leasepro.probldflat_code is not null then (select address_1 from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) when leasepro.proland_code is not null then proland.address_1 " +
            "when leasepro.probld_code is not null then probld.address_1 when leasepro.pro_code is not null then pro.address_1 end rent_address_1, " +
            "case " +
            " when leasepro.proland_code is not null then proland.address_2 when leasepro.probld_code is not null then probld.address_2 when leasepro.pro_code is not null then pro.address_2 end rent_address_2, " +
            "" + isyDBC.isyNvl(isyDBC.isyNvl("probld.prozip_code", "proland.prozip_code"), "pro.prozip_code") + " prozip_code, " +
            "case " +
            " when probld.prozip_code is not null then (select zip_township from prozip where prozip_code=probld.prozip_code) when proland.prozip_code is not null then (select zip_township from prozip where prozip_code=proland.prozip_code) when pro.prozip_code is not null then (select zip_township from prozip where prozip_code=pro.prozip_code) end zip_township, " +
            "leacpipro.date_run, leacpipro.user_run, leacpipro.old_cost_sq, leacpipro.old_cost_month, leacpipro.old_cost_year, leacpipro.new_cost_sq, leacpipro.new_cost_month, leacpipro.new_cost_year, leacpipro.cpi_year_from, leacpipro.cpi_month_from, " +
            "leacpipro.cpi_year_to, leacpipro.cpi_month_to, leacpipro.cpi_pct_used, leacpipro.old_from_year, leacpipro.old_from_month, leacpipro.old_from_date, leacpipro.old_to_year, leacpipro.old_to_month, leacpipro.old_to_date, leasepro.* " +
            "from leacpipro inner join leasepro on leacpipro.lealease_id = 0 - leasepro.lealease_id and leacpipro.leasepro_id = 0 - leasepro.leasepro_id left outer join pro on leacpipro.pro_code = pro.pro_code left outer join proground on leacpipro.proground_code = proground.proground_code " +
            "left outer join probld on leacpipro.probld_code = probld.probld_code left outer join proland on leacpipro.proland_code = proland.proland_code left outer join probldfloor on leacpipro.probld_code = probldfloor.probld_code and leacpipro.probldfloor_code = probldfloor.probldfloor_code " +
            "left outer join prozip on pro.prozip_code = prozip.prozip_code where leacpipro.lealease_id = 0 - {lealease_id} order by leacpipro.date_run desc";
        /// <summary>
        /// Property regulation history for one lease, newest run first. rent_object names the most
        /// specific object set on the line, trying room, floor, flat, land, building, ground and
        /// property in that order. For example, a line with building B1 and room 101 gives
        /// 'PROBLDROM-&gt;B1-&gt;101'. The cadastral numbers come from the line's ground, or from
        /// the ground of its building. For a ground, gateadresse is the lowest non-empty building
        /// address_1 on that ground, or else the ground's name. The zip code falls back from
        /// building to land to property.
        /// </summary>
        private static string s_leacpiprosql = "select case when leasepro.proground_code is not null then proground.komm when leasepro.probld_code is not null then (select komm from proground where proground_code = probld.proground_code) end komm, " +
            "case when leasepro.proground_code is not null then proground.gnr when leasepro.probld_code is not null then (select gnr from proground where proground_code = probld.proground_code) end gnr, " +
            "case when leasepro.proground_code is not null then proground.bnr when leasepro.probld_code is not null then (select bnr from proground where proground_code = probld.proground_code) end bnr, " +
            "case when leasepro.proground_code is not null then proground.fnr when leasepro.probld_code is not null then (select fnr from proground where proground_code = probld.proground_code) end fnr, " +
            "case when leasepro.proground_code is not null then proground.snr when leasepro.probld_code is not null then (select snr from proground where proground_code = probld.proground_code) end snr, " +
            "case when leacpipro.old_cost_sq is not null then leacpipro.old_cost_sq when leacpipro.old_cost_year is not null then leacpipro.old_cost_year when leacpipro.old_cost_month is not null then leacpipro.old_cost_month end old_costsforunit, " +
            "case when leacpipro.old_cost_sq is not null then '" + cJTApplicationText.GetUserMessage("M2") + "' when leacpipro.old_cost_year is not null then '" + cJTApplicationText.GetUserMessage("YEARLY") + "' when leacpipro.old_cost_month is not null then '" + cJTApplicationText.GetUserMessage("MONTHLY") + "' end old_costunit, " +
            "case when leacpipro.new_cost_sq is not null then leacpipro.new_cost_sq when leacpipro.new_cost_year is not null then leacpipro.new_cost_year when leacpipro.new_cost_month is not null then leacpipro.new_cost_month end new_costsforunit, " +
            "case when leacpipro.new_cost_sq is not null then '" + cJTApplicationText.GetUserMessage("M2") + "' when leacpipro.new_cost_year is not null then '" + cJTApplicationText.GetUserMessage("YEARLY") + "' when leacpipro.new_cost_month is not null then '" + cJTApplicationText.GetUserMessage("MONTHLY") + "' end new_costunit, " +
            "case when leasepro.probldrom_code is not null then 'PROBLDROM->' || leasepro.probld_code || '->' || leasepro.probldrom_code when leasepro.probldfloor_code is not null then 'PROBLDFLOOR->' || leasepro.probld_code || '->' || leasepro.probldfloor_code " +
            "when leasepro.probldflat_code is not null then 'PROBLDFLAT->' || leasepro.probld_code || '->' || leasepro.probldflat_code when leasepro.proland_code is not null then 'PROLAND->' || leasepro.proland_code " +
            "when leasepro.probld_code is not null then 'PROBLD->' || leasepro.probld_code when leasepro.proground_code is not null then 'PROGROUND->' || leasepro.proground_code when leasepro.pro_code is not null then 'PRO->' || leasepro.pro_code end rent_object, " +
            "case " +
            " when leasepro.probldrom_code is not null then probld.name||' - '||leasepro.probldrom_code||' '||(select description || ' ' || astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code) " +
            "when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||' - '||probldfloor.description " +
            "when leasepro.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) when leasepro.proland_code is not null then " + isyDBC.isyNvl("proland.description", "proland.proland_code") + " " +
            "when leasepro.probld_code is not null then " + isyDBC.isyNvl("probld.name", "probld.probld_code") + " when leasepro.proground_code is not null then " + isyDBC.isyNvl("proground.name", "proground.proground_code") + " " +
            "when leasepro.pro_code is not null then " + isyDBC.isyNvl("pro.name", "pro.pro_code") + " end rent_object_name, " +
            "case when leasepro.proground_code is not null and exists (select 1 from probld where probld.proground_code = leasepro.proground_code and length(nvl(address_1,'')) > 0) then (select min(address_1) from probld where probld.proground_code = leasepro.proground_code) when leasepro.proground_code is not null then (select name from proground where proground.proground_code = leasepro.proground_code) else null end gateadresse, " +
            "case " +
            " when leasepro.probldflat_code is not null then (select address_1 from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) when leasepro.proland_code is not null then proland.address_1 " +
            "when leasepro.probld_code is not null then probld.address_1 when leasepro.pro_code is not null then pro.address_1 end rent_address_1, " +
            "case " +
            " when leasepro.proland_code is not null then proland.address_2 when leasepro.probld_code is not null then probld.address_2 when leasepro.pro_code is not null then pro.address_2 end rent_address_2, " +
            "" + isyDBC.isyNvl(isyDBC.isyNvl("probld.prozip_code", "proland.prozip_code"), "pro.prozip_code") + " prozip_code, " +
            "case " +
            " when probld.prozip_code is not null then (select zip_township from prozip where prozip_code=probld.prozip_code) when proland.prozip_code is not null then (select zip_township from prozip where prozip_code=proland.prozip_code) when pro.prozip_code is not null then (select zip_township from prozip where prozip_code=pro.prozip_code) end zip_township, " +
            "leacpipro.date_run, leacpipro.user_run, leacpipro.old_cost_sq, leacpipro.old_cost_month, leacpipro.old_cost_year, leacpipro.new_cost_sq, leacpipro.new_cost_month, leacpipro.new_cost_year, leacpipro.cpi_year_from, leacpipro.cpi_month_from, " +
            "leacpipro.cpi_year_to, leacpipro.cpi_month_to, leacpipro.cpi_pct_used, leacpipro.old_from_year, leacpipro.old_from_month, leacpipro.old_from_date, leacpipro.old_to_year, leacpipro.old_to_month, leacpipro.old_to_date, leasepro.* " +
            "from leacpipro inner join leasepro on leacpipro.lealease_id = leasepro.lealease_id and leacpipro.leasepro_id = leasepro.leasepro_id left outer join pro on leacpipro.pro_code = pro.pro_code left outer join proground on leacpipro.proground_code = proground.proground_code " +
            "left outer join probld on leacpipro.probld_code = probld.probld_code left outer join proland on leacpipro.proland_code = proland.proland_code left outer join probldfloor on leacpipro.probld_code = probldfloor.probld_code and leacpipro.probldfloor_code = probldfloor.probldfloor_code " +
            "left outer join prozip on pro.prozip_code = prozip.prozip_code where leacpipro.lealease_id = {lealease_id} order by leacpipro.date_run desc";
        /// <summary>
        /// Every alias the property query computes rather than reads from a table, which sets them
        /// apart from the stored leacpipro and leasepro columns.
        /// </summary>
        private static List<string> leacpipro_nodbfields = new List<string> { "komm", "gnr", "bnr", "fnr", "snr", "old_costsforunit", "old_costunit", "new_costsforunit", "new_costunit", "rent_object", "rent_object_name", "gateadresse", "rent_address_1", "rent_address_2", "prozip_code", "zip_township" };
    }
}
