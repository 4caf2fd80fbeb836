/*
 * Copies configuration rows in the database under new keys. Each button handler does the same
 * steps: it reads the form's text boxes, checks them, selects the source rows with a SQL string,
 * clones those rows into a separate DataTable held in a DataSet with the key columns overwritten,
 * and passes the DataSet to an insert or update helper. The first handler copies list label rows,
 * the second copies object label rows, and the third builds a SEARCH variant for a category from
 * its STD rows. User text reaches the SQL only through EscapeSql, and the handlers share no state
 * beyond the form's controls.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace QuadaNix.TestOgDebug
{
    public partial class KopierListe : DevExpress.XtraEditors.XtraForm
    {
        public KopierListe()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal; for example O'Neil
        /// becomes O''Neil.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Copies every listledetekster row that has the old list type and name, giving the copies
        /// the new type and name.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Convert.ToString turns a null EditValue into an empty string, so an empty or null
            // box fails this check.
            if (Convert.ToString(listnavn_gml.EditValue).Length > 0 && Convert.ToString(listnavn_ny.EditValue).Length > 0
                && Convert.ToString(listtype_gml.EditValue).Length > 0 && Convert.ToString(listtype_ny.EditValue).Length > 0)
            {
                // EditValue cannot be null at this point, because the check above rejects null; if
                // both pairs are unchanged, the copies would repeat the source key, so that case
                // is refused.
                if (listnavn_gml.EditValue.ToString() != listnavn_ny.EditValue.ToString() || listtype_gml.EditValue.ToString() != listtype_ny.EditValue.ToString())
                {
                    DataSet dataSet = new DataSet();

                    // dtM receives the source rows, while dtU is the only table in dataSet and
                    // collects the copies, so only the copies reach the insert.
                    DataTable dtM = FDVLib.HelpClasses.CreateDataTable("listledetekster");
                    DataTable dtU = FDVLib.HelpClasses.CreateDataTable("listledetekster");
                    dataSet.Tables.Add(dtU);

                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(dtM, "select * from listledetekster where listtype = '" + EscapeSql(listtype_gml.EditValue.ToString()) + "' and listnavn = '" + EscapeSql(listnavn_gml.EditValue.ToString()) + "'");

                    foreach (DataRow dr in dtM.Rows)
                    {
                        System.Data.DataRow newRow = dtU.NewRow();
                        // The column list comes from dtU's schema, so each of its columns must
                        // also exist in the selected rows.
                        foreach (DataColumn dtC in dtU.Columns)
                        {
                            newRow[dtC.ColumnName] = dr[dtC.ColumnName];
                        }
                        // Overwriting the key columns after the copy is what turns the copies into
                        // a new definition.
                        newRow["listtype"] = listtype_ny.EditValue.ToString();
                        newRow["listnavn"] = listnavn_ny.EditValue.ToString();
                        dtU.Rows.Add(newRow);
                    }
                    FDVLib.HelpClasses.InsertIntoTable(dataSet, "listledetekster");
                }
                else
                {
                    FDVUserMessage.cUserMessage.ShowMessage("Du må endre noen av verdiene for å opprette en ny definisjon");
                }
            }
            else
            {
                FDVUserMessage.cUserMessage.ShowMessage("Alle felter må være utfylt");
            }

        }

        /// <summary>
        /// Same procedure as the list copy, but on objektledetekster, keyed by kategori and
        /// variant.
        /// </summary>
        private void simpleButton3_Click(object sender, EventArgs e)
        {
            if (Convert.ToString(kategori_gml.EditValue).Length > 0 && Convert.ToString(kategori_ny.EditValue).Length > 0
                && Convert.ToString(variant_gml.EditValue).Length > 0 && Convert.ToString(variant_ny.EditValue).Length > 0)
            {
                if (kategori_gml.EditValue.ToString() != kategori_ny.EditValue.ToString() || variant_gml.EditValue.ToString() != variant_ny.EditValue.ToString())
                {
                    DataSet dataSet = new DataSet();

                    DataTable dtM = FDVLib.HelpClasses.CreateDataTable("objektledetekster");
                    DataTable dtU = FDVLib.HelpClasses.CreateDataTable("objektledetekster");
                    dataSet.Tables.Add(dtU);

                    // The select appends KonfTableSuffix to the table name, while the insert
                    // targets plain objektledetekster, so rows can be read from a suffixed table
                    // and written to the base one.
                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(dtM, "select * from objektledetekster" + FDVLib.cStartData.KonfTableSuffix + " where kategori = '" + EscapeSql(kategori_gml.EditValue.ToString()) + "' and variant = '" + EscapeSql(variant_gml.EditValue.ToString()) + "'");

                    foreach (DataRow dr in dtM.Rows)
                    {
                        System.Data.DataRow newRow = dtU.NewRow();
                        foreach (DataColumn dtC in dtU.Columns)
                        {
                            newRow[dtC.ColumnName] = dr[dtC.ColumnName];
                        }
                        newRow["kategori"] = kategori_ny.EditValue.ToString();
                        newRow["variant"] = variant_ny.EditValue.ToString();
                        dtU.Rows.Add(newRow);
                    }
                    FDVLib.HelpClasses.InsertIntoTable(dataSet, "objektledetekster");
                }
                else
                {
                    FDVUserMessage.cUserMessage.ShowMessage("Du må endre noen av verdiene for å opprette en ny definisjon");
                }
            }
            else
            {
                FDVUserMessage.cUserMessage.ShowMessage("Alle felter må være utfylt");
            }

        }

        /// <summary>
        /// Builds a SEARCH variant from the category's STD rows; any existing SEARCH rows are first
        /// renamed to the first free SEARCH_n. Only null is rejected, so an empty string passes.
        /// </summary>
        private void simpleButton4_Click(object sender, EventArgs e)
        {
            if (nytt_sokebilde_kategori.EditValue == null)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Du må angi en kategori");
                return;
            }
            DataSet dataSet = new DataSet();

            string kategori = nytt_sokebilde_kategori.EditValue.ToString();


            if (FDVLib.HelpClasses.GetDBInt("select count(*) from objektledetekster where kategori = '"+EscapeSql(kategori)+"' and variant = 'SEARCH'") > 0)
            {
                bool loop = false;
                int count = 0;
                while (!loop)
                {
                    // Probes SEARCH_0, SEARCH_1 and so on until a count is zero; with SEARCH_0 and
                    // SEARCH_1 taken, count ends at 2.
                    if(FDVLib.HelpClasses.GetDBInt("select count(*) from objektledetekster where kategori = '"+EscapeSql(kategori)+"' and variant = 'SEARCH_"+count.ToString()+"'") > 0)
                        count++;
                    else
                    {
                        loop = true;
                        break;
                    }

                }
                
                DataTable tempTable = FDVLib.HelpClasses.GetDataTable("select * from objektledetekster where kategori = '" + EscapeSql(kategori) + "' and variant = 'SEARCH'");
                tempTable.TableName = "objektledetekster";
                dataSet.Tables.Add(tempTable);
                
                // The fetched rows are edited in place and passed to UpdateTable rather than
                // copied, so the old SEARCH rows are renamed, not duplicated.
                foreach(DataRow dr in tempTable.Rows)
                {
                    dr["variant"] = "SEARCH_"+count.ToString();
                    dr.EndEdit();
                }

                FDVLib.HelpClasses.UpdateTable(dataSet, "objektledetekster");
                
                 

            }
            

            // Emptying the DataSet keeps the renamed table out of the insert that follows.
            dataSet.Clear();
            dataSet.Tables.Clear();
        
            // The condition 1 = 2 matches no rows, which yields an empty table with
            // objektledetekster's columns to receive the copies.
            DataTable dt = FDVLib.HelpClasses.GetDataTable("select * from objektledetekster where 1 = 2");
            dt.TableName = "objektledetekster";

            DataTable sok = FDVLib.HelpClasses.GetDataTable("select * from objektledetekster where kategori = '" + EscapeSql(kategori) + "' and variant = 'STD'");

            dataSet.Tables.Add(dt);   

            // If the category has no STD rows, nothing is inserted, though any old SEARCH rows
            // have already been renamed.
            foreach (DataRow dr in sok.Rows)
            {
                DataRow tmpRow = dt.NewRow();
                foreach (DataColumn dtc in dt.Columns)
                {
                    tmpRow[dtc.ColumnName] = dr[dtc.ColumnName];
                }
                tmpRow["variant"] = "SEARCH";
                dt.Rows.Add(tmpRow);
            }
            FDVLib.HelpClasses.InsertIntoTable(dataSet, "objektledetekster");
        }
    }
}
