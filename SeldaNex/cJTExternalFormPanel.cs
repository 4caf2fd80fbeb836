/*
 * Builds a home panel for an external form, with the same bold header and tagged panel as the
 * other home items. The form name comes from the query's validatesql and the form kind from
 * validatetype. Only the header and panel are created here; the form class and option are split
 * out, and the branches on validatetype and validatesql add no controls.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;


using WELDEBEX;
using JTLib;
using JTDBConn;
using JTWin32;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    /// <summary>
    /// External form in home item
    /// </summary>
    public class cJTExternalFormPanel : cJTHomeItem
    {
        /// <summary>
        /// Event on navigator items
        /// </summary>
        public event EventHandler homeitemclick;

        #region private methods

        private void CreateExternalFormPanel(cObject.PanQuery qry_loc)
        {
            this.homeitemheader = new cJTLabel();
            this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.homeitemheader.Height = 40;
            this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            this.homeitemheader.Text = " " + usr_qry.QueryName;

            this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = usr_qry.ObjectID;

            // validatesql is split at its first underscore into class and option, e.g. "Form_2"
            // gives class "Form" and option "2".
            string s_formclass = qry_loc.validatesql;
            string s_formoption = "0";
            int pos = qry_loc.validatesql.IndexOf("_");
            // pos > 0 excludes a leading underscore: "_x" keeps the whole string as the class, and
            // a name with no underscore keeps option "0".
            if (pos > 0)
            {
                s_formclass = qry_loc.validatesql.Substring(0, pos);
                s_formoption = qry_loc.validatesql.Substring(pos + 1);
            }
            if (qry_loc.validatetype.StartsWith("MELNOTIX"))
            {
            }
            else if (qry_loc.validatetype == "ExternalForm")
            {

                if (qry_loc.validatesql == "cExternalForm1")
                {
                }

                else if (qry_loc.validatesql == "cExternalForm2")
                {
                }

             }
        }
 
 
        #endregion

        /// <summary>
        /// Event to force rebuild of panel
        /// </summary>
        /// <param name="s_event">Event that will trigger an update</param>
        /// <param name="s_param">Parameter defining event type</param>
        /// <param name="conn">cDBConn to database</param>
        public override void UpdatePanel(string s_event, string s_param, cDBConn conn)
        {

        }

 
        #region public constructors

        /// <summary>
        /// Constructor for cJTExternalFormPanel
        /// </summary>
        public cJTExternalFormPanel(cDBConn conn, cUserQuery qry, string s_type, cObject.PanQuery qry_loc)
        {
            // Connection and query are set before the panel is built, because the header text and
            // panel tag read usr_qry.
            activeconn = conn;
            this.s_paneltype = s_type;
            this.usr_qry = qry;
            this.CreateExternalFormPanel(qry_loc);
        }
 
        #endregion
 
    }
}
