/*
 * Loads the t45reserve_del_pa_lager rows whose resdel_k equals the node's code into a one-table
 * DataSet and docks an empty panel on the form. Its save handler follows the same steps as
 * LagerTelling: modified rows become t135ressurser adjustment rows built from the difference
 * between nuant and nyttantall, those rows are written with one insert, and the table is then
 * cleared and reloaded with s_sql.
 */
using System;
using System.Linq;
using System.Data;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking.Helpers;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using WELDEBEX;
using JTLib;
using JTUserMessage;
using DevExpress.XtraEditors.Controls;
using JTDBConn;
using QuadaNix;

namespace SeldaNex.Dialogbilder
{
    public class LagerTellingTouch : XtraForm
    {
        #region local variable
        private DataTable dttelling;
        private cJTDetailGridControl gridtelling;
        private DataSet _DataModel;
        private string s_sql;
        #endregion

        #region procedures
        public LagerTellingTouch()
        {
        }
        public LagerTellingTouch(cNodeType jtnode) : this()
        {
            _DataModel = new DataSet();
            dttelling = HelpClasses.CreateDataTable("t45reserve_del_pa_lager");
            dttelling.Columns.Add("dsp_art", typeof(string));
            dttelling.Columns.Add("nyttantall", typeof(double));
            // enhet takes the last subselect's alias, and dsp_art takes the first; nyttantall has
            // no alias and starts empty.
            dttelling.Columns.Add("enhet", typeof(string));
            _DataModel.Tables.Add(dttelling);
            // The filter is on r.resdel_k, so every reslager_k row for that code is loaded; quotes
            // are doubled and a null code is sent as ''.
            s_sql = "select r.*, "
                    + "(select resdel_k || ' - ' || navn from t45reserve_del where resdel_k = r.resdel_k) dsp_art, "
                    + "(select enhet from t45reserve_del where resdel_k = r.resdel_k) enhet "
                    + "from t45reserve_del_pa_lager r "
                    + "where r.resdel_k = '" + (jtnode.NodeCode ?? "").Replace("'", "''") + "'";

            // A load error is shown and construction continues.
            string ss = HelpClasses.GetDataForTable(cActiveConn.ActiveConn, ref dttelling, s_sql);
            if (ss != "OK")
            {
                cUserMessage.ShowMessage(ss);
            }

            DevExpress.XtraEditors.PanelControl jtpanel = new DevExpress.XtraEditors.PanelControl();
            jtpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(jtpanel);
        }
        private void gridtelling_DoubleClick(object sender, EventArgs e)
        {
        }
        private void gridtelling_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs toolbarclickedargs = (cJTEventArgs)e;

            if (toolbarclickedargs.EventType == "Save")
            {
                if (_DataModel.HasChanges())
                {
                    DataTable ressdt = HelpClasses.CreateDataTable("t135ressurser");
                    DataSet ressds = new DataSet();
                    ressds.Tables.Add(ressdt);

                    // Only Modified rows are copied, so each adjustment comes from an edited row
                    // that was loaded.
                    DataSet tempds = _DataModel.GetChanges(DataRowState.Modified);
                    foreach (DataRow rr in tempds.Tables[0].Rows)
                    {
                        if (rr.RowState == DataRowState.Modified)
                        {
                            // Example: nuant 12 and nyttantall 15 give -3; nuant with nyttantall
                            // empty gives the full nuant; nyttantall alone gives its negative;
                            // both empty leave 0.
                            double antall = 0;
                            if (rr["nuant"].ToString().Length > 0 && rr["nyttantall"].ToString().Length > 0)
                            {
                                antall = Convert.ToDouble(rr["nuant"]) - Convert.ToDouble(rr["nyttantall"]);
                            }
                            else if (rr["nuant"].ToString().Length > 0)
                            {
                                antall = Convert.ToDouble(rr["nuant"]);
                            }
                            else if (rr["nyttantall"].ToString().Length > 0)
                            {
                                antall = 0 - Convert.ToDouble(rr["nyttantall"]);
                            }

                            // A difference of 0, such as both columns equal, writes nothing.
                            if (antall != 0)
                            {
                                DataRow rownew = ressdt.NewRow();
                                rownew["objectid"] = "0";
                                rownew["restype"] = "R";
                                rownew["kode"] = rr["resdel_k"];
                                // lager comes from each row's reslager_k, so one save can post
                                // adjustments to several reslager_k values.
                                rownew["lager"] = rr["reslager_k"];
                                rownew["antall"] = antall;
                                rownew["dato"] = DateTime.Now;
                                rownew["rekvisisjon"] = cJTApplicationText.GetUserMessage("Lagertelling");
                                ressdt.Rows.Add(rownew);
                            }
                        }
                    }
                    cRelTables jttab = new cRelTables(cActiveConn.ActiveConn);
                    // The reload below runs only when the insert
                    // succeeded.
                    string ss = jttab.Save_t135ressurser_insert(ref ressds, "TELLING", "U", "0", DateTime.Now, DateTime.Now);
                    if (ss != "OK")
                    {
                        cUserMessage.ShowMessage(ss);
                        return;
                    }
                }
                // This also runs when nothing changed; clearing first keeps the refill from
                // appending to the old rows.
                _DataModel.Clear();
                string s = HelpClasses.GetDataForTable(cActiveConn.ActiveConn, ref dttelling, s_sql);
                if (s != "OK")
                {
                    cUserMessage.ShowMessage(s);
                    return;
                }
            }
        }
        #endregion
    }
}
