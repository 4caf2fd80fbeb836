/*
 * Main ribbon window that hosts a tree explorer (cJTExplorerTL) between a ribbon at the top and a
 * status bar at the bottom, and routes events among them. The constructor calls AddControls to
 * build all of these controls. A language change or a new logon calls AddControls again to rebuild
 * everything, so jtexplorer, jtribbon, jtstatusbar and the three status items are replaced each
 * time. Explorer events update the status-bar text, the save-confirmation icon and the ribbon
 * toolbar. Ribbon tab clicks for logon and password changes are handled here, and all others are
 * passed back to the explorer. Settings used across the application are read from and written to
 * the static cStartData, cJTWinLayout and cActiveConn.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Data;
using System.Threading;
using WELDEBEX;
using JTDBConn;
using JTLib;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
	public class ISYMain : DevExpress.XtraBars.Ribbon.RibbonForm
	{
		// Variabler for ExplorerComponent
		private cJTExplorerTL jtexplorer;
		private cJTRibbonControl jtribbon;
        private cJTRibbonStatusBar jtstatusbar;
        /// <summary>
        /// Created once in the constructor and kept across rebuilds; SetISYDravoRiaSkin changes its
        /// look-and-feel settings.
        /// </summary>
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultlookandfeel;
        private DevExpress.XtraBars.BarStaticItem jtlogon;
        private DevExpress.XtraBars.BarStaticItem jtdetailviewsaved;
        private DevExpress.XtraBars.BarStaticItem jtlistitemcount;
        /// <summary>
        /// Application type given to the constructor. It is passed to the ribbon and explorer in
        /// AddControls and compared with "FENRIVIO" and "JTMyPageSetup" to choose how closing and
        /// disposing behave.
        /// </summary>
        private string s_apptype;
        /// <summary>
        /// Most recent one-shot timer for hiding the save-confirmation icon; HideSaveConfirmIcon
        /// compares a firing timer against it to ignore stale ones.
        /// </summary>
        private System.Threading.Timer timer;


		
		
		// Metoder for ISYMain Types
		private void SetWindowSize()
		{
            // Window state is applied before position and size, and all of them are read from the
            // shared cJTWinLayout settings.
            this.WindowState = cJTWinLayout.JTWindowState;

                this.Top = cJTWinLayout.JTWindowTop;
                this.Left = cJTWinLayout.JTWindowLeft;
                this.Height = cJTWinLayout.JTWindowHeight;
                this.Width = cJTWinLayout.JTWindowWidth;
		}
		/// <summary>
		/// Each public update overload wraps its arguments in event args with a fixed event-type
		/// string and hands them to the explorer's ExplorerEvent, with this form as sender.
		/// </summary>
		public void UpdateList(cNodeType jtnode)
        {
            jtexplorer.ExplorerEvent(this, new cJTEventArgs("ShowDataForNode", jtnode));
		}
		/// <summary>
		/// Search data is passed as a DataSet plus a type string; this variant asks the explorer to
		/// show the result and open it for editing.
		/// </summary>
		public void UpdateListAndEdit(DataSet ds, string s_type)
		{
			jtexplorer.ExplorerEvent(this, new cJTSearchEventArgs("ShowDataFromSearchAndEdit", ds, s_type));	
		}
		public void UpdateList(DataSet ds, string s_type)
		{
			jtexplorer.ExplorerEvent(this, new cJTSearchEventArgs("ShowSearchResult", ds, s_type));		
		}
        public void SetISYDravoRiaLanguage()
        {
            // Rebuilds the whole window so that every text AddControls reads through
            // cJTApplicationText is fetched again. The form is hidden and layout is suspended
            // while the old controls are removed.
            JTWaitForm jtwaitform = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
            try
            {
                jtwaitform.Show();
                jtwaitform.Refresh();
                this.Visible = false;
                this.SuspendLayout();
                // Ribbon and StatusBar are detached before the controls are cleared and disposed,
                // so the form holds no reference to disposed controls until AddControls assigns
                // new ones.
                this.Ribbon = null;
                this.StatusBar = null;
                this.Controls.Clear();
                jtexplorer.Dispose();
                jtexplorer = null;
                jtribbon.Dispose();
                jtribbon = null;
                jtstatusbar.Dispose();
                jtstatusbar = null;
                AddControls();
                this.ResumeLayout();
                this.Visible = true;
            }
            catch (Exception e)
            {
                // Any failure during the rebuild is shown to the user, and the finally block still
                // closes the wait form.
                cUserMessage.ShowMessage(e.Message);
            }
            finally
            {
                jtwaitform.Close();
            }
		}
        public void SetISYDravoRiaSkin()
        {
            try
            {
                // A null or empty skin name falls back to cStartData.DefaultSkinName. Of the named
                // cases, only "XP" turns on the Windows XP theme, and only the first case uses a
                // non-skin style. Any other name is used as a skin name.
                if (cJTWinLayout.JTSkinColors != null && cJTWinLayout.JTSkinColors.Length > 0)
                {
                    if (cJTWinLayout.JTSkinColors == "Office2003")
                    {
                        defaultlookandfeel.LookAndFeel.SkinName = cJTWinLayout.JTSkinColors;
                        defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                        defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = false;
                        defaultlookandfeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
                    }
                    else
                        if (cJTWinLayout.JTSkinColors == "XP")
                        {
                            defaultlookandfeel.LookAndFeel.SkinName = cJTWinLayout.JTSkinColors;
                            defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                            defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = true;
                            defaultlookandfeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                        }
                        else
                        {
                            defaultlookandfeel.LookAndFeel.SkinName = cJTWinLayout.JTSkinColors;
                            defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                            defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = false;
                            defaultlookandfeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                        }
                }
                else
                {
                    defaultlookandfeel.LookAndFeel.SkinName = cStartData.DefaultSkinName;
                    defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                    defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = false;
                    defaultlookandfeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                }
                // Colors are read from whichever skin ended up active and stored in cJTWinLayout
                // as the read-only background and highlight colors. Any exception in this method
                // is swallowed, which leaves the settings as far as they got.
                DevExpress.Skins.Skin skin = DevExpress.Skins.CommonSkins.GetSkin(defaultlookandfeel.LookAndFeel);
                cJTWinLayout.ReadOnly_BackColor = skin.Colors.GetColor(DevExpress.Skins.CommonColors.DisabledControl);
                cJTWinLayout.HighlightColor = skin.Colors.GetColor(DevExpress.Skins.CommonColors.Highlight);
            }
            catch (Exception)
            {
            }
        }
        public void HideNavigator()
        {
            jtexplorer.HideNavigator();
        }

		private void AddControls()
		{
            try
            {



                // Creates a new ribbon, new status items, a new status bar and a new explorer each
                // time it runs; the callers that rebuild clear the old controls first.
                jtribbon = new cJTRibbonControl(s_apptype);
                jtribbon.jt_tabmenuclick += new EventHandler(jtribbon_jt_tabmenuclick);
                jtribbon.ApplicationIcon = (System.Drawing.Bitmap)LanviZo.cLanviZo.GetJTImage("AppIcon1");
                jtribbon.Dock = DockStyle.Top;
                jtribbon.Height = 100;

                //Status line
                jtlogon = new DevExpress.XtraBars.BarStaticItem();
                jtlogon.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
                jtlogon.Hint = cJTApplicationText.GetUserMessage("CURRDBSESS");
                jtlogon.TextAlignment = System.Drawing.StringAlignment.Near;
                // Shows the current user and database as "user\database"; clicking it starts
                // ChangeLogon.
                jtlogon.Caption = cStartData.JTUser + @"\" + cStartData.JTDBName;
                jtlogon.Tag = "logonInfo";
                jtlogon.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(jtlogon_ItemClick);
                jtdetailviewsaved = new DevExpress.XtraBars.BarStaticItem();
                jtdetailviewsaved.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
                jtdetailviewsaved.Hint = cJTApplicationText.GetJTText("DATAPROPSAVED");
                jtdetailviewsaved.Glyph = LanviZo.cLanviZo.GetJTImage("SaveSmall");
                jtdetailviewsaved.Tag = "confirmSave";
                jtdetailviewsaved.Name = "confirmSave";
                // Starts hidden; the explorer's save event shows it and a timer hides it again.
                jtdetailviewsaved.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                jtlistitemcount = new DevExpress.XtraBars.BarStaticItem();
                jtlistitemcount.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
                jtlistitemcount.Hint = cJTApplicationText.GetUserMessage("COUNTLIST");
                jtlistitemcount.TextAlignment = System.Drawing.StringAlignment.Near;
                jtlistitemcount.Tag = "itemCount";

                jtstatusbar = new cJTRibbonStatusBar();
                jtstatusbar.Dock = DockStyle.Bottom;
                jtstatusbar.Ribbon = jtribbon;
                jtstatusbar.ItemLinks.Add(jtlistitemcount, true);
                jtstatusbar.ItemLinks.Add(jtdetailviewsaved, true);
                jtstatusbar.ItemLinks.Add(jtlogon, true);

                // The explorer is initialized with this form and the app type, and its events are
                // wired before the ribbon toolbar is first updated.
                jtexplorer = new cJTExplorerTL();
                jtexplorer.Dock = DockStyle.Fill;
                ((System.ComponentModel.ISupportInitialize)(jtexplorer)).BeginInit();
                jtexplorer.SuspendLayout();
                jtexplorer.InitializeJTExplorer(this, s_apptype);
                jtexplorer.jtmainmenuupdate += new EventHandler(jtexplorer_jtmainmenuupdate);
                jtexplorer.jtcurrentdetailviewsaved += new EventHandler(jtexplorer_jtcurrentdetailviewsaved);
                jtexplorer.jtupdatestatusbar += new EventHandler(jtexplorer_jtupdatestatusbar);
                jtribbon.UpdateToolbar();

                jtexplorer.jtexpl_closes += new EventHandler(jtexplorer_expl_closes);

                this.Load += new EventHandler(ISYMain_Load);
                this.FormClosing += new FormClosingEventHandler(ISYMain_FormClosing);



                SetISYDravoRiaSkin();

                // Controls are added with the fill control first. WinForms docks from the last
                // control in the collection to the first, so the ribbon and status bar take the
                // top and bottom and the explorer fills the space left over.
                this.Controls.Add(jtexplorer);
                this.Controls.Add(jtstatusbar);
                this.Controls.Add(jtribbon);
                this.Ribbon = jtribbon;
                this.StatusBar = jtstatusbar;
                ((System.ComponentModel.ISupportInitialize)(jtexplorer)).EndInit();
                jtexplorer.ResumeLayout(false);
            }
            catch (Exception e)
            {
                // Errors are reported with the method name, and the form keeps whatever controls
                // had been added.
                MessageBox.Show("JTError in AddControls " + e.Message);
            }
        }
        private void jtlogon_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ChangeLogon();
        }
        private void ChangeLogon()
        {
            // The answer is compared by its enum name. Only Yes continues; No and Cancel leave
            // everything unchanged.
            string s_confirmchange = DevExpress.XtraEditors.XtraMessageBox.Show(cJTApplicationText.GetJTText("CHANGELOGON"), cStartData.JTAppMainName, MessageBoxButtons.YesNoCancel).ToString();
            if (s_confirmchange == "Yes")
            {
                cLogOn logon = new cLogOn();
                // On OK the new credentials replace the shared values in cStartData. The old
                // global connection is then closed and a new one is opened from those values.
                if (logon.ShowDialog() == DialogResult.OK)
                {
                    cStartData.JTUser = logon.Username;
                    cStartData.JTPwd = logon.Password;
                    cStartData.JTDBName = logon.Database;
                    cActiveConn.ActiveConn.CloseDB();
                    cActiveConn.ActiveConn = new cDBConn(cStartData.JTUser, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider);
                    // A connection status other than "OK" is shown to the user and this window is
                    // closed.
                    if (cActiveConn.ActiveConn.DBStatus() != "OK")
                    {
                        cUserMessage.ShowMessage(cActiveConn.ActiveConn.DBStatus());
                        this.Close();
                    }
                    else
                    {
                        cStartData startdata = new cStartData(cActiveConn.ActiveConn, cStartData.JTUser);
                        // If the start data fails, Close is called and the rebuild below is
                        // skipped.
                        if (startdata.StartDataOK != "OK")
                        {
                            this.Close();
                        }
                        else if (cStartData.JTAppType != "ISYDravoRiaDBUpdate")
                        {
                            cStartData.JTReadOnly = startdata.CheckReadOnlyAccess();
                            cJTWinLayout.SetControlSizes();
                            JTWaitForm jtwaitform = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
                            try
                            {
                                jtwaitform.Show();
                                jtwaitform.Refresh();
                                // The window is minimized during the rebuild and shown maximized
                                // afterwards, whatever state it had before.
                                this.WindowState = FormWindowState.Minimized;
                                this.SuspendLayout();
                                this.Controls.Clear();
                                AddControls();
                                this.ResumeLayout();

                                this.WindowState = FormWindowState.Maximized;
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                jtwaitform.Close();
                            }
                        }
                    }
                }
                // The logon dialog is disposed whether or not it returned OK.
                logon.Dispose();
                logon = null;
            }
        }
        #region Constructors
        public string TimeMessage
        {
            // Construction time of this form, followed by the explorer's own timing text.
            get { return timemessage + jtexplorer.TimeMessage; }
        }
        /// <summary>
        /// Uses the saved layout for size and marks the window as not being the main window.
        /// </summary>
        public ISYMain(string s_type)
            : this(s_type, true)
        {
        }
        public ISYMain(string s_type, bool b_adjsize)
            : this(s_type, b_adjsize, false)
        {
        }
        private bool b_confirmSaveIconIsVisible = false;
        private bool b_ismainwindow = false;
        private string timemessage = "";
        /// <summary>
        /// b_mainwd marks a window whose explorer close ends the whole application; b_adjsize
        /// chooses the saved layout or a centered default size.
        /// </summary>
        public ISYMain(string s_type, bool b_adjsize, bool b_mainwd)
        {
            DateTime dt1 = System.DateTime.Now;
            b_ismainwindow = b_mainwd;
            string s_icon = "ISY_Eiendom";
            // The startup text gets the main name with every "ISY" removed, so "ISY Eiendom"
            // becomes " Eiendom".
            string s_translate = cJTApplicationText.GetUserMessage("ISYFDVSTARTUP", cStartData.JTAppMainName.Replace("ISY", ""));
            // Icon chosen by main name: "ISY PropTech" and "ISY Eiendom" get "ISY_Eiendom", and
            // every other name, including unlisted ones, gets "DravoRia".
            if (cStartData.JTAppMainName == "ISY Park")
            {
                s_icon = "DravoRia";
            }
            else if (cStartData.JTAppMainName == "ISY DravoRia")
            {
                s_icon = "DravoRia";
            }
            else if (cStartData.JTAppMainName == "ISY PropTech")
            {
                s_icon = "ISY_Eiendom";
            }
            else if (cStartData.JTAppMainName == "ISY Eiendom")
            {
                s_icon = "ISY_Eiendom";
            }
            else
            {
                s_icon = "DravoRia";
            }
            // The "ISYPark" app type replaces the startup text with its own message.
            if (cStartData.JTAppType == "ISYPark")
            {
                s_translate = cJTApplicationText.GetUserMessage("ISYPARKSTARTUP");
            }
            // The chosen icon name is stored in the shared cStartData as well as being used for
            // this form's icon below.
            cStartData.JTFormIcon = s_icon;
            JTWaitForm jtwaitform = new JTWaitForm(s_translate, true);
            try
            {
                jtwaitform.Show();
                jtwaitform.Refresh();
                s_apptype = s_type;
                System.ComponentModel.ComponentResourceManager ISYMainResources = new System.ComponentModel.ComponentResourceManager(typeof(ISYMain));
                this.SuspendLayout();
                //
                // ISYMain
                //
                this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
                // A 1200 x 750 client size is kept when b_adjsize is false; when it is true,
                // SetWindowSize overrides the position and outer size.
                this.ClientSize = new System.Drawing.Size(1200, 750);
                defaultlookandfeel = new DevExpress.LookAndFeel.DefaultLookAndFeel();
                this.Icon = LanviZo.cLanviZo.GetJTIcon(s_icon);
                this.Name = "ISYMain";
                this.Text = cStartData.JTFormTitle;
                if (b_adjsize)
                {
                    SetWindowSize();
                }
                else
                {
                    this.StartPosition = FormStartPosition.CenterScreen;
                }
                // Legger til menyer og explorer
                AddControls();
                this.ResumeLayout(false);
            }
            catch (Exception e)
            {
                // Construction errors are shown with the constructor name, and the form keeps
                // whatever was built before the failure.
                MessageBox.Show("JTError in ISYMain constructor " + e.Message);
            }
            finally
            {
                jtwaitform.Close();
            }
            DateTime dt2 = System.DateTime.Now;
            // Elapsed milliseconds are recorded, so 850 ms gives "ISYMain : 850" plus a line
            // break. That text is then combined with the explorer's timing into
            // cStartData.TimeMessage.
            timemessage = "ISYMain : " + (dt2 - dt1).TotalMilliseconds.ToString() + "\r\n";
            cStartData.TimeMessage = timemessage + jtexplorer.TimeMessage;
        }
        private void jtexplorer_jtupdatestatusbar(object sender, EventArgs e)
        {
            string s_message = "";
            // Explorer status events always carry cJTEventArgs (FDVSQL's), and the cast depends on that.
            string s_type = ((FDVSQL.cJTEventArgs)e).EventType;
            string s_par = ((FDVSQL.cJTEventArgs)e).EventParameter;
            // Status caption by event type: "Search" prefixes the OBJFOUND text, "Home" clears the
            // caption, and "Debug" and "ListSelectionChanged" show the parameter unchanged. Any
            // other type appends the OBJ text, so parameter "42" gives "42 " followed by that
            // text.
            if (s_type == "Search")
            {
                s_message = cJTApplicationText.GetUserMessage("OBJFOUND") + " " + s_par;
            }
            else if (s_type == "Home")
            {
                s_message = "";
            }
            else if (s_type == "Debug")
            {
                s_message = s_par;
            }
            else if (s_type == "ListSelectionChanged")
            {
                s_message = s_par;
            }
            else
            {
                s_message = s_par + " " + cJTApplicationText.GetUserMessage("OBJ");
            }
            jtlistitemcount.Caption = s_message;
        }
        private void jtexplorer_jtcurrentdetailviewsaved(object sender, EventArgs e)
        {
            // An icon still visible from an earlier save is hidden first. new Object() is not a
            // timer array, so that call passes the staleness check and disposes the previous
            // timer.
            if (b_confirmSaveIconIsVisible)
            {
                HideSaveConfirmIcon(new Object());
            }
            jtdetailviewsaved.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            b_confirmSaveIconIsVisible = true;

            TimerCallback timercallback = new TimerCallback(HideSaveConfirmIcon);
            System.Threading.Timer[] firedtimer = new System.Threading.Timer[1];
            // One-shot timer that fires once after 1250 ms and does not repeat. The array is
            // filled after construction because the timer reference exists only once the
            // constructor returns, and the callback reads it to know which timer fired. With saves
            // at 0 ms and 1000 ms, the second save disposes the first timer and the icon hides at
            // about 2250 ms.
            timer = new System.Threading.Timer(timercallback, firedtimer, 1250, Timeout.Infinite);
            firedtimer[0] = timer;
        }
        private void HideSaveConfirmIcon(Object stateInfo)
        {
            // Timer calls arrive on a thread-pool thread and are passed on to the UI thread.
            if (this.InvokeRequired)
            {
                try
                {
                    // BeginInvoke throws InvalidOperationException when the form has no window
                    // handle, for example after it has closed; the callback is then dropped.
                    this.BeginInvoke(new Action<Object>(HideSaveConfirmIcon), stateInfo);
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            System.Threading.Timer[] firedtimer = stateInfo as System.Threading.Timer[];
            // A callback from a timer that is no longer the current one returns without hiding, so
            // an older timer cannot hide the icon shown for a newer save.
            if (firedtimer != null && firedtimer[0] != timer)
            {
                return;
            }
            jtdetailviewsaved.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            b_confirmSaveIconIsVisible = false;
            if (timer != null)
            {
                timer.Dispose();
            }
        }
        private void jtexplorer_jtmainmenuupdate(object sender, EventArgs e)
        {
            jtribbon.UpdateToolbar(sender, e);
        }
		private void jtribbon_jt_tabmenuclick(object sender, EventArgs e)
        {
            // Only "ChangeLogon" and "ChangePWD" are handled here; every other tab command goes to
            // the explorer with the ribbon's sender and args.
            if (((cJTEventArgs)e).EventType == "ChangeLogon")
            {
                ChangeLogon();
            }
            else
                if (((cJTEventArgs)e).EventType == "ChangePWD")
                {
                    // The password dialog is shown modally and disposed after it closes; its
                    // result is not examined.
                    cJTChgPwd chgpwd = new cJTChgPwd();
                    chgpwd.ShowDialog();
                    chgpwd.Dispose();
                    chgpwd = null;
                }
                else
                {
                    jtexplorer.ExplorerEvent(sender, e);
                }
		}
		private void jtexplorer_expl_closes(object sender, EventArgs e)
		{
            // Closing the explorer of the "FENRIVIO" app type, or of the main window, saves the
            // quick access toolbar and ends the application. Other windows only close themselves.
            if (s_apptype == "FENRIVIO" || b_ismainwindow)
			{
                jtribbon.SaveQuickAccessToolbar();
                Application.Exit();
			}
			else
			{
				this.Close();
			}
		}
        private void ISYMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The "JTMyPageSetup" type closes without the save check.
            if (s_apptype == "JTMyPageSetup")
            {
            }
            else
            {
                // A close attempt while the close data is unsaved is cancelled and turned into an
                // "Exit" event for the explorer. The flag is set first so that the next close
                // attempt is not cancelled again.
                if (!jtexplorer.CloseDataSaved)
                {
                    e.Cancel = true;
                    jtexplorer.CloseDataSaved = true;
                    jtexplorer.ExplorerEvent(this, new cJTEventArgs("Exit"));
                }
            }
        }
        private void ISYMain_Load(object sender, EventArgs e)
        {
        }
        #endregion
        protected override void Dispose( bool disposing )
		{
            if( disposing )
            {
            }
            base.Dispose( disposing );
            // Only the FENRIVIO app type closes and disposes the shared global connection, after the
            // base dispose has run.
            if (s_apptype == "FENRIVIO")
            {
                if (cActiveConn.ActiveConn != null)
                {
                    cActiveConn.ActiveConn.CloseDB();
                    cActiveConn.ActiveConn.Dispose();
                }
            }
		}
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ISYMain));
            this.SuspendLayout();
            // 
            // ISYMain
            // 
            this.ClientSize = new System.Drawing.Size(292, 299);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ISYMain";
            this.ResumeLayout(false);
        }
        #endregion
	}
}
