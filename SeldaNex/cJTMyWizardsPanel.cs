/*
 * Lists the wizards in usr_qry.QryList as clickable labels in a home panel. Entries tied to a
 * module that CheckModule rejects are left out. Each label's text is looked up in arbeidsprosesser
 * in the user's language, falling back to the entry's own fieldvalue. A click raises homeitemclick
 * with a cJTEventArgs that names the wizard's start function and carries a node built from the
 * entry.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using WELDEBEX;
using JTLib;
using JTDBConn;
using JTWin32;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    /// <summary>
    /// Wizard list in home item
    /// </summary>
    public class cJTMyWizardsPanel : cJTHomeItem
    {
        /// <summary>
        /// Event on navigator items
        /// </summary>
        public event EventHandler homeitemclick;
        
        #region private methods

        // Create navigator list
        private void AddOneTask(int i_ypos, string s_tasktext, cObject.PanQuery btn_def)
        {
            // Builds one wizard label at height i_ypos and adds it to homeitempanel.
            cJTLabel lla_lab = new cJTLabel();
            lla_lab.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            lla_lab.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            cJTImageList imgico = new cJTImageList();
            lla_lab.Appearance.ImageList = imgico.JTImageList;
            lla_lab.Appearance.ImageIndex = imgico.AddImage("WizardSmall");
            lla_lab.AutoSize = true;
            lla_lab.Top = i_ypos;
            lla_lab.Left = 20;
            string s_text = s_tasktext;
            string sReturn = "OK";
            try
            {
                // Single quotes are doubled so the value stays inside the SQL string literal, e.g.
                // a'b becomes a''b.
                string s_code = btn_def.fieldname == null ? null : btn_def.fieldname.Replace("'", "''");
                string s_category = btn_def.tablename == null ? null : btn_def.tablename.Replace("'", "''");
                // The description column is picked by the language suffix, e.g. beskrivelse_
                // followed by LangSuffix.
                sReturn = activeconn.GetText("select beskrivelse_" + JTLib.cStartData.LangSuffix + " from arbeidsprosesser where kode = '" + s_code + "' and kategori = '" + s_category + "'", ref s_text);
                // Any failure, including a non-OK status, falls back to the passed text in the
                // catch.
                if (sReturn != "OK")
                {
                    throw new JTDBConn.cDBException(sReturn);
                }
            }
            catch
            {
                s_text = s_tasktext;
            }
            // A returned text of "NOTVALID" is also replaced by the passed text.
            if (s_text == "NOTVALID")
            {
                s_text = s_tasktext;
            }
            lla_lab.Text = s_text;

            // The PanQuery in Tag is read back by lla_lab_Click to build the event.
            lla_lab.Tag = btn_def;

            lla_lab.MouseEnter += new EventHandler(lla_lab_MouseEnter);
            lla_lab.MouseLeave += new EventHandler(lla_lab_MouseLeave);
            lla_lab.Click += new EventHandler(lla_lab_Click);

            homeitempanel.Controls.Add(lla_lab);
        }

        // Get all Wizards
        private void GetWizardStart()
        {
            // Builds the header and panel, then adds one label per allowed entry; a null or empty
            // QryList gives an empty panel.
            try
            {
                int i_ypos = 10;

                this.homeitemheader = new cJTLabel();
                this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
                this.homeitemheader.Height = 40;
                this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
                this.homeitemheader.Text = " " + usr_qry.QueryName;

                this.homeitempanel = new cJTPanelControl();

                if (usr_qry.QryList != null && usr_qry.QryList.Count > 0)
                {
                    for (int i = 0; i < usr_qry.QryList.Count; i++)
                    {
                        cObject.PanQuery btn_def = (cObject.PanQuery)usr_qry.QryList[i];
                        bool b_isFixed = false;
                        // Entries with no module name are always shown; a named module must pass
                        // CheckModule.
                        if (btn_def.smodule != null && btn_def.smodule.Length > 0)
                        {
                            if (!JTLib.cStartData.CheckModule(btn_def.smodule))
                            {
                                b_isFixed = true;
                            }
                        }
                        if (!b_isFixed)
                        {
                            this.AddOneTask(i_ypos, btn_def.fieldvalue, btn_def);
                            // Only shown entries advance the position, so labels sit at 10, 35, 60
                            // and so on without gaps.
                            i_ypos = i_ypos + 25;
                        }
                    } // end for each query definition
                }
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        #endregion

        #region private events

        private void lla_lab_MouseLeave(object sender, EventArgs e)
        {
            ((cJTLabel)sender).Font = cJTFonts.JTFont;
        }

        private void lla_lab_MouseEnter(object sender, EventArgs e)
        {
            ((cJTLabel)sender).Font = cJTFonts.JTUnderlineFont();
        }

        private void lla_lab_Click(object sender, EventArgs e)
        {
            // Nothing happens when no handler is subscribed.
            if (this.homeitemclick != null)
            {
                cObject.PanQuery btn_def = (cObject.PanQuery)((cJTLabel)sender).Tag;
                // fieldname is both the start function and the node code; tablename becomes the
                // node type.
                string s_startfunction = btn_def.fieldname;
                cNodeType nt = new cNodeType();
                nt.NodeType = btn_def.tablename;
                nt.NodeCode = btn_def.fieldname;

                cJTEventArgs cEventArgs = new cJTEventArgs(s_startfunction, nt);
                // SenderName lets handlers tell that this event came from the wizard panel.
                cEventArgs.SenderName = "WizardPanel";
                this.homeitemclick(sender, cEventArgs);
            }
        }

        #endregion
 
        /// <summary>
        /// Name of cJTMyWizardsPanel
        /// </summary>
        public override string Name
        {
            get
            {
                return "Wizards";
            }
        }

        #region public constructors

        /// <summary>
        /// Constructor for cJTMyWizardsPanel
        /// </summary>
        public cJTMyWizardsPanel(cDBConn conn, cUserQuery qry, string s_type)
        {
            // Fields are set before GetWizardStart, which reads usr_qry and activeconn.
            activeconn = conn;
            this.s_paneltype = s_type;
            this.usr_qry = qry;
            GetWizardStart();
        }
 
        #endregion
    }
}
