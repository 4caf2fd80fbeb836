/*
 * Builds a small setup panel of four lookup lists and three buttons that lets a user pick an app
 * type, a module home page and a user or profile, then reports the choice to listeners of
 * jtmypagesetupevent as a text code. Changing the app type, module or profile runs UpdateScreen,
 * which works out a page number, queries brukersporringer to preset the split list to Vertikal or
 * Horisontal, raises the event and remembers the page number and user in two fields. The delete
 * button relies on those two fields, so it acts on whatever UpdateScreen last resolved. Event
 * codes carry their parameters as a chain of ?Key=value pieces built by GetParams.
 */
using System;
using JTLib;
using WELDEBEX;
using JTDBConn;
using JTUserMessage;
using System.Windows.Forms;
using System.Data;

namespace SeldaNex
{
    public class MyPageSetup : cJTPanelControl
    {
        /// <summary>
        /// Raised with a cJTEventArgs whose text starts with MyPageSetupChanged_, followed by Setup
        /// for the setup actions and then the GetParams string; listeners read the selection from
        /// that text.
        /// </summary>
        public event EventHandler jtmypagesetupevent;

        /// <summary>
        /// Connection used by every lookup list, by the split query in UpdateScreen and by the
        /// delete.
        /// </summary>
        private cDBConn activeconn;

        private cJTLookUpEdit com_split;
        private cJTLookUpEdit com_profile;
        private cJTLookUpEdit com_apptype;
        private cJTLookUpEdit com_module;

        /// <summary>
        /// Page number resolved by the last successful UpdateScreen, kept as text; btndelete_Click
        /// adds 1 and 9 to it to get the range of rows to delete. Set to null when UpdateScreen
        /// fails.
        /// </summary>
        private string s_currentindeks;
        /// <summary>
        /// User key from the last successful UpdateScreen, upper-cased, with a BP_ prefix removed
        /// and ISYJTSTD turned into %.
        /// </summary>
        private string s_currentuser;

        /// <summary>
        /// Controls get fixed positions in a single column, 200 pixels wide. The app type and split
        /// lists take their lookup source from application texts, while the module and user lists
        /// use SQL built here with the current language suffix.
        /// </summary>
        public MyPageSetup(cDBConn conn)
        {
            activeconn = conn;

            // COMBO BRUKERSTYRT APP
            cJTLabel lab1 = new cJTLabel();
            lab1.Location = new System.Drawing.Point(10, 30);
            lab1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lab1.Text = cJTApplicationText.GetUserMessage("JTAPP");
            this.Controls.Add(lab1);
            lab1 = null;

            com_apptype = new cJTLookUpEdit(activeconn, cJTApplicationText.GetUserMessage("JTAPPTYPES"));
            com_apptype.Location = new System.Drawing.Point(10, 50);
            com_apptype.Width = 200;
            // App type, module and profile share one handler, so changing any of them recomputes
            // the split setting and raises the event.
            com_apptype.EditValueChanged += new EventHandler(com_profile_EditValueChanged);
            this.Controls.Add(com_apptype);


            // COMBO MODULETYPE
            lab1 = new cJTLabel();
                lab1.Location = new System.Drawing.Point(10, 80);
                lab1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
                lab1.Text = cJTApplicationText.GetUserMessage("JTMODUL");
                this.Controls.Add(lab1);
                lab1 = null;

            // Offers module home pages (rows of category MODULEHOME); the chosen objvariant is
            // later passed to cJTHome.FindModuleHome to get a page number.
            com_module = new cJTLookUpEdit(activeconn, "select objvariant, navn_" + cStartData.LangSuffix + " from brukersporringer where kategori = 'MODULEHOME' order by 1");
                com_module.Location = new System.Drawing.Point(10, 100);
                com_module.Width = 200;
                com_module.EditValueChanged += new EventHandler(com_profile_EditValueChanged);
                this.Controls.Add(com_module);


            // COMBO BRUKERID
            lab1 = new cJTLabel();
            lab1.Location = new System.Drawing.Point(10, 180);
                lab1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
                lab1.Text = cJTApplicationText.GetUserMessage("LABELUSER_ROLE");
                this.Controls.Add(lab1);
                lab1 = null;

            // Combines users of type B or P, one ISYJTSTD row and every profile from
            // brukerprofiler keyed as BP_ plus its code, sorted by display text; quotes in the
            // localized captions are doubled so they stay valid inside the SQL literals.
            com_profile = new cJTLookUpEdit(activeconn, "select brukerid, brukerid || ' - ' || navn from t11bruker where type = 'B' or type = 'P' union select 'ISYJTSTD', '" + cJTApplicationText.GetUserMessage("ISYJTSTD").Replace("'", "''") + "' from dual union select 'BP_' || kode, '" + cJTApplicationText.GetUserMessage("LabelUserroleName").Replace("'", "''") + "' || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from brukerprofiler order by 2");
                com_profile.Location = new System.Drawing.Point(10, 200);
                com_profile.Width = 200;
                com_profile.EditValueChanged += new EventHandler(com_profile_EditValueChanged);
                this.Controls.Add(com_profile);


            // COMBO SPLIT
                com_split = new cJTLookUpEdit(activeconn, cJTApplicationText.GetUserMessage("SetupSplitPanels"));
                com_split.Location = new System.Drawing.Point(10, 230);
                com_split.Width = 200;
                // The split list has its own handler that only raises the event, so a manual split
                // change does not run UpdateScreen.
                com_split.EditValueChanged += new EventHandler(com_split_EditValueChanged);
                this.Controls.Add(com_split);


            // KNAPP Vis Oppsett
            cJTButton but1 = new cJTButton();
                but1.Location = new System.Drawing.Point(10, 260);
                but1.Width = 200;
                but1.Click += new EventHandler(btnsetup_Click);
                but1.Text = cJTApplicationText.GetUserMessage("BtnShowSetup");
                this.Controls.Add(but1);


            // KNAPP Vis Sidebrukeroppsett
            cJTButton but2 = new cJTButton();
                but2.Location = new System.Drawing.Point(10, 290);
                but2.Width = 200;
                but2.Click += new EventHandler(btnfetch_Click);
                but2.Text = cJTApplicationText.GetUserMessage("BtnShowPageUser");
                this.Controls.Add(but2);


            // KNAPP Slett Oppsett
            cJTButton but3 = new cJTButton();
            but3.Location = new System.Drawing.Point(10, 320);
            but3.Width = 200;
            but3.Click += new EventHandler(btndelete_Click);
            but3.Text = cJTApplicationText.GetUserMessage("DeleteMyPageSetup");
            this.Controls.Add(but3);
        }

        /// <summary>
        /// Deletes the user's rows in brukersporringer whose indeks lies from the current page
        /// number plus 1 to plus 9, then refreshes the screen; with s_currentindeks 5110 the rows
        /// 5111 through 5119 go. A status other than OK from the connection is turned into a
        /// cDBException, so database and other errors both end in a message box.
        /// </summary>
        private void btndelete_Click(object sender, EventArgs e)
        {
            string s_remsg = "OK";

            try
            {
                string s_strsql;
                int i_return = -1;

                int i_indeksfmangler = Convert.ToInt32(s_currentindeks) + 1;
                int i_indekstmangler = Convert.ToInt32(s_currentindeks) + 9;

                // A missing user becomes an empty string, and single quotes are doubled for the
                // SQL literal.
                string s_user = s_currentuser == null ? "" : s_currentuser.Replace("'", "''");

                s_strsql = "delete from brukersporringer where brukerid = '" + s_user + "' and indeks >= " + i_indeksfmangler.ToString() + " and indeks <= " + i_indekstmangler.ToString();

                activeconn.NewNonQueryCommand(s_strsql);
                s_remsg = activeconn.ExecuteNonQuerySQL(ref i_return);

                if (s_remsg != "OK")
                {
                    throw new cDBException(s_remsg);
                }

                // Rerunning UpdateScreen presets the split list again now that the rows are gone
                // and re-raises the event.
                UpdateScreen();
            }
            catch (cDBException exp)
            {
                cUserMessage.ShowMessage(exp.JTMessage);
            }
            catch (Exception exp)
            {
                cUserMessage.ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// Reports the new split choice together with the rest of the selection; nothing is stored
        /// or queried here.
        /// </summary>
        private void com_split_EditValueChanged(object sender, EventArgs e)
        {
            if (jtmypagesetupevent != null)
            {
                string eventtype = "MyPageSetupChanged_Setup" + GetParams();
                jtmypagesetupevent(this, new cJTEventArgs(eventtype));
            }
        }

        private void com_profile_EditValueChanged(object sender, EventArgs e)
        {
            UpdateScreen();
        }

        /// <summary>
        /// Does nothing until a profile is chosen. The page number starts at 110, is replaced by a
        /// fixed number for each of five known app types, and is replaced again by the module's
        /// page number when FindModuleHome returns one above zero. The split list shows Vertikal
        /// when the user has a row at page number plus 1 whose SQL text contains [vertikal in any
        /// case, and Horisontal otherwise.
        /// </summary>
        private void UpdateScreen()
        {
            try
            {
                if (com_profile.EditValue != null && com_profile.EditValue.ToString().Length > 0)
                {
                    string s_user = com_profile.EditValue.ToString();

                    // A BP_ prefix marks a profile row from the lookup; stripping it leaves the
                    // profile code, so BP_ADM becomes ADM. A value of exactly BP_ is left as is.
                    if (s_user.Length > 3 && s_user.Substring(0, 3) == "BP_")
                    {
                        s_user = s_user.Substring(3);
                    }

                    // The ISYJTSTD row is looked up and stored under the user key %.
                    if (s_user == "ISYJTSTD")
                    {
                        s_user = "%";
                    }

                    string s_module = "110";

                    if (com_apptype.EditValue != null && com_apptype.EditValue.ToString().Length > 0)
                    {
                        if (com_apptype.EditValue.ToString() == "JTEiendom")
                        {
                            s_module = "5110";
                        }
                        else if (com_apptype.EditValue.ToString() == "JTRCM")
                        {
                            s_module = "5120";
                        }
                        else if (com_apptype.EditValue.ToString() == "ISYPark")
                        {
                            s_module = "5210";
                        }
                        else if (com_apptype.EditValue.ToString() == "ISYEiendom")
                        {
                            s_module = "5220";
                        }
                        else if (com_apptype.EditValue.ToString() == "JTMaledata")
                        {
                            s_module = "5150";
                        }
                    }

                    bool b_hasmap = false;

                    // A module choice takes priority over the app type, but only if FindModuleHome
                    // yields a page number above zero; otherwise the app type's number stays.
                    if (com_module.EditValue != null && com_module.EditValue.ToString().Length > 0)
                    {
                        int i_page = 0;
                        int i_pagenr = 0;

                        cJTHome.FindModuleHome(activeconn, true, "", com_module.EditValue.ToString(), ref i_page, ref i_pagenr);

                        if (i_pagenr > 0)
                        {
                            s_module = i_pagenr.ToString();
                        }
                    }

                    // The split flag sits in the row right after the page number, so 110 gives
                    // indeks 111. Convert.ToInt32 throws on a non-numeric page number, which lands
                    // in the catch below.
                    string s_indeks = (Convert.ToInt32(s_module) + 1).ToString();

                    // The user key is upper-cased here just as it is when stored in s_currentuser.
                    string s_strsql = "select 1 from brukersporringer where indeks = " + s_indeks + " and brukerid = '" + s_user.ToUpper().Replace("'", "''") + "' and lower(sql_tekst) like '%[vertikal%'";

                    DataSet ds_get = new DataSet();
                    activeconn.GetDataSet(ref ds_get, "test", s_strsql);

                    if (ds_get.Tables[0].Rows.Count > 0 || b_hasmap)
                    {
                        // Assigning the split value can also raise com_split_EditValueChanged, so
                        // listeners may receive the event more than once per change.
                        com_split.EditValue = "Vertikal";
                    }
                    else
                    {
                        com_split.EditValue = "Horisontal";
                    }

                    if (jtmypagesetupevent != null)
                    {
                        string eventype = "MyPageSetupChanged_Setup" + GetParams();
                        jtmypagesetupevent(this, new cJTEventArgs(eventype));
                    }

                    // These are set only after the query and event succeed, so the delete button
                    // works on a page number and user that were resolved together.
                    this.s_currentindeks = s_module;
                    this.s_currentuser = s_user.ToUpper();
                }
            }
            catch (Exception exp)
            {
                // A failed lookup clears the selection, so the delete button cannot use a stale one.
                this.s_currentindeks = null;
                this.s_currentuser = null;
                cUserMessage.ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// Builds the parameter tail of the event text: each non-null list value adds ?Key=value in
        /// the order User, Apptype, Modul, Splitt, with no other separator. The user gets the same
        /// BP_ and ISYJTSTD rewriting as in UpdateScreen but keeps its case; profile BP_ADM and
        /// split Vertikal alone give ?User=ADM?Splitt=Vertikal. An empty value still adds its key
        /// with nothing after the equals sign.
        /// </summary>
        private string GetParams()
        {
            string s_params = "";

            if (this.com_profile != null && this.com_profile.EditValue != null)
            {
                string s_user = this.com_profile.EditValue.ToString();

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

            if (this.com_apptype != null && this.com_apptype.EditValue != null)
            {
                s_params = s_params + "?Apptype=" + this.com_apptype.EditValue.ToString();
            }

            if (this.com_module != null && this.com_module.EditValue != null)
            {
                s_params = s_params + "?Modul=" + this.com_module.EditValue.ToString();
            }

            if (this.com_split != null && this.com_split.EditValue != null)
            {
                s_params = s_params + "?Splitt=" + this.com_split.EditValue.ToString();
            }

            return s_params;
        }

        /// <summary>
        /// Re-sends the current selection as a setup event without changing anything.
        /// </summary>
        private void btnsetup_Click(object sender, EventArgs e)
        {
            if (jtmypagesetupevent != null)
            {
                string eventype = "MyPageSetupChanged_Setup" + GetParams();
                jtmypagesetupevent(this, new cJTEventArgs(eventype));
            }
        }

        private void btnfetch_Click(object sender, EventArgs e)
        {
            if (jtmypagesetupevent != null)
            {
                // Sends MyPageSetupChanged_ without Setup before the parameters, so listeners can
                // tell this request apart from the setup events.
                string eventype = "MyPageSetupChanged_" + GetParams();
                jtmypagesetupevent(this, new cJTEventArgs(eventype));
            }
        }
    }
}
