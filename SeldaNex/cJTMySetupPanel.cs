/*
 * Builds a home item whose header shows the query's name and whose body holds one setup control
 * filling the panel, then loads the given user's current configuration into it. The constructor
 * stores the connection, indexes and orientation before calling CreateMySetupPanel, which reads
 * them to build the setup control. PerformEvent forwards only "Save" to that control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using SeldaNex;
using JTLib;
using WELDEBEX;
using JTDBConn;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    public class cJTMySetupPanel : cJTHomeItem
    {
        private string s_userid;
        private int panel_indeks;
        private int i_baseindex;

        private cJTMyPageItemSetup setuppanel;
        private bool b_vertical;
        public event EventHandler homeitemclick;

        private void CreateMySetupPanel()
        {
            homeitemheader = new cJTLabel();
            homeitemheader.AutoSizeMode = LabelAutoSizeMode.Horizontal;
            homeitemheader.Height = 40;
            homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            homeitemheader.Text = " " + usr_qry.QueryName;

            homeitempanel = new cJTPanelControl();
            homeitempanel.Tag = usr_qry.ObjectID;

            // Relies on i_baseindex, panel_indeks, b_vertical and activeconn already being set, so
            // this method must run after the constructor assigns them.
            setuppanel = new cJTMyPageItemSetup(activeconn, i_baseindex, panel_indeks, b_vertical);
            setuppanel.Dock = DockStyle.Fill;

            homeitempanel.Controls.Add(setuppanel);
        }
        public override void PerformEvent(string s_event)
        {
            // Any other event string is ignored.
            if (s_event == "Save")
            {
                if (setuppanel != null)
                    setuppanel.Save();
            }
        }

        public cJTMySetupPanel(cDBConn conn, cUserQuery qry, string s_type, string s_user, int i_basind, int i_indeks, bool b_vert)
        {
            Name = "Setup";
            i_baseindex = i_basind;
            activeconn = conn;
            b_vertical = b_vert;
            s_paneltype = s_type;
            panel_indeks = i_indeks;

            s_userid = s_user;
            usr_qry = qry;
            CreateMySetupPanel();
            if (setuppanel != null)
            {
                // With a null user id no configuration is loaded into the setup control.
                if (s_userid != null)
                {
                    setuppanel.ShowCurrentConfig(s_userid);
                }
            }


        }
    }
 
} //end namespace
