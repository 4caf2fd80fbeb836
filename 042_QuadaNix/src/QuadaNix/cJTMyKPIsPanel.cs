using System;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.Data;

using System.Data;

using FDVSQL;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
	public partial class cJTMyKPIsPanel : cJTHomeItem
	{
		/// <summary>
		/// Home panel of key figure labels; each label Tag holds the index of a user query.
		/// </summary>
		public event EventHandler homeitemclick;

        private void lla_lab_Click(object sender, EventArgs e)
        {
            if (((cJTLabel)sender).Tag != null)
            {
                string ret = "OK";
                try
                {
                    DataSet ds_tmp = new DataSet();
                    // Finds the query by index if it belongs to the user, to all users ('%'), to
                    // one of the user's departments, or to every department.
                    string s_tmp = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant, sql_tekst, objtabell from brukersporringer where ((upper(brukerid) = '" +
                           cStartData.JTUser.ToUpper().Replace("'", "''") + "' or brukerid = '%') " +
                    "or (avdeling is not null and(avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "') " +
                    "or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "' and a2.jobbkat_k = '%'))) or avdeling = '%') and indeks = " + ((cJTLabel)sender).Tag.ToString() + " order by navn";
                    this.activeconn.GetDataSet(ds_tmp, "brukersporringer", s_tmp);
                    // GetDataSet's result is not assigned, so this check never throws.
                    if (ret != "OK")
                    {
                        throw new CommonLibraries.DatabaseManager.DatabaseException(ret);
                    }

                    // Only the first matching query is opened; nothing happens when there is no
                    // match.
                    if (ds_tmp != null && ds_tmp.Tables.Count > 0 && ds_tmp.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr_searhquery = ds_tmp.Tables[0].Rows[0];

                        cNodeType searchquery = new cNodeType(this.activeconn, dr_searhquery, "brukersporringer");

                        if (homeitemclick != null)
                        {
                            cJTEventArgs clickedargs = new cJTEventArgs("ShowUserQuery", searchquery);
                            homeitemclick(sender, clickedargs);
                        }
                    }
                }
                catch (CommonLibraries.DatabaseManager.DatabaseException er_db)
                {
                    cUserMessage.ShowMessage(er_db.DatabaseMessage);
                }
                catch (Exception er)
                {
                    cUserMessage.ShowMessage(er.Message);
                }
            }
        }

		private void CreateMyKPIPanel()
		{
			this.homeitemheader = new cJTLabel();
			this.homeitemheader.AutoSizeMode = LabelAutoSizeMode.None;
			this.homeitemheader.Height = 40;
			this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
			this.homeitemheader.Text = " " + this.usr_qry.QueryName;

			this.homeitempanel = new cJTPanelControl();
            // Unlike the other panels, Tag holds the query list rather than the object id.
            this.homeitempanel.Tag = usr_qry.QryList; 

			GetMyKPI();
		}

		public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn)
		{
			GetMyKPI();
		}

        public override string Name
        {
            get { return "Kpi"; }
        }

		public cJTMyKPIsPanel(DatabaseHandler conn, cUserQuery qry, string s_type)
		{
            activeconn = conn;
			s_paneltype = s_type;
			usr_qry = qry;
			CreateMyKPIPanel();
		}
	}
}
