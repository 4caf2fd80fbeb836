/*
 * Builds a setup panel for a user's start page. Four dropdowns pick the application type, the
 * module, a user or role profile, and a horizontal or vertical split, and three buttons act on
 * that selection. Changing the application type, module or profile runs UpdateScreen. UpdateScreen
 * works out a base index, reads the stored split from brukersporringer, sets the split dropdown
 * and raises jtmypagesetupevent with a parameter string from GetParams. It also saves the index
 * and user in s_currentindeks and s_currentuser, which the delete button reads, so a delete acts
 * on the last selection UpdateScreen finished.
 */
using System;
using System.Data;
using FDVUserMessage;
using FDVSQL;
using FDVLib;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// panel med metode for å vise startsiden
    /// </summary>
    public class MyPageSetup : cJTPanelControl
    {
        /// <summary>
        /// active connection
        /// </summary>
        private DatabaseHandler activeconn;
        /// <summary>
        /// dropdown for splitting panels
        /// </summary>
        private cJTLookUpEdit com_split;
        /// <summary>
        /// dropdown for selecting user
        /// </summary>
        private cJTLookUpEdit com_profile;
        /// <summary>
        /// dropdown for selecting apptype
        /// </summary>
        private cJTLookUpEdit com_apptype;
        /// <summary>
        /// dropdown for selecting module
        /// </summary>
        private cJTLookUpEdit com_module;

        /// <summary>
        /// Events occurring on MyPageSetup
        /// </summary>
        public event EventHandler jtmypagesetupevent;
        /// <summary>
        /// currently selected indeks
        /// </summary>
        private string s_currentindeks;
        /// <summary>
        /// currently selected user
        /// </summary>
        private string s_currentuser;
        /// <summary>
        /// panelkontroll med metoder for å vise de mest brukte funksjonene
        /// </summary>
        public MyPageSetup(DatabaseHandler conn)
        {
            // Every lookup built below uses this one handler, and so do the delete and split
            // queries run later.
            activeconn = conn;

            cJTLabel lab_somescreens = new cJTLabel();
            lab_somescreens.Location = new Point(10, 30);
            lab_somescreens.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            lab_somescreens.Text = cJTApplicationText.GetUserMessage("JTAPP");
            this.Controls.Add(lab_somescreens);
            // The variable is cleared and reused for the next label; the label itself stays in
            // Controls.
            lab_somescreens = null;
            // The module and profile lookups get SQL written here, but the apptype source comes
            // from the application text store under JTAPPTYPES. UpdateScreen compares the values
            // picked here against fixed names.
            com_apptype = new cJTLookUpEdit(activeconn,
                cJTApplicationText.GetUserMessage("JTAPPTYPES")
                );
            com_apptype.Location = new Point(10, 50);
            com_apptype.Width = 200;
            // All three selector dropdowns share com_profile_EditValueChanged, so a change to any
            // one of them reruns UpdateScreen.
            com_apptype.EditValueChanged += new System.EventHandler(this.com_profile_EditValueChanged);
            this.Controls.Add(com_apptype);
            lab_somescreens = new cJTLabel();
            lab_somescreens.Location = new Point(10, 80);
            lab_somescreens.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            lab_somescreens.Text = cJTApplicationText.GetUserMessage("JTMODUL");
            this.Controls.Add(lab_somescreens);
            lab_somescreens = null;
            // Lists the module entries stored in brukersporringer under kategori MODULEHOME, with
            // the name column picked by the language suffix; the selected objvariant is later
            // passed to cJTHome.FindModuleHome.
            com_module = new cJTLookUpEdit(activeconn,
                "select objvariant, navn_" + cStartData.LangSuffix + " from brukersporringer " + 
                "where kategori = 'MODULEHOME' order by 1"
                );
            com_module.Location = new Point(10, 100);
            com_module.Width = 200;
            com_module.EditValueChanged += new System.EventHandler(this.com_profile_EditValueChanged);
            this.Controls.Add(com_module);
            //
            cJTLabel lab_splitscreens = new cJTLabel();
            lab_splitscreens.Location = new Point(10, 180);
            lab_splitscreens.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            lab_splitscreens.Text = cJTApplicationText.GetUserMessage("LABELUSER_ROLE");
            this.Controls.Add(lab_splitscreens);
            lab_splitscreens = null;
            // Joins three sources into one list sorted by display text: real user ids, one fixed
            // ISYJTSTD entry, and role profiles whose keys get a BP_ prefix. Message texts go
            // through SqlText so an apostrophe in them stays inside the literal. UpdateScreen and
            // GetParams later strip BP_ and map ISYJTSTD to %.
            com_profile = new cJTLookUpEdit(activeconn,
                "select brukerid, brukerid || ' - ' || navn from t11bruker union " +
                "select 'ISYJTSTD', '" + SqlText(cJTApplicationText.GetUserMessage("ISYJTSTD")) + "' from dual union " +
                "select 'BP_' || kode, '" + 
                SqlText(cJTApplicationText.GetUserMessage("LabelUserroleName")) + "' || ' - ' || beskrivelse_" + 
                FDVLib.cStartData.LangSuffix + " from brukerprofiler order by 2"
                );
            com_profile.Location = new Point(10, 200);
            com_profile.Width = 200;
            com_profile.EditValueChanged += new System.EventHandler(this.com_profile_EditValueChanged);
            this.Controls.Add(com_profile);
            // The split dropdown has its own handler, which only raises the event and does not
            // rerun UpdateScreen; UpdateScreen itself writes this dropdown.
            com_split = new cJTLookUpEdit(activeconn,
                cJTApplicationText.GetUserMessage("SetupSplitPanels")
                );
            com_split.Location = new Point(10, 230);
            com_split.Width = 200;
            com_split.EditValueChanged += new System.EventHandler(this.com_split_EditValueChanged);
            this.Controls.Add(com_split);
            cJTButton btnsetup = new cJTButton();
            btnsetup.Location = new Point(10, 260);
            btnsetup.Width = 200;
            // Raises the event with the Setup marker, the same string a split change produces.
            btnsetup.Click += new System.EventHandler(this.btnsetup_Click);
            btnsetup.Text = cJTApplicationText.GetUserMessage("BtnShowSetup");
            this.Controls.Add(btnsetup);
            cJTButton btnfetch = new cJTButton();
            btnfetch.Location = new Point(10, 290);
            btnfetch.Width = 200;
            // Raises the event without the Setup marker.
            btnfetch.Click += new System.EventHandler(this.btnfetch_Click);
            btnfetch.Text = cJTApplicationText.GetUserMessage("BtnShowPageUser");
            this.Controls.Add(btnfetch);
            cJTButton btndelete = new cJTButton();
            btndelete.Location = new Point(10, 320);
            btndelete.Width = 200;
            // Delete acts on the index and user that UpdateScreen last saved, not on the values
            // the dropdowns show now.
            btndelete.Click += new System.EventHandler(this.btndelete_Click);
            btndelete.Text = cJTApplicationText.GetUserMessage("DeleteMyPageSetup"); ;
            this.Controls.Add(btndelete);
        } // End method MyPageSetup
        /// <summary>
        /// escape text for use inside an sql string literal
        /// </summary>
        /// <param name="s_text"></param>
        /// <returns></returns>
        private static string SqlText(string s_text)
        {
            // Doubles each apostrophe, so it's becomes it''s inside a quoted literal; a null input
            // gives an empty string instead of throwing.
            return s_text == null ? "" : s_text.Replace("'", "''");
        }
        /// <summary>
        /// delete the selected myPageSetup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btndelete_Click(object sender, EventArgs e)
        {
            string s_outcome = "OK";
            try
            {
                int rowsaffected = -1;
                // The rows deleted are the nine indexes just above the saved base: a base of 110
                // gives indeks 111 through 119. With nothing saved, Convert.ToInt32 of null yields
                // 0, so the range is 1 to 9, and SqlText turns the null user into an empty string.
                int i_lo = Convert.ToInt32(s_currentindeks)+1;
                int i_hi = Convert.ToInt32(s_currentindeks)+9;
                string s_sql = "delete from brukersporringer where brukerid = '" + SqlText(s_currentuser) + "' " +
                    "and indeks >= " + i_lo.ToString() + " and indeks <= " + i_hi.ToString();
                // The command is prepared first and then run. The handler reports problems as
                // returned text, so anything other than OK becomes a DatabaseException and is
                // shown from the catch below.
                this.activeconn.NewNonQueryCommand(s_sql);
                s_outcome = this.activeconn.ExecuteNonQuerySQL(ref rowsaffected);
                if (s_outcome != "OK")
                {
                    throw new DatabaseException(s_outcome);
                }
                // The refresh rereads the split for the same selection and saves the index and
                // user again.
                UpdateScreen();
            }
            catch (DatabaseException ohno)
            {
                // Database failures show DatabaseMessage; any other exception shows its own
                // Message.
                cUserMessage.ShowMessage(ohno.DatabaseMessage);
            }
            catch (Exception ohno)
            {
                cUserMessage.ShowMessage(ohno.Message);
            }
        }
        /// <summary>
        /// update screen with splitting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_split_EditValueChanged(object sender, EventArgs e)
        {
            if (jtmypagesetupevent != null)
            {
                // Sends the current selections with the Setup marker; nothing is sent when no
                // handler is subscribed.
                string par = "MyPageSetupChanged_Setup" + GetParams();
                jtmypagesetupevent(this, new cJTEventArgs(par));
            }
        }
        /// <summary>
        /// update screen with user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void com_profile_EditValueChanged(object sender, EventArgs e)
        {
            UpdateScreen();
        }
        /// <summary>
        /// find variant for user and update screen
        /// </summary>
        private void UpdateScreen()
        {
            try
            {
                // A null or empty profile stops here: no query runs, no event is raised, and the
                // saved index and user keep their earlier values.
                if (com_profile.EditValue != null && com_profile.EditValue.ToString().Length > 0)
                {
                    string s_user = com_profile.EditValue.ToString();
                    // Role profiles carry a BP_ prefix that is removed, so BP_ADM becomes ADM. A
                    // value of exactly BP_ is kept whole, because the length must be more than 3.
                    if (s_user.Length > 3 && s_user.Substring(0, 3) == "BP_")
                    {
                        s_user = s_user.Substring(3);
                    }
                    // The ISYJTSTD entry becomes the literal text %, which is then compared with =
                    // in the query below and saved as the user.
                    if (s_user == "ISYJTSTD")
                    {
                        s_user = "%";
                    }
                    // The base index starts at 110 and is replaced by a fixed value for five known
                    // application types; any other or empty apptype keeps 110.
                    string s_indeks = "110";
                    if (com_apptype.EditValue != null && com_apptype.EditValue.ToString().Length > 0)
                    {
                        if (com_apptype.EditValue.ToString() == "JTEiendom")
                        {
                            s_indeks = "5110";
                        }
                        else if (com_apptype.EditValue.ToString() == "JTRCM")
                        {
                            s_indeks = "5120";
                        }
                        else if (com_apptype.EditValue.ToString() == "ISYPark")
                        {
                            s_indeks = "5210";
                        }
                        else if (com_apptype.EditValue.ToString() == "ISYEiendom")
                        {
                            s_indeks = "5220";
                        }
                        else if (com_apptype.EditValue.ToString() == "JTMaledata")
                        {
                            s_indeks = "5150";
                        }
                    }
                    bool b_vertical = false;
                    // A chosen module overrides the apptype index when FindModuleHome returns a
                    // positive indeks; a result of 0 or less leaves the earlier value.
                    if (com_module.EditValue != null && com_module.EditValue.ToString().Length > 0)
                    {
                        int maximumpanels = 0;
                        int indeks = 0;
                        cJTHome.FindModuleHome(activeconn, true, "", com_module.EditValue.ToString(), ref maximumpanels, ref indeks);
                        if (indeks > 0)
                        {
                            s_indeks = indeks.ToString();
                        }
                    }
                    // The split is read from the row one above the base, e.g. base 5120 gives
                    // 5121.
                    string s_vertical = (Convert.ToInt32(s_indeks) + 1).ToString();

                    // A row counts as vertical when its sql_tekst, lowercased, contains [vertikal
                    // anywhere, so the stored case does not matter; the user is uppercased before
                    // the comparison.
                    string s_sql = "select 1 from brukersporringer where indeks = " + s_vertical + " and brukerid = '" + SqlText(s_user.ToUpper()) + "' and " +
                        "lower(sql_tekst) like '%[vertikal%'";
                    DataSet s_tag = new DataSet();
                    this.activeconn.GetDataSet(s_tag, "test", s_sql);
                    // When no row matches, which includes a user with no stored rows at all, the
                    // dropdown is set to Horisontal.
                    if (s_tag.Tables[0].Rows.Count > 0 | b_vertical)
                    {
                        com_split.EditValue = "Vertikal";
                    }
                    else
                    {
                        com_split.EditValue = "Horisontal";
                    }
                    // The event is raised before the index and user are saved, so a handler sees
                    // GetParams built from the dropdowns rather than from the saved fields.
                    if (jtmypagesetupevent != null)
                    {
                        string par = "MyPageSetupChanged_Setup" + GetParams();
                        jtmypagesetupevent(this, new cJTEventArgs(par));
                    }
                    // Saved only after the whole lookup succeeds; any exception is shown and
                    // clears the index and user so the delete button cannot use a stale selection.
                    s_currentindeks = s_indeks;
                    s_currentuser = s_user.ToUpper();
                }
            }
            catch (Exception ohno)
            {
                s_currentindeks = null;
                s_currentuser = null;
                cUserMessage.ShowMessage(ohno.Message);
            }
        }
        /// <summary>
        /// fetch parameters and add
        /// </summary>
        /// <returns></returns>
        private string GetParams()
        {
            // Each present value is added with its own ? prefix, not &. For example, profile
            // BP_ADM, apptype JTRCM and split Vertikal, with no module, give
            // ?User=ADM?Apptype=JTRCM?Splitt=Vertikal. The user mapping repeats UpdateScreen's
            // without uppercasing, and an empty profile still adds ?User= with nothing after it.
            string s_params = "";
            if (com_profile != null && com_profile.EditValue != null)
            {
                string s_user = com_profile.EditValue.ToString();
                if (s_user.Length > 3 && s_user.Substring(0, 3) == "BP_")
                {
                    s_user = s_user.Substring(3);
                }
                if (s_user == "ISYJTSTD")
                {
                    s_user = "%";
                }
                s_params = s_params + "?User=" + s_user;
            }
            if (com_apptype != null && com_apptype.EditValue != null)
            {
                s_params = s_params + "?Apptype=" + com_apptype.EditValue.ToString();
            }
            if (com_module != null && com_module.EditValue != null)
            {
                s_params = s_params + "?Modul=" + com_module.EditValue.ToString();
            }
            if (com_split != null && com_split.EditValue != null)
            {
                s_params = s_params + "?Splitt=" + com_split.EditValue.ToString();
            }
            return s_params;
        }// End method GetParams
        /// <summary>
        /// setup mypage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnsetup_Click(object sender, EventArgs e)
        {
            if (jtmypagesetupevent != null)
            {
                string par = "MyPageSetupChanged_Setup" + GetParams();
                jtmypagesetupevent(this, new cJTEventArgs(par));
            }
        }
        /// <summary>
        /// update mypage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnfetch_Click(object sender, EventArgs e)
        {
            if (jtmypagesetupevent != null)
            {
                // Differs from the setup path only by leaving out the Setup marker, e.g.
                // MyPageSetupChanged_?User=ADM.
                string par = "MyPageSetupChanged_" + GetParams();
                jtmypagesetupevent(this, new cJTEventArgs(par));
            }
        }
    } // End class MyPageSetup
} // end namespace QuadaNix
