/*
 * Builds a home panel of key figure labels. The constructor stores the connection, panel type and
 * user query, then CreateMyKPIPanel makes the header and a panel whose Tag holds the query list.
 * GetMyKPI then fills that panel from the list, and UpdatePanel reruns GetMyKPI to clear and
 * rebuild the labels. Clicking a label that carries a query index looks that query up again and
 * hands it to the owner through homeitemclick as a ShowUserQuery event.
 */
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

        /// <summary>
        /// One label per key figure of the panel's query list (entries of field type KPI): every
        /// user query of category KPI with that index which the user may see, as "name: value".
        /// The value comes from the query's SQL (an integer), or from a "Function" or "DBFunction"
        /// key figure. A label whose query has a parent index opens that query when clicked.
        /// </summary>
        private void GetMyKPI()
        {
            // Holds the "OK" or error text returned by each database call; it is checked right
            // after every call.
            string s_temp = "OK";
            System.Collections.ArrayList al_ind;
            int i, i_top = 10;
            cJTLabel cjtla;
            DataSet ds_indik;

            try
            {
                // The panel Tag is the query list stored by CreateMyKPIPanel, so GetMyKPI must
                // only run after that assignment.
                al_ind = ((System.Collections.ArrayList)this.homeitempanel.Tag);
                if (this.homeitempanel.Controls.Count > 0)
                {
                    // Each rebuild starts from an empty panel, so old labels do not pile up on
                    // reload.
                    this.homeitempanel.Controls.Clear();
                }

                for (i = 0; i < al_ind.Count; i++)
                {
                    // Entries of any other field type in the list are skipped and add no label.
                    if (((cObject.PanQuery)al_ind[i]).fieldtype.ToUpper() == "KPI")
                    {
                        ds_indik = new DataSet();
                        // The user name is upper-cased and any apostrophe is doubled before it
                        // goes into the quoted literals; the index is taken from the entry's
                        // fieldvalue as it stands.
                        string s_select = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, objvariant,  sql_tekst, objtabell, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr " +
                                        "from brukersporringer where ((upper(brukerid) = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "' or brukerid = '%') or (avdeling is not null and(avdeling in (select a1.jobbkat_k from t122bruk_a a1 where a1.brukerid = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "') or exists (select a2.jobbkat_k from t122bruk_a a2 where a2.brukerid = '" + cStartData.JTUser.ToUpper().Replace("'", "''") + "' and a2.jobbkat_k = '%'))) or avdeling = '%') and kategori = 'KPI' " +
                                        "and indeks = " + ((cObject.PanQuery)al_ind[i]).fieldvalue + " order by navn";
                        // A failing query throws here, and the outer catch ends the rebuild,
                        // leaving the labels already added for earlier entries.
                        s_temp = this.activeconn.GetDataSet(ds_indik, "brukersporringer", s_select);
                        if (s_temp != "OK")
                        {
                            throw new CommonLibraries.DatabaseManager.DatabaseException(s_temp);
                        }

                        if (ds_indik.Tables.Count > 0 && ds_indik.Tables["brukersporringer"] != null)
                        {
                            foreach (DataRow row in ds_indik.Tables[0].Rows)
                            {
                                cNodeType cjtsp_kpi = new cNodeType(this.activeconn, row, "brukersporringer");
                                // Queries the user may not see take no vertical slot, so the next
                                // label moves up.
                                if (cjtsp_kpi.AllowShow)
                                {
                                    int temp = 0;
                                    string kpitext = "";
                                    // The prefix checks are case-sensitive. A text shorter than
                                    // the prefix being tested makes Substring throw, and the outer
                                    // catch then shows the message and stops the loop.
                                    if (cjtsp_kpi.SQLText.Substring(0, 6) == "select")
                                    {
                                        try
                                        {
                                            // The rewritten SQL is stored back on the node and
                                            // then run for a single integer.
                                            cjtsp_kpi.SQLText = cJTGetDataLists.ReplaceSQLText(this.activeconn, cjtsp_kpi.SQLText, "", "", "", null);
                                            // One failing figure shows its message and reads 0;
                                            // the other labels are still made.
                                            s_temp = this.activeconn.GetInteger(cjtsp_kpi.SQLText, ref temp);
                                            if (s_temp != "OK")
                                            {
                                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_temp);
                                            }
                                        }
                                        catch (CommonLibraries.DatabaseManager.DatabaseException exp)
                                        {
                                            cUserMessage.ShowMessage(exp.DatabaseMessage);
                                        }
                                        kpitext = temp.ToString();
                                    }
                                    else if (cjtsp_kpi.SQLText.Substring(0, 8) == "Function")
                                    {
                                        // Substring(9) skips "Function" plus one separator
                                        // character, so "Function:X" passes "X".
                                        kpitext = cKPI.GetKPI(this.activeconn, cjtsp_kpi.SQLText.Substring(9));
                                    }
                                    else if (cjtsp_kpi.SQLText.Substring(0, 10) == "DBFunction")
                                    {
                                        // Substring(11) skips "DBFunction" plus one separator
                                        // character, so "DBFunction:X" passes "X". When no prefix
                                        // matches, kpitext stays empty and the label reads "name:
                                        // ".
                                        kpitext = cKPI.GetDBKPI(this.activeconn, cjtsp_kpi.SQLText.Substring(11));
                                    }

                                    cjtla = new cJTLabel();
                                    cjtla.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
                                    cjtla.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
                                    cJTImageList cjt_images = new cJTImageList();
                                    cjtla.Appearance.ImageList = cjt_images.JTImageList;
                                    // Each label gets its own image list holding the "chart"
                                    // image.
                                    cjtla.Appearance.ImageIndex = cjt_images.AddImage("chart");
                                    cjtla.AutoSize = true;
                                    // Labels stack from 10 pixels down in steps of 25, so they sit
                                    // at 10, 35, 60 and so on.
                                    cjtla.Top = i_top;
                                    cjtla.Left = 20;
                                    cjtla.Text = cjtsp_kpi.NodeName + ": " + kpitext;
                                    cjtla.ToolTip = cjtsp_kpi.ToolTip;
                                    int i_kpi_ind;
                                    // Only a positive whole parent index makes the label open a query.
                                    if (int.TryParse(cjtsp_kpi.ParentNodeCode, out i_kpi_ind) && i_kpi_ind > 0)
                                    {
                                        // The index is stored as a string because lla_lab_Click
                                        // puts Tag.ToString() straight into its SQL.
                                        cjtla.Tag = i_kpi_ind.ToString();
                                    }
                                    // Every label gets the handler, and the handler does nothing
                                    // for a label without a Tag.
                                    cjtla.Click += new EventHandler(lla_lab_Click);
                                    this.homeitempanel.Controls.Add(cjtla);
                                    i_top += 25;
                                }
                            }
                        }
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException exp)
            {
                // A failure here ends the whole rebuild after showing its message, so later
                // entries get no labels.
                cUserMessage.ShowMessage(exp.DatabaseMessage);
            }
            catch (Exception exp)
            {
                cUserMessage.ShowMessage(exp.Message);
            }
        }

        private void lla_lab_Click(object sender, EventArgs e)
        {
            // Labels without a positive parent index have no Tag and do nothing when clicked.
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
                        // Rows come ordered by navn, so when several queries share the index, the
                        // one with the first name is opened.
                        DataRow dr_searhquery = ds_tmp.Tables[0].Rows[0];

                        cNodeType searchquery = new cNodeType(this.activeconn, dr_searhquery, "brukersporringer");

                        if (homeitemclick != null)
                        {
                            // The owner receives the clicked label as sender and the query node
                            // inside the event arguments.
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
			// The leading space offsets the query name from the header's left edge.
			this.homeitemheader.Text = " " + this.usr_qry.QueryName;

			this.homeitempanel = new cJTPanelControl();
            // Unlike the other panels, Tag holds the query list rather than the object id.
            this.homeitempanel.Tag = usr_qry.QryList; 

			// The labels are built right away, so the panel is filled as soon as the constructor
			// finishes.
			GetMyKPI();
		}

		public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn)
		{
			// The event, parameter and connection are ignored; the rebuild reads the stored query
			// list and uses activeconn.
			GetMyKPI();
		}

        public override string Name
        {
            // Every instance reports the fixed name "Kpi" whatever query it shows.
            get { return "Kpi"; }
        }

		public cJTMyKPIsPanel(DatabaseHandler conn, cUserQuery qry, string s_type)
		{
            // These fields are set before CreateMyKPIPanel because it reads usr_qry and activeconn
            // when it builds the labels.
            activeconn = conn;
			s_paneltype = s_type;
			usr_qry = qry;
			CreateMyKPIPanel();
		}
	}
}
