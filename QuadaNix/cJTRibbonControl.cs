/*
 * Builds and maintains the application's DevExpress ribbon. The constructor picks a layout from
 * the window-type string: small dialog layouts get one page and a short application menu, while
 * the full explorer gets the Home, Show, optional Admin, external-views and Modules pages. Most
 * groups are created lazily by the Add* methods, cached in fields and only re-shown on later
 * calls. UpdateToolbar reacts to node, navigation-group and list-grid events by hiding every group
 * whose Name is not on a keep list and then re-showing the ones that fit. Every click is turned
 * into a jt_tabmenuclick event whose type and parameter come from the item's Tag, and the
 * quick-access toolbar layout is kept per user in the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;


using System.Data;
using CommonLibraries.DatabaseManager;

using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;


namespace QuadaNix
{
    public class cJTRibbonControl : DevExpress.XtraBars.Ribbon.RibbonControl
    {
        /// <summary>
        /// Each cJTRibbonPageGroup field stays null until its Add* method first builds the group.
        /// After that, the method only sets Visible back to true, so the buttons chosen on the
        /// first build are kept for the life of the ribbon.
        /// </summary>
        private cJTRibbonPageGroup tst_viewplant;
        private cJTRibbonPageGroup tst_viewproperty;
        private cJTRibbonPageGroup tst_editwarrant;
        private cJTRibbonPageGroup tst_viewmedia;

        /// <summary>
        /// The static groups hold module-wide buttons. AddImageConfig, AddDocumentConfig and
        /// AddEconomyConfig create them, and several object-level builders re-show them next to
        /// their own group.
        /// </summary>
        private cJTRibbonPageGroup tst_staticeditmedia;
        private cJTRibbonPageGroup tst_staticviewmedia;
        private cJTRibbonPageGroup tst_staticeditdocument;
        private cJTRibbonPageGroup tst_staticviewdocument;
        private cJTRibbonPageGroup tst_staticediteconomy;

        private cJTRibbonPageGroup tst_editdocument;
        private cJTRibbonPageGroup tst_editimage;
        private cJTRibbonPageGroup tst_editimgfolder;
        private cJTRibbonPageGroup tst_editimgfolder_dep;
        private cJTRibbonPageGroup tst_editjob;
        private cJTRibbonPageGroup tst_editequip;
        private cJTRibbonPageGroup tst_editobj;
        private cJTRibbonPageGroup tst_editindivid;
        private cJTRibbonPageGroup tst_editindivid_ind;
        private cJTRibbonPageGroup tst_editindivid_eq;
        private cJTRibbonPageGroup tst_editadddocrel;

        /// <summary>
        /// tst_edit and tst_editsave are built by explorereditmenu with the Name "tst_edit", so
        /// neither hide pass clears them.
        /// </summary>
        private cJTRibbonPageGroup tst_edit;
        private cJTRibbonPageGroup tst_editsave;
        private cJTRibbonPageGroup tst_editgrid;
        private cJTRibbonPageGroup tst_editsearch;
        private cJTRibbonPageGroup tst_report;


        private cJTRibbonPageGroup tst_search;
        private cJTRibbonPageGroup tst_explview;
        private cJTRibbonPageGroup tst_refreshview;
        private cJTRibbonPageGroup tst_colorsview;
        private cJTRibbonPageGroup tst_langview;
        private cJTRibbonPageGroup tst_showfoldersview;
        private cJTRibbonPageGroup tst_shownavsview;


        private cJTRibbonPageGroup tst_dbadmin;
        private cJTRibbonPageGroup tst_bestorder;

        private cJTRibbonPageGroup tst_lovselect;
        private cJTRibbonPageGroup tst_jobplan;
        private cJTRibbonPageGroup tst_lager;
        private cJTRibbonPageGroup tst_fakt;
        private cJTRibbonPageGroup tst_kjop;
        private cJTRibbonPageGroup tst_tiltak;
        private cJTRibbonPageGroup tst_leie;
        private cJTRibbonPageGroup tst_kunde;
        private cJTRibbonPageGroup tst_lovshowrevisions;
        private cJTRibbonPageGroup tst_objectinfo;
        /// <summary>
        /// These two groups hold the same sync button. One serves ground-property categories and
        /// modules, the other property and custom-region ones.
        /// </summary>
        private cJTRibbonPageGroup groundPropertiesRibbonPageGroup;
        private cJTRibbonPageGroup propertiesRibbonPageGroup;


        /// <summary>
        /// tab_explorer is the Home page or the single dialog page, tab_view is the Show page, and
        /// tab_admin is the Admin page. Any of them may stay null, depending on the window type and
        /// the user.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.RibbonPage tab_explorer;
        private DevExpress.XtraBars.Ribbon.RibbonPage tab_view;
        private DevExpress.XtraBars.Ribbon.RibbonPage tab_admin;

        /// <summary>
        /// The shared New button. AddButtonToGroup stores it here when it sees the "NewEvent" tag,
        /// and UpdateToolStripForModule toggles its first link.
        /// </summary>
        private BarButtonItem btn_new;

        /// <summary>
        /// The Modules dropdown in the application menu. It stays null for the "JTEiendom" app type
        /// and for every non-explorer window, so AddDropDownToModulesMenu then links nothing.
        /// </summary>
        private BarSubItem menu_modules; 

        /// <summary>
        /// The window mode: the part of the constructor's s_type before the first underscore, or
        /// the whole string. UpdateToolbar tests it for "LOV".
        /// </summary>
        private string s_explorertype;

        private cJTRibbonPageGroup tst_jobpack;


        private cJTRibbonPageGroup tst_resourceplan;
        private cJTRibbonPageGroup tst_resourceplangr;

        private cJTRibbonPageGroup tst_resourceequip;
        private cJTRibbonPageGroup tst_resourcedep;
        private cJTRibbonPageGroup tst_resourcedep2;
        private cJTRibbonPageGroup tst_resourcepers;
        private cJTRibbonPageGroup tst_resourceedit2;

        /// <summary>
        /// Re-entrancy flag for the personnel and department selectors. It is true only while one
        /// handler clears the other's editor.
        /// </summary>
        private bool b_reset;

        /// <summary>
        /// The single outgoing event. Button clicks, check changes and selector changes are all
        /// reported here as cJTEventArgs with an event type and up to two parameters.
        /// </summary>
        public event EventHandler jt_tabmenuclick;

        /// <summary>
        /// Only "J" or "Y" count as true. Anything else, including null, is false.
        /// </summary>
        private bool GetBoolForString(string s_string)
        {
            if (s_string == "J" || s_string == "Y") return true;
            return false;
        }

        /// <summary>
        /// Doubles single quotes so the text can sit inside a quoted SQL literal. A null input
        /// returns null.
        /// </summary>
        private static string SqlText(string s_text)
        {
            if (s_text == null) return null;
            return s_text.Replace("'", "''");
        }

        public void SetFont()
        {
            this.Font = cJTFonts.JTFont;
        }

        /// <summary>
        /// Shortest overload: no tooltip and item id -1.
        /// </summary>
        private void AddButtonToApplicationMenu(DevExpress.XtraBars.Ribbon.ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool begingroup)
        {
            AddButtonToApplicationMenu(ctl_parent, s_event, s_text, i_icon, i_largeicon, begingroup, null);
        }

        private void AddButtonToApplicationMenu(DevExpress.XtraBars.Ribbon.ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool begingroup, string s_tooltip)
        {
            AddButtonToApplicationMenu(ctl_parent, s_event, s_text, i_icon, i_largeicon, begingroup, s_tooltip, -1);
        }

        /// <summary>
        /// Items are added to this.Items even when ctl_parent is null, so they stay owned by the
        /// ribbon without being shown.
        /// </summary>
        private void AddButtonToApplicationMenu(DevExpress.XtraBars.Ribbon.ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool begingroup, string s_tooltip, int i_barid)
        {
            // Tag holds the event string that cJTRibbonControl_ItemClick later splits into event
            // and parameter.
            BarButtonItem tst_btn = new DevExpress.XtraBars.BarButtonItem();
            // -1 is the id the shorter overloads pass. The main application menu gives fixed ids
            // 10001 to 10008 to its Print, Help and Exit buttons.
            tst_btn.Id = i_barid;

            tst_btn.Tag = s_event;
            tst_btn.Caption = s_text;


            // A negative index means no image, so callers pass -1 to leave the icon unset.
            if (i_icon > -1)
            {
                tst_btn.ImageIndex = i_icon;
            }

            // A large icon also switches the item to the large ribbon style. Without one the item
            // keeps the default small style.
            if (i_largeicon > -1)
            {
                tst_btn.LargeImageIndex = i_largeicon;
                tst_btn.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            }

            // Only null skips the hint. Callers that pass "" set an empty hint.
            if (s_tooltip != null)
            {
                tst_btn.Hint = s_tooltip;
            }

            // The item is registered in this.Items first, so the ribbon owns it even when no menu
            // link is made.
            this.Items.Add(tst_btn);

            if (ctl_parent != null)
            {
                // begingroup puts a separator before this link in the application menu.
                ctl_parent.ItemLinks.Add(tst_btn, begingroup);
            }

        }

        /// <summary>
        /// Dropdown variant with no tooltip. The returned BarSubItem is what callers pass to
        /// AddButtonToDropDown.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem AddDropDownToAppMenu(DevExpress.XtraBars.Ribbon.ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool beginGroup)
        {
            return AddDropDownToAppMenu(ctl_parent, s_event, s_text, i_icon, i_largeicon, beginGroup, null);
        }
        private DevExpress.XtraBars.BarSubItem AddDropDownToAppMenu(DevExpress.XtraBars.Ribbon.ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool beginGroup, string s_tooltip)
        {
            // Same build steps as AddButtonToApplicationMenu, but no item id is set and the
            // BarSubItem is returned so child buttons can be hung beneath it.
            BarSubItem tst_btn = new DevExpress.XtraBars.BarSubItem();
            tst_btn.Tag = s_event;
            tst_btn.Caption = s_text;


            if (i_icon > -1)
            {
                tst_btn.ImageIndex = i_icon;
            }

            if (i_largeicon > -1)
            {
                tst_btn.LargeImageIndex = i_largeicon;
                tst_btn.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            }

            if (s_tooltip != null)
            {
                tst_btn.Hint = s_tooltip;
            }

            this.Items.Add(tst_btn);

            if (ctl_parent != null)
            {
                ctl_parent.ItemLinks.Add(tst_btn, beginGroup);
            }

            return tst_btn;

        }


        private void AddApplicationMenu(DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu)
        {
            // The "JTEiendom" app type gets a reduced menu of reports, help and exit. It has no
            // Modules dropdown, so menu_modules stays null on this path.
            if (cStartData.JTAppType == "JTEiendom")
            {

                BarSubItem tst_parentbtm;

                // Each dropdown returned here becomes the parent for the AddButtonToDropDown calls
                // right after it, until the next dropdown replaces tst_parentbtm.
                tst_parentbtm = AddDropDownToAppMenu(app_menu, "Reports", cJTApplicationText.GetMenuText("TBMReport"), cJTIconLists.GetMenuIconIndex("PrintSmall"), cJTIconLists.GetLargeMenuIconIndex("PrintLarge"), true);
                AddButtonToDropDown(tst_parentbtm, "Print_Selected", cJTApplicationText.GetMenuText("TBMReportSel"), cJTIconLists.GetMenuIconIndex("PrintSmall"), cJTIconLists.GetLargeMenuIconIndex("PrintLarge"));
                AddButtonToDropDown(tst_parentbtm, "Print_All", cJTApplicationText.GetMenuText("TBMReportAll"), cJTIconLists.GetMenuIconIndex("PrintSmall"), cJTIconLists.GetLargeMenuIconIndex("PrintLarge"));


                // This Help caption is fixed text, not looked up through cJTApplicationText like
                // the other captions.
                tst_parentbtm = AddDropDownToAppMenu(app_menu, "Help", "Hjelp", cJTIconLists.GetMenuIconIndex("HelpSmall"), cJTIconLists.GetLargeMenuIconIndex("HelpLarge"), true);
                AddButtonToDropDown(tst_parentbtm, "About", cJTApplicationText.GetMenuText("LabelAbout"), cJTIconLists.GetMenuIconIndex("JT7ImageSmall"), cJTIconLists.GetLargeMenuIconIndex("JT7ImageSmall"));

                AddButtonToApplicationMenu(app_menu, "Exit", cJTApplicationText.GetMenuText("MExit"), -1, -1, true);

            }
            else
            {
                BarSubItem tst_parentbtm;

                // The full menu adds, in this order, search, modules, reports, home, help, logon
                // and user settings, and finally exit.
                AddButtonToApplicationMenu(app_menu, "Search_EnterSearch", cJTApplicationText.GetMenuText("TBMSearch"), cJTIconLists.GetMenuIconIndex("SearchSmall"), cJTIconLists.GetLargeMenuIconIndex("SearchLarge"), true, cJTApplicationText.GetMenuText("ToolTipSearch"));


                // Kept in menu_modules so InitializeJTModules can later add one dropdown per
                // module group beneath it.
                menu_modules = AddDropDownToAppMenu(app_menu, "Modules", cJTApplicationText.GetMenuText("Modules"), cJTIconLists.GetMenuIconIndex("AppIcon1"), cJTIconLists.GetLargeMenuIconIndex("AppIcon1"), true,"");

                tst_parentbtm = AddDropDownToAppMenu(app_menu, "Reports", cJTApplicationText.GetMenuText("MReports"), cJTIconLists.GetMenuIconIndex("PrintSmall"), cJTIconLists.GetLargeMenuIconIndex("PrintLarge"), true, cJTApplicationText.GetMenuText("ToolTipReports"));
                // Print_Selected is split on click into event "Print" with parameter "Selected".
                // Print_All gives "Print" with "All".
                AddButtonToDropDown(tst_parentbtm, "Print_Selected", cJTApplicationText.GetMenuText("MPrintSelected"), cJTIconLists.GetMenuIconIndex("PrintSmall"), cJTIconLists.GetLargeMenuIconIndex("PrintLarge"), cJTApplicationText.GetMenuText("ToolTipPrintSelected"), 10001);
                AddButtonToDropDown(tst_parentbtm, "Print_All", cJTApplicationText.GetMenuText("MPrintAll"), cJTIconLists.GetMenuIconIndex("PrintSmall"), cJTIconLists.GetLargeMenuIconIndex("PrintLarge"), cJTApplicationText.GetMenuText("ToolTipPrintAll"), 10002);
                // The special print wizard is left out whenever the module check for "TEKOK"
                // returns true.
                if (!cStartData.CheckModule("TEKOK"))
                {
                    AddButtonToDropDown(tst_parentbtm, "ElneRel_Wizard", cJTApplicationText.GetMenuText("MPrintSpecial"), cJTIconLists.GetMenuIconIndex("PrintSmall"), cJTIconLists.GetLargeMenuIconIndex("PrintLarge"), cJTApplicationText.GetMenuText("ToolTipPrintSpecial"), 10003);
                }
                AddButtonToDropDown(tst_parentbtm, "Print_Excel", cJTApplicationText.GetMenuText("MPrintExcel"), cJTIconLists.GetMenuIconIndex("ExcelLarge"), cJTIconLists.GetLargeMenuIconIndex("ExcelLarge"), cJTApplicationText.GetMenuText("ToolTipPrintExcel"), 10004);

                // GotoModule_Minemapper is split on click into event "GotoModule" with parameter
                // "Minemapper", the same form the module buttons use.
                AddButtonToApplicationMenu(app_menu, "GotoModule_Minemapper", cJTApplicationText.GetMenuText("MHome"), cJTIconLists.GetMenuIconIndex("HomeSmall"), cJTIconLists.GetLargeMenuIconIndex("HomeLarge"), true, cJTApplicationText.GetMenuText("ToolTipHome"));

                tst_parentbtm = AddDropDownToAppMenu(app_menu, "Help", cJTApplicationText.GetMenuText("MHelp"), cJTIconLists.GetMenuIconIndex("HelpSmall"), cJTIconLists.GetLargeMenuIconIndex("HelpLarge"), true, cJTApplicationText.GetMenuText("ToolTipHelp"));
                AddButtonToDropDown(tst_parentbtm, "Help", cJTApplicationText.GetMenuText("MRefMan"), cJTIconLists.GetMenuIconIndex("HelpSmall"), cJTIconLists.GetLargeMenuIconIndex("HelpLarge"), cJTApplicationText.GetMenuText("ToolTipRefMan"), 10005);
                AddButtonToDropDown(tst_parentbtm, "HelpPdf", cJTApplicationText.GetMenuText("MRefManPdf"), cJTIconLists.GetMenuIconIndex("HelpSmall"), cJTIconLists.GetLargeMenuIconIndex("HelpLarge"), cJTApplicationText.GetMenuText("ToolTipRefManPdf"), 10008);
                AddButtonToDropDown(tst_parentbtm, "About", cJTApplicationText.GetMenuText("MAbout"), cJTIconLists.GetMenuIconIndex("AppIcon1"), cJTIconLists.GetLargeMenuIconIndex("AppIcon1"), cJTApplicationText.GetMenuText("ToolTipAbout"), 10006);

                AddButtonToApplicationMenu(app_menu, "ChangeLogon", cJTApplicationText.GetMenuText("MChangeLogon"), -1, -1, true, cJTApplicationText.GetMenuText("ToolTipChangeLogon"));

                // The auto-logon delete option appears only when a user INI file path is set.
                if (cStartData.UserINIFile.Length > 0)
                {
                    AddButtonToApplicationMenu(app_menu, "DeleteAutoLogon", cJTApplicationText.GetMenuText("DeleteAutoLogon"), -1, -1, true, cJTApplicationText.GetMenuText("ToolTipChangeLogon"));
                }
                AddButtonToApplicationMenu(app_menu, "ChangePWD", cJTApplicationText.GetMenuText("MChangePWD"), -1, -1, true,"");


                // Indexes from 111 to 119 mark stored start-page settings. The reset option shows
                // only when the user has some.
                if (FDVLib.HelpClasses.GetDBInt("select count(*) from brukersporringer where brukerid = '" + SqlText(cStartData.JTUser) + "' and indeks > 110 and indeks < 120") > 0)
                {
                    AddButtonToApplicationMenu(app_menu, "ResetStartPage", cJTApplicationText.GetMenuText("ResetStartPage"), -1, -1, true,"");
                }

                // The "_OLD" suffix on the user id looks for a previous user's start page.
                if (FDVLib.HelpClasses.GetDBInt("select count(*) from brukersporringer where brukerid = '" + SqlText(cStartData.JTUser) + "_OLD' and indeks > 110 and indeks < 120") > 0)
                {
                    AddButtonToApplicationMenu(app_menu, "FetchPrevUserStartPage", cJTApplicationText.GetMenuText("FetchPrevUserStartPage"), -1, -1, true, "");
                }


                // Exit is added last, so it closes the menu list with its own separator.
                AddButtonToApplicationMenu(app_menu, "Exit", cJTApplicationText.GetMenuText("MExit"), -1, -1, true, cJTApplicationText.GetMenuText("ToolTipExit"),10007);


            }
        }

        /// <summary>
        /// Group dropdown used by ItemsFromDB for "MENYELEMENTDROPDOWN" rows. Its child buttons are
        /// added later with AddButtonToDropDown.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem AddDropDownToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, cJTMenuEvent o_mev)
        {

            BarSubItem tst_btn = new DevExpress.XtraBars.BarSubItem();

            // A menu event from the configuration tables replaces the plain event string as Tag.
            // ItemClick then works on its ToString() form.
            if (o_mev != null)
            {
                tst_btn.Tag = o_mev;
            }
            else
            {
                tst_btn.Tag = s_event;
            }

            tst_btn.Caption = s_text;


            if (i_icon > -1)
            {
                tst_btn.ImageIndex = i_icon;
            }


            this.Items.Add(tst_btn);

            if (ctl_parent != null)
            {
                // Unlike the button builders, no begin-group or visibility setting is applied to
                // this link.
                ctl_parent.ItemLinks.Add(tst_btn);
            }

            return tst_btn;
        }

        /// <summary>
        /// The AddButtonToDropDown overloads fill defaults from the shortest to the longest: large
        /// icon -1, no tooltip, id -1 and no menu event.
        /// </summary>
        private void AddButtonToDropDown(DevExpress.XtraBars.BarSubItem ctl_parent,string s_event, string s_text, int i_icon)
        {
            AddButtonToDropDown(ctl_parent, s_event, s_text, i_icon, -1);
        }

        private void AddButtonToDropDown(DevExpress.XtraBars.BarSubItem ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon)
        {
            AddButtonToDropDown(ctl_parent, s_event, s_text, i_icon, i_largeicon, null);
        }

        private void AddButtonToDropDown(DevExpress.XtraBars.BarSubItem ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, string s_tooltip)
        {
            AddButtonToDropDown(ctl_parent, s_event, s_text, i_icon, i_largeicon, s_tooltip, -1);
        }

        /// <summary>
        /// i_barid is passed on as the item id.
        /// </summary>
        private void AddButtonToDropDown(DevExpress.XtraBars.BarSubItem ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, string s_tooltip, int i_barid)
        {
            AddButtonToDropDown(ctl_parent, s_event, s_text, i_icon, i_largeicon, s_tooltip, i_barid, null);
        }

        private void AddButtonToDropDown(DevExpress.XtraBars.BarSubItem ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, string s_tooltip, int i_barid,cJTMenuEvent o_mev)
        {
            // Bottom overload for dropdown children. It builds a BarButtonItem the same way as the
            // group and menu builders.
            BarButtonItem tst_btn = new DevExpress.XtraBars.BarButtonItem();
            tst_btn.Id = i_barid;

            if (o_mev != null)
            {
                tst_btn.Tag = o_mev;
            }
            else
            {
                tst_btn.Tag = s_event;
            }
            tst_btn.Caption = s_text;


            if (i_icon > -1)
            {
                tst_btn.ImageIndex = i_icon;
            }

            if (i_largeicon > -1)
            {
                tst_btn.LargeImageIndex = i_largeicon;
                tst_btn.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            }

            if (s_tooltip != null)
            {
                tst_btn.Hint = s_tooltip;
            }

            this.Items.Add(tst_btn);

            if (ctl_parent != null)
            {
                // Child links are added without BeginGroup, so items inside a dropdown have no
                // separators between them.
                ctl_parent.ItemLinks.Add(tst_btn);
            }

        }
        /// <summary>
        /// Default overload: enabled, visible, no new group, no large icon, no hint and id -1.
        /// </summary>
        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon)
        {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, true, true, false); ;
        }

        /// <summary>
        /// Keeps the caller's enabled and visible values but never starts a new group.
        /// </summary>
        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_visible)
        {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_visible, false); ;
        }

        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_visible, bool b_startgroup)
        {

            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_visible, b_startgroup, -1);

        }

        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_visible, bool b_startgroup, int i_largeicon)
        {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_visible, b_startgroup, i_largeicon, null);
        }

        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_vis, bool b_startgroup, int i_largeicon, string s_tooltip)
        {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_vis, b_startgroup, i_largeicon, s_tooltip, -1);
        }

        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_vis, bool b_startgroup, int i_largeicon, string s_tooltip, int i_barid)
        {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_vis, b_startgroup, i_largeicon, s_tooltip, i_barid, null);
        }

        /// <summary>
        /// Bottom overload of AddButtonToGroup. i_barid is passed down by the overloads above it
        /// and becomes the item id.
        /// </summary>
        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_vis, bool b_startgroup, int i_largeicon, string s_tooltip, int i_barid, cJTMenuEvent o_mev)
        {
            BarButtonItem tst_btn = new DevExpress.XtraBars.BarButtonItem();
            tst_btn.Id = i_barid;
            bool b_visible = b_vis;
            // "NewEvent" is special. The item is stored in btn_new and its link is always hidden,
            // whatever b_vis says.
            if (s_event == "NewEvent")
            {
                btn_new = tst_btn;
                b_visible = false;
            }

            if (o_mev != null)
            {
                tst_btn.Tag = o_mev;
            }
            else
            {
                tst_btn.Tag = s_event;
            }
            tst_btn.Caption = s_text;


            if (i_icon > -1)
            {
                tst_btn.ImageIndex = i_icon;
            }

            // With a large icon the item is drawn in large style showing both caption and glyph.
            if (i_largeicon > -1)
            {
                tst_btn.LargeImageIndex = i_largeicon;
                tst_btn.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
                tst_btn.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            }

            if (s_tooltip != null)
            {
                tst_btn.Hint = s_tooltip;
            }


            this.Items.Add(tst_btn);
            if (ctl_parent != null)
            {
                ctl_parent.ItemLinks.Add(tst_btn);

                // Visibility and group start are set on the link just added, which is always the
                // last one in the collection.
                if (!b_visible)
                {
                    ctl_parent.ItemLinks[ctl_parent.ItemLinks.Count - 1].Visible = false;
                }

                if (b_startgroup)
                {
                    ctl_parent.ItemLinks[ctl_parent.ItemLinks.Count - 1].BeginGroup = true;
                }

            }


        }

        /// <summary>
        /// Check items take their start state from b_checked and use the same Tag rule as buttons.
        /// </summary>
        private void AddCheckBoxToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_checked)
        {
            AddCheckBoxToGroup(ctl_parent, s_event, s_text, i_icon, b_checked, false);
        }
        private void AddCheckBoxToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_checked, bool b_startgroup)
        {
            AddCheckBoxToGroup(ctl_parent, s_event, s_text, i_icon, b_checked, b_startgroup, null);
        }

        private void AddCheckBoxToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_checked, bool b_startgroup, cJTMenuEvent o_mev)
        {
            BarCheckItem tst_btn = new DevExpress.XtraBars.BarCheckItem();
            tst_btn.Caption = s_text;
            tst_btn.Checked = b_checked;
            if (o_mev != null)
            {
                tst_btn.Tag = o_mev;
            }
            else
            {
                tst_btn.Tag = s_event;
            }


            // The fixed Name "BarCheckItem" is how the click handler recognises check items.
            // Changing it breaks the "On"/"Off" parameter.
            tst_btn.Name = "BarCheckItem";


            if (i_icon > -1)
            {
                tst_btn.ImageIndex = i_icon;
            }


            this.Items.Add(tst_btn);



            if (ctl_parent != null)
            {
                ctl_parent.ItemLinks.Add(tst_btn);
                // BeginGroup is touched only when b_startgroup is true. Otherwise the link keeps
                // its default.
                if (b_startgroup)
                {
                    ctl_parent.ItemLinks[ctl_parent.ItemLinks.Count - 1].BeginGroup = b_startgroup;
                }
            }
        }

        /// <summary>
        /// Maps a tree-folder check change to the stored "J"/"N" flag and a config request.
        /// EventParameter must be exactly "true" to mean checked. Unknown types still raise the
        /// request, with "Notdefined".
        /// </summary>
        private void tst_btn_jttst_checkedchanged(object sender, EventArgs e)
        {
            // The cast assumes a cJTEventArgs. Any other EventArgs type throws
            // InvalidCastException here.
            cJTEventArgs ev_args = (cJTEventArgs)e;

            string s_act = "Notdefined";
            bool b_checked = false;

            if (ev_args.EventParameter == "true")
            {
                b_checked = true;
            }


            // Each folder type writes its flag to cStartData and picks an action name. For
            // example, type "Jobbplan" with parameter "true" sets Showjobs to "J" and the action
            // "ShowTreeObject_Jobplan_On".
            if (ev_args.EventType == "Arbeidsordrer")
            {
                if (b_checked)
                {
                    cStartData.Showworkorders = "J";
                    s_act = "ShowTreeObject_WorkOrders_On";
                }
                else
                {
                    cStartData.Showworkorders = "N";
                    s_act = "ShowTreeObject_WorkOrders_Off";
                }
                
            }
            else if (ev_args.EventType == "Bestillinger")
            {
                if (b_checked)
                {
                    cStartData.Showorders = "J";
                    s_act = "ShowTreeObject_Orders_On";
                }
                else
                {
                    cStartData.Showorders = "N";
                    s_act = "ShowTreeObject_Orders_Off";
                }
            }
            else if (ev_args.EventType == "Jobbplan")
            {
                if (b_checked)
                {
                    cStartData.Showjobs = "J";
                    s_act = "ShowTreeObject_Jobplan_On";
                }
                else
                {
                    cStartData.Showjobs = "N";
                    s_act = "ShowTreeObject_Jobplan_Off";
                }
            }
            else if (ev_args.EventType == "Historikk")
            {
                if (b_checked)
                {
                    cStartData.Showhistory = "J";
                    s_act = "ShowTreeObject_History_On";
                }
                else
                {
                    cStartData.Showhistory = "N";
                    s_act = "ShowTreeObject_History_Off";
                }
            }


            // The request goes out with event type "ConfigChangeRequested" and the action name as
            // the parameter.
            if (jt_tabmenuclick != null)
                jt_tabmenuclick(this, new cJTEventArgs("ConfigChangeRequested", s_act));

        }



        private void AddSearchViews()
        {
            // The group is built once on tab_view. Its Name "tst_search" is not on the "tst_view"
            // keep list, so the next module switch hides it again.
            if (tst_search == null)
            {

                tst_search = new cJTRibbonPageGroup();
                tst_search.Name = "tst_search";

                tst_search.Text = cJTApplicationText.GetMenuText("MDisplaySettings");


                // Search_ShowDetails is split on click into event "Search" with parameter
                // "ShowDetails".
                AddButtonToGroup(tst_search, "Search_ShowDetails", cJTApplicationText.GetMenuText("MSearch_ShowDetails"), -1);

                // tab_view must already exist. Only the explorer branch of the constructor creates
                // it, through explorerviewmenu.
                tab_view.Groups.Add(tst_search);
            }
            else
            {
                tst_search.Visible = true;
            }

        }



        /// <summary>
        /// Builds the Show page. Its fixed groups are named "tst_view" so module switches never
        /// hide them.
        /// </summary>
        private void explorerviewmenu()
        {
            // The Show page is added right after the Home page, so it is the second page of the
            // explorer ribbon.
            tab_view = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetMenuText("MShow"));
            this.Pages.Add(tab_view);

            tst_colorsview = new cJTRibbonPageGroup();

            tst_colorsview.Name = "tst_view";

            tst_colorsview.Text = cJTApplicationText.GetMenuText("MColourThemes");

            // The combo offers fixed skin names. Whatever entry is chosen is written as text to
            // cJTWinLayout.JTSkinColors.
            RepositoryItemComboBox tst_btnedit = new RepositoryItemComboBox();

            tst_btnedit.Items.Add("Black");
            tst_btnedit.Items.Add("Blue");
            tst_btnedit.Items.Add("Caramel");
            tst_btnedit.Items.Add("iMaginary");
            tst_btnedit.Items.Add("Lilian");
            tst_btnedit.Items.Add("Money Twins");
            tst_btnedit.Items.Add("The Asphalt World");
            tst_btnedit.Items.Add("Office 2007 Black");
            tst_btnedit.Items.Add("Office 2007 Blue");
            tst_btnedit.Items.Add("Office 2007 Green");
            tst_btnedit.Items.Add("Office 2007 Pink");
            tst_btnedit.Items.Add("Office 2007 Silver");
            tst_btnedit.Items.Add("Office 2010 Black");
            tst_btnedit.Items.Add("Office 2010 Blue");
            tst_btnedit.Items.Add("Office 2010 Silver");
            tst_btnedit.Items.Add("Office 2013 Dark Gray");
            tst_btnedit.Items.Add("Office 2013 Light Gray");
            tst_btnedit.Items.Add("Visual Studio 2013 Blue");
            tst_btnedit.Items.Add("Visual Studio 2013 Dark");
            tst_btnedit.Items.Add("Visual Studio 2013 Light");
            tst_btnedit.Items.Add("Coffee");
            tst_btnedit.Items.Add("Dark Side");
            tst_btnedit.Items.Add("Darkroom");
            tst_btnedit.Items.Add("Foggy");
            tst_btnedit.Items.Add("Glass Oceans");
            tst_btnedit.Items.Add("High Contrast");
            tst_btnedit.Items.Add("Liquid Sky");
            tst_btnedit.Items.Add("London Liquid Sky");
            tst_btnedit.Items.Add("McSkin");
            tst_btnedit.Items.Add("Pumpkin");
            tst_btnedit.Items.Add("Seven");
            tst_btnedit.Items.Add("Seven Classic");
            tst_btnedit.Items.Add("Sharp");
            tst_btnedit.Items.Add("Sharp Plus");
            tst_btnedit.Items.Add("Springtime");
            tst_btnedit.Items.Add("Stardust");
            tst_btnedit.Items.Add("Summer 2008");
            tst_btnedit.Items.Add("Valentine");
            tst_btnedit.Items.Add("Xmas 2008 Blue");
            tst_btnedit.Items.Add("Whiteprint");
            tst_btnedit.Items.Add("Blueprint");
            tst_btnedit.Items.Add("Metropolis");
            tst_btnedit.Items.Add("DevExpress Style");
            tst_btnedit.Items.Add("DevExpress Dark Style");
            

            // The editor value must match one of the names listed above. The change handler stores
            // whatever text is picked as the skin.
            var tst_fontsize = new BarEditItem { Edit = tst_btnedit };
            tst_fontsize.EditValue = cJTWinLayout.JTSkinColors;

            tst_fontsize.Width = 120;
            tst_fontsize.EditValueChanged += new EventHandler(com_colors_EditValueChanged);
            tst_colorsview.ItemLinks.Add(tst_fontsize);


            tab_view.Groups.Add(tst_colorsview);


            // The language group offers two fixed entries and starts at the user's current
            // language.
            tst_langview = new cJTRibbonPageGroup();

            tst_langview.Name = "tst_view";

            tst_langview.Text = cJTApplicationText.GetMenuText("MLanguage");



            RepositoryItemComboBox tst_btnedit2 = new RepositoryItemComboBox();

            tst_btnedit2.Items.Add("Norsk");
            tst_btnedit2.Items.Add("English");

            var tst_fontsize2 = new BarEditItem { Edit = tst_btnedit2 };
            // If the stored language is not one of the two entries, the editor still shows it as
            // its start value.
            tst_fontsize2.EditValue = cStartData.UserLanguage;

            tst_fontsize2.Width = 120;
            tst_fontsize2.EditValueChanged += new EventHandler(com_lang_EditValueChanged);
            tst_langview.ItemLinks.Add(tst_fontsize2);


            tab_view.Groups.Add(tst_langview);


            // This group is named "tst_view", so module switches skip it, but RemovePropertyView
            // still hides it directly.
            tst_showfoldersview = new cJTRibbonPageGroup();

            tst_showfoldersview.Name = "tst_view";

            tst_showfoldersview.Text = cJTApplicationText.GetMenuText("MAccFolders");
            tst_showfoldersview.AllowTextClipping = false;
            // The folders check item starts from the ShowObjFolders setting. The navigator item
            // below always starts checked.
            AddCheckBoxToGroup(tst_showfoldersview, "ShowObjFolders", cJTApplicationText.GetMenuText("MShowObjFolders_On"), -1, cStartData.ShowObjFolders);

            tab_view.Groups.Add(tst_showfoldersview);


            tst_shownavsview = new cJTRibbonPageGroup();

            tst_shownavsview.Name = "tst_view";

            tst_shownavsview.Text = cJTApplicationText.GetMenuText("MShowNavigator");
            tst_shownavsview.AllowTextClipping = false;
            // Both check items raise their whole tag as the event, with "On" or "Off" as the
            // parameter.
            AddCheckBoxToGroup(tst_shownavsview, "ShowNavigator", cJTApplicationText.GetMenuText("MShowNavigator"), -1, true);


            tab_view.Groups.Add(tst_shownavsview);

        }



        private void com_lang_EditValueChanged(object sender, EventArgs e)
        {

            // EditValue must be set here, because ToString on a null value would throw before the
            // event is raised.
            cStartData.UserLanguage = ((BarEditItem)sender).EditValue.ToString();

            // Listeners get the language-change event with no parameter and read the new value
            // from cStartData.UserLanguage.
            if (jt_tabmenuclick != null)
                jt_tabmenuclick(sender, new cJTEventArgs("SetISYDravoRiaLanguage"));
        }

        private void com_colors_EditValueChanged(object sender, EventArgs e)
        {

            // The chosen skin name is stored before the event, so listeners read it from
            // cJTWinLayout.JTSkinColors.
            cJTWinLayout.JTSkinColors = ((BarEditItem)sender).EditValue.ToString();

            if (jt_tabmenuclick != null)
                jt_tabmenuclick(sender, new cJTEventArgs("SetISYDravoRiaSkin"));
        }



        private void AddGenerateJobplan()
        {
        }



        private void AddAdminButtons()
        {
            // Nothing happens while tab_admin is null, which is the case for users who got no
            // Admin page.
            if (tab_admin != null)
            {

                // The conditions below are read only on the first build. Later calls re-show the
                // existing group without checking them again.
                if (tst_dbadmin == null)
                {

                    tst_dbadmin = new cJTRibbonPageGroup();
                    tab_admin.Groups.Add(tst_dbadmin);

                    // Owner-only tools. The comparison ignores case, so user "Owner" matches
                    // database owner "owner".
                    if (cStartData.JTUser.ToLower() == cStartData.DBOwner.ToLower())
                    {
                        AddButtonToGroup(tst_dbadmin, "ShowDBAdminTool", cJTApplicationText.GetMenuText("TBMDBATool"), cJTIconLists.GetMenuIconIndex("DatabaseConfigSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("DatabaseConfigLarge"),"");
                        // The extra generation button appears only for customer ids "1000" and
                        // "2001".
                        if(cStartData.CustomerID == "1000" || cStartData.CustomerID == "2001")
                            AddButtonToGroup(tst_dbadmin, "GenerateMIBEDEX", cJTApplicationText.GetMenuText("TBMGenMIBEDEX"), cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true,true, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), "");
                        AddButtonToGroup(tst_dbadmin, "GenerateScript", cJTApplicationText.GetMenuText("TBMGenScript"), cJTIconLists.GetMenuIconIndex("DatabaseScriptSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("DatabaseScriptLarge"), "");

                        // The transfer button depends on the "ISYEINTEGRASJON" module check.
                        if(cStartData.CheckModule("ISYEINTEGRASJON"))
                        {
                            AddButtonToGroup(tst_dbadmin, "TransferFromISYE", "Overfør eiendomsregister fra ISY Eiendom", cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), "");
                        }

                    }
                    // Run-SQL and my-page setup are added for every user who reaches this method,
                    // owner or not.
                    AddButtonToGroup(tst_dbadmin, "RunSQLCode", cJTApplicationText.GetMenuText("RUNSQLCODE"), cJTIconLists.GetMenuIconIndex("DatabaseRunSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("DatabaseRunLarge"),"");

                    AddButtonToGroup(tst_dbadmin, "ShowMyPageAdminTool", cJTApplicationText.GetMenuText("SHOWMYPAGESETUP"), cJTIconLists.GetMenuIconIndex("MyPageConfigSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("MyPageConfigLarge"),"");


                    // These two buttons depend on the current Windows login name containing a
                    // fixed text, compared in lower case.
                    if (System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToLower().Contains("fendarenad"))
                    {
                        AddButtonToGroup(tst_dbadmin, "ShowTriggerAdmin", "Logging i ISY Eiendom", cJTIconLists.GetMenuIconIndex("DatabaseConfigSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("DatabaseConfigLarge"), "");
                        AddButtonToGroup(tst_dbadmin, "ShowTimeTracker", "Vis tidslogging", cJTIconLists.GetMenuIconIndex("DatabaseConfigSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("DatabaseConfigLarge"), "");

                        // The documentation and field-list tools appear only when
                        // IsNotDevelopmentDB returns false for the active database.
                        if (!cStartData.IsNotDevelopmentDB(ActiveDatabase.DatabaseHandler))
                        {
                            AddButtonToGroup(tst_dbadmin, "ShowDBDocumentation", "Databasedokumentasjon", cJTIconLists.GetMenuIconIndex("DatabaseConfigSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("DatabaseConfigLarge"), "");
                            AddButtonToGroup(tst_dbadmin, "ShowGenFieldListForm", "Generer feltliste for oversettelser", cJTIconLists.GetMenuIconIndex("DatabaseConfigSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("DatabaseConfigLarge"), "");
                        }
                    }

                    // The export-all button depends on a boolean parameter read through
                    // GetJTParameterBool.
                    if (cStartData.GetJTParameterBool("ExportContractsToSESAM"))
                    {
                        AddButtonToGroup(tst_dbadmin, "LeaseExportAllToSESAMButton", cJTApplicationText.GetMenuText("LeaseExportAllToSESAMButton"), cJTIconLists.GetMenuIconIndex("DatabaseConfigSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("DatabaseConfigLarge"), "");
                    }
                }
                else
                {
                    tst_dbadmin.Visible = true;
                }
            }
        }

        private void AddBestOrderButtons()
        {
            // The group has no Name, so both hide passes clear it.
            if (tst_bestorder == null)
            {

                tst_bestorder = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_bestorder);

                
                // GenBestOrder has no underscore, so the whole tag is raised as the event with a
                // null parameter.
                AddButtonToGroup(tst_bestorder, "GenBestOrder", cJTApplicationText.GetMenuText("TBMGenBestOrder"), cJTIconLists.GetMenuIconIndex("JTImageDBSmallForm"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("JTImageDBSmallForm"),"");

            }
            else
            {
                tst_bestorder.Visible = true;
            }


        }


        private void AddImageConfig()
        {
            // Three groups are handled: the viewer toggle on Show, the insert-image button on
            // Home, and a view switch on Show. Each is created on the first call and only re-shown
            // after that.
            if (tst_viewmedia == null)
            {

                tst_viewmedia = new cJTRibbonPageGroup();
                tab_view.Groups.Add(tst_viewmedia);


                bool b_checked = false;

                if (cStartData.ShowWindowsPictureViewer)
                {
                    b_checked = true;
                }


                // The check item's tag "ImageViewer" is raised whole, with "On" or "Off", because
                // check items are never split at an underscore.
                AddCheckBoxToGroup(tst_viewmedia, "ImageViewer", cJTApplicationText.GetMenuText("MViewer"), cJTIconLists.GetMenuIconIndex("JPEGFile"), b_checked);


            }
            else
            {
                tst_viewmedia.Visible = true;
            }


            // NewDBDoc_ImageDB is split on click into event "NewDBDoc" with parameter "ImageDB".
            if (tst_staticeditmedia == null)
            {

                tst_staticeditmedia = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_staticeditmedia);
                AddButtonToGroup(tst_staticeditmedia, "NewDBDoc_ImageDB", cJTApplicationText.GetMenuText("TBMNewImage"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("NewLarge"),"Setter inn et nytt bilde direkte i databasen uten at det opprettes ny snarvei");
            }
            else
            {
                tst_staticeditmedia.Visible = true;
            }

            if (tst_staticviewmedia == null)
            {

                tst_staticviewmedia = new cJTRibbonPageGroup();
                tab_view.Groups.Add(tst_staticviewmedia);
                AddButtonToGroup(tst_staticviewmedia, "ChangeViewType_Image", cJTApplicationText.GetMenuText("TBMChangeViewImage"), -1);
            }
            else
            {
                tst_staticviewmedia.Visible = true;
            }

        }


        /// <summary>
        /// tst_staticviewdocument is never created here, so it is only shown when it already
        /// exists.
        /// </summary>
        private void AddDocumentConfig()
        {
            if (tst_staticeditdocument == null)
            {

                tst_staticeditdocument = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_staticeditdocument);


                // When the "IDAINT" check fails, the full document button set is added. When it
                // passes, the same set is added only if IDAINTAdvanced is true, so the group can
                // be built empty.
                if (!cStartData.CheckModule("IDAINT"))
                {
                    AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocDB", cJTApplicationText.GetMenuText("TBMNewDoc"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("NewLarge"),"Setter inn et nytt dokument direkte i databasen uten at det opprettes ny snarvei");
                    AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocDBNonE", cJTApplicationText.GetMenuText("TBMNewDocNoE"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("NewLarge"),"Setter inn et nytt ikke-elektronisk dokument direkte i databasen uten at det opprettes ny snarvei");
                    AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocLink", cJTApplicationText.GetMenuText("MNewDokLink"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("NewLarge"),"Setter inn en ny dokumentlink");
                    // The check-out path button also needs the "DOKUMENT_AVANSERT" module.
                    if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                    {
                        AddButtonToGroup(tst_staticeditdocument, "SetCheckOutPath", cJTApplicationText.GetMenuText("SetCheckOutPath"), cJTIconLists.GetMenuIconIndex("YellowF"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("YellowF"), "");
                    }
                }
                else
                {
                    if (cStartData.IDAINTAdvanced)
                    {
                        AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocDB", cJTApplicationText.GetMenuText("TBMNewDoc"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("NewLarge"), "Setter inn et nytt dokument direkte i databasen uten at det opprettes ny snarvei");
                        AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocDBNonE", cJTApplicationText.GetMenuText("TBMNewDocNoE"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("NewLarge"), "Setter inn et nytt ikke-elektronisk dokument direkte i databasen uten at det opprettes ny snarvei");
                        AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocLink", cJTApplicationText.GetMenuText("MNewDokLink"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("NewLarge"), "Setter inn en ny dokumentlink");
                        if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
                        {
                            AddButtonToGroup(tst_staticeditdocument, "SetCheckOutPath", cJTApplicationText.GetMenuText("SetCheckOutPath"), cJTIconLists.GetMenuIconIndex("YellowF"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("YellowF"), "");
                        }
                    }
                }


            }
            else
            {
                tst_staticeditdocument.Visible = true;
            }

            if (tst_staticviewdocument != null)
            {
                tst_staticviewdocument.Visible = true;
            }

        }

        private void AddEconomyConfig()
        {
            if (tst_staticediteconomy == null)
            {

                tst_staticediteconomy = new cJTRibbonPageGroup();
                // The caption is fixed text, not a looked-up menu text.
                tst_staticediteconomy.Text = "Eksport";
                tab_explorer.Groups.Add(tst_staticediteconomy);
                // ExportData_Depreciation is split into event "ExportData" with parameter
                // "Depreciation".
                AddButtonToGroup(tst_staticediteconomy, "ExportData_Depreciation", cJTApplicationText.GetMenuText("TBMTransferDep"), cJTIconLists.GetMenuIconIndex("ExportSmall"), true,true,true, cJTIconLists.GetLargeMenuIconIndex("ExportLarge"), "Overfører avskrivningsinformasjon til eksternt system");
            }
            else
            {
                tst_staticediteconomy.Visible = true;
            }
        }


        private void AddPlantConfig()
        {
            if (tst_viewplant == null)
            {

                tst_viewplant = new cJTRibbonPageGroup();
                tst_viewplant.Text = cJTApplicationText.GetMenuText("TBMShowFolders");

                tab_view.Groups.Add(tst_viewplant);

                // The four tags match the types handled in tst_btn_jttst_checkedchanged. Their
                // start state comes from the stored flags through GetBoolForString, so "Y" also
                // counts as checked. Orders and job plan each start a new sub-group.
                AddCheckBoxToGroup(tst_viewplant, "Bestillinger", cJTApplicationText.GetMenuText("TBMOrders"), cJTIconLists.GetMenuIconIndex("BlueF"), GetBoolForString(cStartData.Showorders), true);
                AddCheckBoxToGroup(tst_viewplant, "Arbeidsordrer", cJTApplicationText.GetMenuText("TBMWO"), cJTIconLists.GetMenuIconIndex("BlueF"), GetBoolForString(cStartData.Showworkorders));
                AddCheckBoxToGroup(tst_viewplant, "Jobbplan", cJTApplicationText.GetMenuText("TBMJP"), cJTIconLists.GetMenuIconIndex("BlueF"), GetBoolForString(cStartData.Showjobs), true);
                AddCheckBoxToGroup(tst_viewplant, "Historikk", cJTApplicationText.GetMenuText("TBMHist"), cJTIconLists.GetMenuIconIndex("BlueF"), GetBoolForString(cStartData.Showhistory));

            }
            else
            {
                tst_viewplant.Visible = true;
            }

        }

        private void AddPropertyConfig()
        {
            if (tst_viewproperty == null)
            {

                tst_viewproperty = new cJTRibbonPageGroup();
                tst_viewproperty.Text = cJTApplicationText.GetMenuText("TBMShowFolders");

                tab_view.Groups.Add(tst_viewproperty);

                
                // The tags are split on click into event "Explorer" with parameter "WebView_Off"
                // or "WebView_On". Only the first underscore divides them.
                AddButtonToGroup(tst_viewproperty, "Explorer_WebView_Off", cJTApplicationText.GetMenuText("TBMShowProp"), cJTIconLists.GetMenuIconIndex("BlueF"));
                AddButtonToGroup(tst_viewproperty, "Explorer_WebView_On", cJTApplicationText.GetMenuText("TBMShowWeb"), cJTIconLists.GetMenuIconIndex("BlueF"));



            }
            else
            {
                tst_viewproperty.Visible = true;
            }
        }


        /// <summary>
        /// Switches the ribbon to a module. It hides every explorer group except those named
        /// "tst_edit" and every view group except those named "tst_view", then re-shows or creates
        /// the module's own groups. A null module name is treated as "" so the string tests below
        /// cannot fail.
        /// </summary>
        private void UpdateToolStripForModule(cJTEventArgs ev_args)
        {
            string s_cat = ev_args.EventParameter;
            string s_module = ev_args.EventParameter2;
            if (s_module == null)
            {
                s_module = "";
            }
            // The module is stored before any branch runs, so later object updates such as the
            // job-plan check in UpdateObjectToolbar see it.
            cStartData.CurrentModule = s_module;

            // For a list-grid change, the category comes from the event node when there is one,
            // not from EventParameter.
            if (ev_args.EventType == "ListGridChanged")
            {
                // Without an event node the category from EventParameter is kept.
                if (ev_args.EventNode != null)
                {
                    s_cat = ev_args.EventNode.ObjectCategory;
                }
            }


            if (tab_explorer != null)
            {

                // The foreach cast requires every group on these pages to be a cJTRibbonPageGroup.
                foreach (cJTRibbonPageGroup tst_grp in tab_explorer.Groups)
                {
                    if (tst_grp.Name != "tst_edit")
                    {
                        tst_grp.Visible = false;
                    }
                    
                }
            }

            if(tab_view != null)
            {
                foreach (cJTRibbonPageGroup tst_grp in tab_view.Groups)
                {
                    if (tst_grp.Name != "tst_view")
                    {
                        tst_grp.Visible = false;
                    }
                    
                }
            }

            // Module "Anlegg" adds nothing, so after the hide passes only the fixed groups remain.
            if (s_module == "Anlegg")
            {
               
            }
            else if (s_module == "Eiendomsforhold")
            {
                // Property relations also hide the folder check group, although module switches
                // normally keep groups named "tst_view".
                RemovePropertyView();
            }
            else if (s_cat == "RCMJP" || s_module == "RCMJP")
            {

                // This branch also matches on category, so a list grid whose node category is
                // "RCMJP" gets job packaging under any module not caught by the earlier branches.
                AddToolbarJobPackaging();
            }
            else if (s_module == "Dashboard")
            {
                // The dashboard hides every page, and no later module switch sets them visible
                // again.
                foreach (RibbonPage tst_page in this.Pages)
                {
                    tst_page.Visible = false;
                }
            }
            else if (s_module == "Bilder" || s_module.IndexOf("IMAGES") > -1)
            {
                // IndexOf matches anywhere in the name. For example, a module named "X_IMAGES"
                // selects the image groups like "Bilder" does.
                AddImageConfig();

            }
            else if (s_module == "Dokumenter" || s_module.IndexOf("DOCS") > -1)
            {
                
                // The document branch matches "DOCS" anywhere in the module name, in the same way.
                AddDocumentConfig();
            }
            else if (s_cat == "Search" || s_module == "Search" || s_module == "ShortcutsOLD")
            {
                // Search re-shows both the view-side details group and the edit-side search group.
                AddSearchViews();
                AddSearchEdit();
            }
            else if (s_module == "Admin")
            {
                AddGenerateJobplan();
                // Admin only re-shows or builds the admin group, and that needs tab_admin to
                // exist.
                AddAdminButtons();
            }
            else if (s_module == "Bilag")
            {
                // The voucher export group needs customer id "1000" or "2001" and update rights on
                // "okonomi". Otherwise the module shows only the fixed groups.
                if ((cStartData.CustomerID == "1000" || cStartData.CustomerID == "2001") && cStartData.CheckUpdatePriv("okonomi"))
                {
                    AddEconomyConfig();
                }
            }
            else if (s_module == "MinKalend")
            {
                // My-calendar uses the resource-plan builder with "MyCalendar", the only value
                // that builds a group there.
                AddToolbarForResourcePlan("MyCalendar");
            }
            else if (s_module == "Jobbplan")
            {
                AddToolbarForJobPlan();
            }
            else if (s_module == "Lager")
            {
                AddToolbarForLager();
            }
            else if (s_module == "Fakturering")
            {
                AddToolbarForFakturering();
            }
            else if (s_module == "Kunder")
            {
                AddToolbarForKunder();
            }
            else if (s_module == "KjopSalg")
            {
                AddToolbarForKjopSalg();
            }
            else if (s_module.StartsWith("Initiative"))
            {
                // StartsWith is used, so any module name that begins with "Initiative" lands here.
                AddToolbarForTiltak();
            }
            else if (s_module == "Leiekontrakter")
            {
                AddToolbarForLeiekontrakter();
            }
            else if (s_module == "Grunneiendommer")
            {
                AddToolbarForGroundProperties();
            }
            else if (s_module == "Eiendommer")
            {
                AddToolbarForProperties();
            }
            
            // The shared New button is shown only for modules that have a new-event. Only its
            // first link is toggled.
            if (btn_new != null)
            {
                if (FDVLib.cFunctions.GetNewEventForModule(s_module).Length > 0)
                {
                    if (btn_new.Links.Count > 0)
                    {
                        btn_new.Links[0].Visible = true;                        
                    }

                }
                else
                {
                    if (btn_new.Links.Count > 0)
                    {
                        btn_new.Links[0].Visible = false;                        
                    }
                }
            }

        }


        /// <summary>
        /// Creates the Home page and its fixed groups. They are all named "tst_edit" so that module
        /// and object switches never hide them.
        /// </summary>
        private void explorereditmenu()
        {
            tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetMenuText("MHomeRibbon"));
            this.Pages.Add(tab_explorer);

            tst_edit = new cJTRibbonPageGroup();
            tst_edit.Name = "tst_edit";


            // The Home button is added only for these three app types. The other app types start
            // the group with Search.
            if (cStartData.JTAppType == "JTFDV" || cStartData.JTAppType == "FENRIVIO" || cStartData.JTAppType == "JTFDVBasis")
            {
                AddButtonToGroup(tst_edit, "NavGroupChanged_Minemapper", cJTApplicationText.GetMenuText("MHome"), cJTIconLists.GetMenuIconIndex("HomeSmall"), true,true,true,cJTIconLists.GetLargeMenuIconIndex("HomeLarge"),cJTApplicationText.GetMenuText("ToolTipHome"));
            }

            // Search_EnterSearch is split on click into event "Search" with parameter
            // "EnterSearch".
            AddButtonToGroup(tst_edit, "Search_EnterSearch", cJTApplicationText.GetMenuText("TBMSearch"), cJTIconLists.GetMenuIconIndex("SearchSmall"), true,true,true,cJTIconLists.GetLargeMenuIconIndex("SearchLarge"),cJTApplicationText.GetMenuText("ToolTipSearch"));
            // AddButtonToGroup catches "NewEvent", keeps it in btn_new and adds it hidden.
            // UpdateToolStripForModule decides later whether it shows.
            AddButtonToGroup(tst_edit, "NewEvent", cJTApplicationText.GetMenuText("TBMNew"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("NewLarge"),cJTApplicationText.GetMenuText("ToolTipNew"));
 
            tab_explorer.Groups.Add(tst_edit);

            // Save gets item id 20001. Refresh and Properties get 20002 and 20003 below.
            tst_editsave = new cJTRibbonPageGroup();
            tst_editsave.Name = "tst_edit";

            AddButtonToGroup(tst_editsave, "Save", cJTApplicationText.GetMenuText("TBMSave"), cJTIconLists.GetMenuIconIndex("SaveSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("SaveLarge"),cJTApplicationText.GetMenuText("ToolTipSave"),20001);
 
            tab_explorer.Groups.Add(tst_editsave);

            tst_report = new cJTRibbonPageGroup();
            tst_report.Name = "tst_edit";
            tst_report.Text = cJTApplicationText.GetMenuText("TBMReport");
            tst_report.ShowCaptionButton = false;
            // The report group starts hidden. Because it is named "tst_edit", the switch methods
            // never make it visible either.
            tst_report.Visible = false;

            // Print_Selected is split on click into event "Print" with parameter "Selected".
            AddButtonToGroup(tst_report, "Print_Selected", cJTApplicationText.GetMenuText("MPrint"), cJTIconLists.GetMenuIconIndex("PrintSmall"),true,true,true);
            // The e-mail button is added only when the "OUTLOOK" module check passes.
            if (cStartData.CheckModule("OUTLOOK"))
            {
                AddButtonToGroup(tst_report, "SendEMail", cJTApplicationText.GetMenuText("MEMail"), cJTIconLists.GetMenuIconIndex("EMail"));
            }
            tab_explorer.Groups.Add(tst_report);

            tst_refreshview = new cJTRibbonPageGroup();
            tst_refreshview.Name = "tst_edit";

            AddButtonToGroup(tst_refreshview, "Refresh", cJTApplicationText.GetMenuText("MRefresh"), cJTIconLists.GetMenuIconIndex("RefreshSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("RefreshLarge"), cJTApplicationText.GetMenuText("ToolTipRefresh"), 20002);

            tab_explorer.Groups.Add(tst_refreshview);
            
            // The properties button uses tag "Get", which has no underscore and so raises event
            // "Get" with a null parameter.
            tst_editobj = new cJTRibbonPageGroup();
            tst_editobj.Name = "tst_edit";

            AddButtonToGroup(tst_editobj, "Get", cJTApplicationText.GetMenuText("MProperties"), cJTIconLists.GetMenuIconIndex("PropSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("PropLarge"),cJTApplicationText.GetMenuText("ToolTipGet"),20003);

 
            tab_explorer.Groups.Add(tst_editobj);



        }

        /// <summary>
        /// Enables the job buttons by the selected node's system status and category type. Every
        /// tag in tst_editjob must be a string, because the cast to string throws on a cJTMenuEvent
        /// tag.
        /// </summary>
        private void UpdateJobEditToolbar(cNodeType popupnode)
        {
            // The group is made visible, then each button is enabled by rule. tst_editjob must
            // already exist, which UpdateObjectToolbar ensures by calling AddJobEditToolbar first.
            tst_editjob.Visible = true;


            foreach (BarItemLink tst_item in tst_editjob.ItemLinks)
            {
                BarItem button = tst_item.Item;

                string s_btntag = ((string)button.Tag);


                if (s_btntag == "JobEvent_Plan" || s_btntag == "JobEvent_PlanAndEdit")
                {
                    // Planning is allowed when status is "B" or the second category type is "C".
                    // For example, status "P" with type "J" is disabled.
                    if (popupnode.SystemStatus == "B" || popupnode.ObjectCatType2 == "C")
                    {
                        button.Enabled = true;
                    }
                    else
                    {
                        button.Enabled = false;
                    }
                }
                else if (s_btntag == "JobEvent_Execute" || s_btntag == "JobEvent_ExecuteAndEdit")
                {
                    // && binds tighter than ||. Execution is allowed for planned nodes that are
                    // not history, or for "B" nodes when the "AllowExecutionOfNotPlannedJobs"
                    // parameter is set.
                    if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY"
                        || (popupnode.SystemStatus == "B" && cStartData.GetJTParameterBool("AllowExecutionOfNotPlannedJobs")))
                    {
                        // Example: status "P" on a non-history node enables execution. Status "B"
                        // enables it only when the parameter is true.
                        button.Enabled = true;
                    }
                    else
                    {
                        button.Enabled = false;
                    }
                }
                else if (s_btntag == "JobEvent_ExecutePartly")
                {
                    // Partial execution uses only the first half of the execute rule. There is no
                    // parameter override for status "B".
                    if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY")
                    {
                        button.Enabled = true;
                    }
                    else
                    {
                        button.Enabled = false;
                    }
                }
                else if (s_btntag == "JobEvent_NotExecuted")
                {
                    // Not-executed is disabled for type "J" or for history nodes and enabled for
                    // every other node.
                    if (popupnode.ObjectCatType2 == "J" || popupnode.NodeType == "HISTORY")
                    {
                        button.Enabled = false;
                    }
                    else
                    {
                        button.Enabled = true;
                    }
                }
                else if (s_btntag == "Print_SelectedWorkOrder")
                {
                    // Printing is always enabled for planned non-history nodes. Otherwise only
                    // types "B" and "F" block it, so status "X" with type "Z" stays enabled.
                    if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY")
                    {
                        button.Enabled = true;
                    }
                    else
                    {
                        if (popupnode.ObjectCatType2 == "B" || popupnode.ObjectCatType2 == "F")
                        {
                            button.Enabled = false;
                        }
                        else
                        {
                            button.Enabled = true;
                        }
                    }
                }
                else if (s_btntag == "SendWorkOrderEMail")
                {
                    // E-mail follows the print rule, except that in the last case
                    // cJob.ManualEmailIsDefined decides from node code, type and status.
                    if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY")
                    {
                        button.Enabled = true;
                    }
                    else
                    {
                        if (popupnode.ObjectCatType2 == "B" || popupnode.ObjectCatType2 == "F")
                        {
                            button.Enabled = false;
                        }
                        else
                        {
                            if (cJob.ManualEmailIsDefined(popupnode.NodeCode, popupnode.ObjectCatType2, popupnode.SystemStatus))
                            {
                                button.Enabled = true;
                            }
                            else
                            {
                                button.Enabled = false;
                            }
                        }
                    }
                }
                else if (s_btntag == "Delete")
                {
                    // Delete is blocked only for status "B". Buttons with a tag not listed above
                    // keep their current enabled state.
                    if (popupnode.SystemStatus == "B")
                    {
                        button.Enabled = false;
                    }
                    else
                    {
                        button.Enabled = true;
                    }
                }

            }

        }


        private void RemovePropertyView()
        {
            // Hides the folder check group only if explorerviewmenu built it. On other window
            // types the call does nothing.
            if (tst_showfoldersview != null)
            {
                tst_showfoldersview.Visible = false;
            }
        }


        private void RemoveDocRelView()
        {
            // Hides the document-relation group if it exists. UpdateObjectToolbar uses it before
            // re-adding the group for deeper "K" nodes.
            if (tst_editadddocrel != null)
            {
                tst_editadddocrel.Visible = false;
            }
        }



        private void AddGridEdit()
        {
            if (tst_editgrid == null)
            {

                tst_editgrid = new cJTRibbonPageGroup();
                tst_editgrid.Text = cJTApplicationText.GetMenuText("TBMDataEdit");
                
                // The Name "tst_edit" keeps the grid group visible through both hide passes once
                // it is built.
                tst_editgrid.Name = "tst_edit";

                tab_explorer.Groups.Add(tst_editgrid);

                // InsertRow and DeleteRow start new groups, while CopyRow and CopyField sit beside
                // InsertRow.
                AddButtonToGroup(tst_editgrid, "Save", cJTApplicationText.GetMenuText("TBMSave"), cJTIconLists.GetMenuIconIndex("SaveSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("SaveLarge"), null);
                AddButtonToGroup(tst_editgrid, "InsertRow", cJTApplicationText.GetMenuText("InsertRow"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true);
                AddButtonToGroup(tst_editgrid, "CopyRow", cJTApplicationText.GetMenuText("CopyRow"), cJTIconLists.GetMenuIconIndex("Copy"), true, true, false);
                AddButtonToGroup(tst_editgrid, "CopyField", cJTApplicationText.GetMenuText("CopyField"), cJTIconLists.GetMenuIconIndex("Copy"), true, true, false);
                AddButtonToGroup(tst_editgrid, "DeleteRow", cJTApplicationText.GetMenuText("DeleteRow"), cJTIconLists.GetMenuIconIndex("DeleteSmall"), true, true, true);
            }
            else
            {
                tst_editgrid.Visible = true;
            }
        }

        private void AddSearchEdit()
        {
            // Nothing is built or shown when the "TEKOK" module check returns true.
            if (!cStartData.CheckModule("TEKOK"))
            {
                if (tst_editsearch == null)
                {

                    tst_editsearch = new cJTRibbonPageGroup();
                    tst_editsearch.Text = "";
                    // The Name "tst_editmodule" keeps this group through object changes, but
                    // module switches hide it.
                    tst_editsearch.Name = "tst_editmodule";

                    tab_explorer.Groups.Add(tst_editsearch);

                    AddButtonToGroup(tst_editsearch, "Search_EditSearchData", cJTApplicationText.GetMenuText("TBMEditData"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true);

                    AddButtonToGroup(tst_editsearch, "Search_ShowDetails", cJTApplicationText.GetMenuText("MSearch_ShowDetails"), cJTIconLists.GetMenuIconIndex("PropSmall"), true, true, true);

                }
                else
                {
                    tst_editsearch.Visible = true;
                }
            }

        }



        private void AddPropertyEdit()
        {
            // The map group has no Name, so both hide passes clear it. Object updates for
            // categories "R" and "EIENDOM" bring it back.
            if (tst_editwarrant == null)
            {

                tst_editwarrant = new cJTRibbonPageGroup();
                tst_editwarrant.Text = cJTApplicationText.GetMenuText("TBMMapFunctions");
                tab_explorer.Groups.Add(tst_editwarrant);

                
                // The tags are split into event "Map" with the action as the parameter, for
                // example "ConnectToMapObject".
                AddButtonToGroup(tst_editwarrant, "Map_ConnectToMapObject", cJTApplicationText.GetMenuText("TBMMapConnect"), cJTIconLists.GetMenuIconIndex("BlueF"),true,true,true);

                AddButtonToGroup(tst_editwarrant, "Map_ShowMapObject", cJTApplicationText.GetMenuText("TBMMapShow"), cJTIconLists.GetMenuIconIndex("BlueF"),true,true,true);

               
                AddButtonToGroup(tst_editwarrant, "Map_DeleteLinkToMapObject", cJTApplicationText.GetMenuText("TBMMapDeleteRel"), cJTIconLists.GetMenuIconIndex("BlueF"),true,true,true);


            }
            else
            {
                tst_editwarrant.Visible = true;
            }
        }

        private void AddUserEditToolbar(cNodeType thisnode)
        {
        }

        private void AddProfileEditToolbar(cNodeType thisnode)
        {
        }

        private void AddJobEditToolbar()
        {
            // Skipped when tab_explorer is null, as for window types whose constructor branch
            // creates no page.
            if (tab_explorer != null)
            {
                if (tst_editjob == null)
                {

                    tst_editjob = new cJTRibbonPageGroup();

                    // The caption comes from the user-message texts, not the menu texts.
                    tst_editjob.Text = cJTApplicationText.GetUserMessage("MJobHandle");
 
                    tab_explorer.Groups.Add(tst_editjob);



                    // The quick plan, quick execution and partial execution buttons each depend on
                    // a start-up flag. The other buttons are always added, and
                    // UpdateJobEditToolbar later enables them per node.
                    if (cStartData.AllowQuickPlan)
                    {
                    AddButtonToGroup(tst_editjob, "JobEvent_Plan", cJTApplicationText.GetMenuText("TBMPlan"), cJTIconLists.GetMenuIconIndex("Plan"), true, true, true);
                    }

                    // JobEvent_PlanAndEdit is split into event "JobEvent" with parameter
                    // "PlanAndEdit".
                    AddButtonToGroup(tst_editjob, "JobEvent_PlanAndEdit", cJTApplicationText.GetMenuText("TBMPlanEdit"), cJTIconLists.GetMenuIconIndex("PlanAndEdit"));


                    if (cStartData.AllowQuickExecution)
                    {
                    AddButtonToGroup(tst_editjob, "JobEvent_Execute", cJTApplicationText.GetMenuText("TBMExecute"), cJTIconLists.GetMenuIconIndex("Execute"), true, true, true);
                    }

                    AddButtonToGroup(tst_editjob, "JobEvent_ExecuteAndEdit", cJTApplicationText.GetMenuText("TBMExecuteEdit"), cJTIconLists.GetMenuIconIndex("ExecuteAndEdit"));

                    if (cStartData.AllowPartialExecution)
                    {
                        AddButtonToGroup(tst_editjob, "JobEvent_ExecutePartly", cJTApplicationText.GetMenuText("TBMExecutePartly"),cJTIconLists.GetMenuIconIndex("Execute"),true,true,true);
                    }

                    AddButtonToGroup(tst_editjob, "JobEvent_NotExecuted", cJTApplicationText.GetMenuText("TBMNotExecuted"), cJTIconLists.GetMenuIconIndex("Execute"));
                    AddButtonToGroup(tst_editjob, "Print_SelectedWorkOrder", cJTApplicationText.GetMenuText("TBMPrintWO"), cJTIconLists.GetMenuIconIndex("PrintSmall"), true, true, true);
                    // The work-order e-mail button needs the "OUTLOOK" module check.
                    if (cStartData.CheckModule("OUTLOOK"))
                    {
                        AddButtonToGroup(tst_editjob, "SendWorkOrderEMail", cJTApplicationText.GetMenuText("TBMSendEMailWO"), cJTIconLists.GetMenuIconIndex("EMail"));
                    }

                }
                else
                {
                    tst_editjob.Visible = true;
                }

            }
        }

        private void AddDocRelToolbar()
        {
            // Needs at least one of the "DOKUMENT" or "MEDIA" modules. Each module adds its own
            // pair of buttons, and the set is fixed on the first build.
            if (cStartData.CheckModule("DOKUMENT") || cStartData.CheckModule("MEDIA"))
            {
                if (tst_editadddocrel == null)
                {

                    tst_editadddocrel = new cJTRibbonPageGroup();

                    tst_editadddocrel.Text = cJTApplicationText.GetUserMessage("MDocRel");

                    tab_explorer.Groups.Add(tst_editadddocrel);

                    if (cStartData.CheckModule("DOKUMENT"))
                    {
                        // NewRel_Doc is split into event "NewRel" with parameter "Doc".
                        // NewRel_DocFromDB gives parameter "DocFromDB".
                        AddButtonToGroup(tst_editadddocrel, "NewRel_Doc", cJTApplicationText.GetMenuText("MNewDocRel"), cJTIconLists.GetMenuIconIndex("DocSmall"), true, true, true);
                        AddButtonToGroup(tst_editadddocrel, "NewRel_DocFromDB", cJTApplicationText.GetMenuText("MNewDocRelFromDB"), cJTIconLists.GetMenuIconIndex("DocSmall"));
                    }
                    if (cStartData.CheckModule("MEDIA"))
                    {
                        AddButtonToGroup(tst_editadddocrel, "NewRel_Image", cJTApplicationText.GetMenuText("MNewImageRel"), cJTIconLists.GetMenuIconIndex("PhotoSmall"), true, true, true);

                        AddButtonToGroup(tst_editadddocrel, "NewRel_ImageFromDB", cJTApplicationText.GetMenuText("MNewImageRelFromDB"), cJTIconLists.GetMenuIconIndex("PhotoSmall"));
                    }
                }
                else
                {
                    tst_editadddocrel.Visible = true;
                }


            }

        }

        private void AddEquipEditToolbar(cNodeType activenode)
        {
            // The "JTEiendom" app type gets a map group. Other types get a move-individual group
            // only when the node has IndividualFollowUp "J".
            if (cStartData.JTAppType == "JTEiendom")
            {
                if (tst_editequip == null)
                {

                    tst_editequip = new cJTRibbonPageGroup();

                    // The caption button is turned off for the map group.
                    tst_editequip.ShowCaptionButton = false;


                    tab_explorer.Groups.Add(tst_editequip);

                    AddButtonToGroup(tst_editequip, "ShowMap", cJTApplicationText.GetMenuText("TBMShowMap"), cJTIconLists.GetMenuIconIndex("WebVisning"), true, true, true);
                }
                else
                {
                    tst_editequip.Visible = true;
                }
            }
            else
            {
                // activenode is read only in this branch. The "JTEiendom" branch never touches it.
                if (activenode.IndividualFollowUp == "J")
                {
                    if (tst_editindivid == null)
                    {

                        tst_editindivid = new cJTRibbonPageGroup();


                        tab_explorer.Groups.Add(tst_editindivid);

                        AddButtonToGroup(tst_editindivid, "MoveIndivid_MoveToStore", cJTApplicationText.GetMenuText("TBMMoveInd"), cJTIconLists.GetMenuIconIndex("PropSmall"), true, true, false);
                    }
                    else
                    {
                        tst_editindivid.Visible = true;
                    }
                }
            }
        }

        private void AddIndividEditToolbar(cNodeType activenode)
        {
            // Category "C" gets move and new-part buttons. Category "U" with follow-up "J" gets a
            // group that can also relate from store. Any other node gets nothing.
            if ((activenode.ObjectCategory == "U" && activenode.IndividualFollowUp == "J") || activenode.ObjectCategory == "C")
            {
                if (activenode.ObjectCategory == "C")
                {
                    if (tst_editindivid_ind == null)
                    {
                    
                        tst_editindivid_ind = new cJTRibbonPageGroup();
                    

                        tab_explorer.Groups.Add(tst_editindivid_ind);

                        AddButtonToGroup(tst_editindivid_ind, "MoveIndivid_MoveToStore", cJTApplicationText.GetMenuText("TBMMoveInd"), cJTIconLists.GetMenuIconIndex("PropSmall"), true, true,false);
                        AddButtonToGroup(tst_editindivid_ind, "MoveIndivid_MoveToPlant", cJTApplicationText.GetMenuText("TBMMoveIndPlant"), cJTIconLists.GetMenuIconIndex("PropSmall"), true, true,false);
                        AddButtonToGroup(tst_editindivid_ind, "New_Individ", cJTApplicationText.GetMenuText("TBMIndPart"), cJTIconLists.GetMenuIconIndex("PropSmall"), true, true,false);
                    }
                    else
                    {
                        tst_editindivid_ind.Visible = true;
                    }


                    // Moving is disabled for "SUBIND" individuals and is re-checked on every
                    // selection. The group is reused, so its enabled state would otherwise be
                    // stale.
                    foreach (BarItemLink tst_item in tst_editindivid_ind.ItemLinks)
                    {
                        BarItem button = tst_item.Item;

                        // The cast to string holds because every button in this group was added
                        // above with a plain string tag.
                        string s_tag = ((string)button.Tag);

                        if (s_tag == "MoveIndivid_MoveToStore" || s_tag == "MoveIndivid_MoveToPlant")
                        {
                            if (activenode.ObjectCatType == "SUBIND")
                            {
                                button.Enabled = false;
                            }
                            else
                            {
                                button.Enabled = true;
                            }
                        }
                    }

                }
                else if (activenode.ObjectCategory == "U" && activenode.IndividualFollowUp == "J")
                {
                    if (tst_editindivid_eq == null)
                    {

                        tst_editindivid_eq = new cJTRibbonPageGroup();

                        tab_explorer.Groups.Add(tst_editindivid_eq);
                        AddButtonToGroup(tst_editindivid_eq, "MoveIndivid_RelateFromStore", cJTApplicationText.GetMenuText("TBMMoveIndFromStore"), cJTIconLists.GetMenuIconIndex("PropSmall"), true, true, false);
                        AddButtonToGroup(tst_editindivid_eq, "MoveIndivid_MoveToStore", cJTApplicationText.GetMenuText("TBMMoveInd"), cJTIconLists.GetMenuIconIndex("PropSmall"), true, true, false);
                        AddButtonToGroup(tst_editindivid_eq, "MoveIndivid_MoveToPlant", cJTApplicationText.GetMenuText("TBMMoveIndPlant"), cJTIconLists.GetMenuIconIndex("PropSmall"), true, true, false);

                    }
                    else
                    {
                        tst_editindivid_eq.Visible = true;
                    }
                }
            }
        }

        private void AddDocumentEditToolbar()
        {
            // The show button is added on the first build. On later calls the static document
            // group is re-shown too, and for category "D" the AddDocumentConfig call that follows
            // does the same.
            if (tst_editdocument == null)
            {

                tst_editdocument = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_editdocument);

                AddButtonToGroup(tst_editdocument, "ShowObject", cJTApplicationText.GetMenuText("TBMShowDoc"), cJTIconLists.GetMenuIconIndex("DocSmall"),true,true,true);
            }
            else
            {
                if (tst_staticeditdocument != null)
                {
                    tst_staticeditdocument.Visible = true;
                }
                tst_editdocument.Visible = true;
            }
        }

        private void AddDocFolderEditToolbar()
        {
        }

        private void AddDocFolderDepEditToolbar()
        {
        }

        private void AddImageEditToolbar()
        {
            // The image variant follows the document one: on reuse it also re-shows the static
            // media group.
            if (tst_editimage == null)
            {

                tst_editimage = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_editimage);


                AddButtonToGroup(tst_editimage, "ShowObject", cJTApplicationText.GetMenuText("TBMShowImage"), cJTIconLists.GetMenuIconIndex("PhotoSmall"),true,true,true);
            }
            else
            {
                if (tst_staticeditmedia != null)
                {
                    tst_staticeditmedia.Visible = true;
                }
                tst_editimage.Visible = true;
            }
        }

        private void AddImageFolderEditToolbar()
        {
            if (tst_editimgfolder == null)
            {

                tst_editimgfolder = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_editimgfolder);
                AddButtonToGroup(tst_editimgfolder, "NewFolder_Image", cJTApplicationText.GetMenuText("TBMNewFolder"), cJTIconLists.GetMenuIconIndex("YellowF"), true, true, true);
                // Passing -1 as the large icon keeps the small style while still giving the button
                // a hint.
                AddButtonToGroup(tst_editimgfolder, "NewRel_Image", cJTApplicationText.GetMenuText("TBMNewImage2"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, false,-1,"Setter inn nytt bilder i databasen og oppretter ny snarvei til bildet i aktiv mappe");
            }
            else
            {
                if (tst_staticeditmedia != null)
                {
                    tst_staticeditmedia.Visible = true;
                }
                tst_editimgfolder.Visible = true;
            }
        }

        private void AddEconomyEditToolbar(cNodeType thisnode)
        {
            // Only re-shows the static economy group that AddEconomyConfig creates. Until then the
            // call shows nothing.
            if (tst_staticediteconomy != null)
            {
                tst_staticediteconomy.Visible = true;
            }
        }

        private void AddImageFolderDepEditToolbar()
        {

            if (tst_editimgfolder_dep == null)
            {

                tst_editimgfolder_dep = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_editimgfolder_dep);
                AddButtonToGroup(tst_editimgfolder_dep, "NewFolder_DepI", cJTApplicationText.GetMenuText("TBMNewFolder"), cJTIconLists.GetMenuIconIndex("YellowF"), true, true, true);
                // New_Image is split into event "New" with parameter "Image".
                AddButtonToGroup(tst_editimgfolder_dep, "New_Image", cJTApplicationText.GetMenuText("TBMNewImage2"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, false,-1,"Setter inn nytt bilder i databasen og oppretter ny snarvei til bildet i aktiv mappe");
            }
            else
            {
                if (tst_staticeditmedia != null)
                {
                    tst_staticeditmedia.Visible = true;
                }
                tst_editimgfolder_dep.Visible = true;
            }

        }

        private void AddToolbarForLOVSelect(bool b_ok)
        {
            // Several dialog builders share tst_lovselect. Each constructor branch calls one of
            // them once, so that first call decides the buttons.
            if (tst_lovselect == null)
            {

                tst_lovselect = new cJTRibbonPageGroup();
                // "tst_lovselect" is on the keep list of UpdateObjectToolbar.
                tst_lovselect.Name = "tst_lovselect";

                tab_explorer.Groups.Add(tst_lovselect);

                AddButtonToGroup(tst_lovselect, "Cancel", cJTApplicationText.GetMenuText("MCancel"), cJTIconLists.GetMenuIconIndex("BlueF"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"),cJTApplicationText.GetMenuText("ToolTipCancel"));
                // With b_ok false, as for the execute-work-order window, the group holds only
                // Cancel.
                if (b_ok)
                {
                    AddButtonToGroup(tst_lovselect, "OK", cJTApplicationText.GetMenuText("TBMReturnObjects"), cJTIconLists.GetMenuIconIndex("LinkSmall"), true, true, true,cJTIconLists.GetLargeMenuIconIndex("LinkLarge"),cJTApplicationText.GetMenuText("ToolTipExitReturn"));
                }
            }
            else
            {
                tst_lovselect.Visible = true;
            }

        }

        private void AddToolbarForExternalList()
        {
            if (tst_lovselect == null)
            {

                tst_lovselect = new cJTRibbonPageGroup();
                tst_lovselect.Name = "tst_lovselect";

                tab_explorer.Groups.Add(tst_lovselect);
                // Close has no underscore, so it raises event "Close" with a null parameter.
                AddButtonToGroup(tst_lovselect, "Close", cJTApplicationText.GetMenuText("CLOSE"), cJTIconLists.GetMenuIconIndex("BlueF"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), cJTApplicationText.GetMenuText("ToolTipCancel"));

            }
            else
            {
                tst_lovselect.Visible = true;
            }

        }

        /// <summary>
        /// A new local group is created on every call, which is unlike the other builders that
        /// reuse a field.
        /// </summary>
        private void AddToolbarForListRep()
        {
            cJTRibbonPageGroup tst_lovselect;

            tst_lovselect = new cJTRibbonPageGroup();
            tst_lovselect.Name = "tst_lovselect";

            tab_explorer.Groups.Add(tst_lovselect);
            AddButtonToGroup(tst_lovselect, "Print", cJTApplicationText.GetMenuText("MPrint"), cJTIconLists.GetMenuIconIndex("Print"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("PrintLarge"), cJTApplicationText.GetMenuText("ToolTipPrint"));
            AddButtonToGroup(tst_lovselect, "ExportToExcel", cJTApplicationText.GetMenuText("ExportToExcel"), cJTIconLists.GetMenuIconIndex("Excel"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("ExcelLarge"), cJTApplicationText.GetMenuText("ToolTipPrintAllExcel"));
            AddButtonToGroup(tst_lovselect, "SaveListLayout", cJTApplicationText.GetMenuText("SaveListLayout"), cJTIconLists.GetMenuIconIndex("Save"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("SaveLarge"),"");
            AddButtonToGroup(tst_lovselect, "RemoveSavedLayout", cJTApplicationText.GetMenuText("RemoveSavedLayout"), cJTIconLists.GetMenuIconIndex("Delete"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("Delete"), "");
        }

        private void AddToolbarForFormWindow()
        {
            // For "FORMSTD" windows tst_editsave is still null, so an unnamed save group is built.
            // In the explorer it already exists from explorereditmenu and is only re-shown.
            if (tst_editsave == null)
            {

                tst_editsave = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_editsave);

                AddButtonToGroup(tst_editsave, "Save", cJTApplicationText.GetMenuText("TBMSave"), cJTIconLists.GetMenuIconIndex("SaveSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("SaveLarge"),"Lagrer endringer i aktivt detaljbilde");
            }
            else
            {
                tst_editsave.Visible = true;
            }

        }

        private void AddToolbarForLOVMDB()
        {
            // This and the other dialog builders below create the shared group without a Name.
            if (tst_lovselect == null)
            {

                tst_lovselect = new cJTRibbonPageGroup();

                tab_explorer.Groups.Add(tst_lovselect);
                AddButtonToGroup(tst_lovselect, "Cancel", cJTApplicationText.GetMenuText("MCancel"), cJTIconLists.GetMenuIconIndex("BlueF"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), cJTApplicationText.GetMenuText("ToolTipCancel"));
                AddButtonToGroup(tst_lovselect, "OK", cJTApplicationText.GetMenuText("MExitReturn"), cJTIconLists.GetMenuIconIndex("LinkSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("LinkLarge"), cJTApplicationText.GetMenuText("ToolTipExitReturn"));
            }
            else
            {
                tst_lovselect.Visible = true;
            }

        }

        private void AddToolbarForLOVJTDocS()
        {
            if (tst_lovselect == null)
            {

                tst_lovselect = new cJTRibbonPageGroup(); 
           

                tab_explorer.Groups.Add(tst_lovselect);
                AddButtonToGroup(tst_lovselect, "Cancel", cJTApplicationText.GetMenuText("MCancel"), cJTIconLists.GetMenuIconIndex("BlueF"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), cJTApplicationText.GetMenuText("ToolTipCancel"));
                AddButtonToGroup(tst_lovselect, "OK", cJTApplicationText.GetMenuText("MExitReturn"), cJTIconLists.GetMenuIconIndex("LinkSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("LinkLarge"), cJTApplicationText.GetMenuText("ToolTipDocExitReturn"));
            }
            else
            {
                tst_lovselect.Visible = true;
            }



            // The revisions group is added only with the "REVISJON" module. Without it the field
            // stays null and the check runs again on the next call.
            if (tst_lovshowrevisions == null)
            {
                if (cStartData.CheckModule("REVISJON"))
                {
                    tst_lovshowrevisions = new cJTRibbonPageGroup();
                    tab_explorer.Groups.Add(tst_lovshowrevisions);
                    AddButtonToGroup(tst_lovshowrevisions, "ShowRevisions", cJTApplicationText.GetMenuText("MShowRevs"), cJTIconLists.GetMenuIconIndex("BlueF"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("ViewRevLarge"), cJTApplicationText.GetMenuText("ToolTipShowRevisions"));
                }
            }
            else
            {
                tst_lovshowrevisions.Visible = true;
            }
        }

        private void AddToolbarForEditor()
        {
            if (tst_lovselect == null)
            {

                tst_lovselect = new cJTRibbonPageGroup();

                tab_explorer.Groups.Add(tst_lovselect);
                AddButtonToGroup(tst_lovselect, "Cancel", cJTApplicationText.GetMenuText("MCancel"), cJTIconLists.GetMenuIconIndex("BlueF"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), cJTApplicationText.GetMenuText("ToolTipCancel"));
                // OK carries a save-and-close caption, but ItemClick still raises the plain event
                // "OK".
                AddButtonToGroup(tst_lovselect, "OK", cJTApplicationText.GetMenuText("MSaveAndClose"), cJTIconLists.GetMenuIconIndex("Save"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("SaveLarge"), cJTApplicationText.GetMenuText("ToolTipSave"));
            }
            else
            {
                tst_lovselect.Visible = true;
            }

        }

        private void AddToolbarForJobPlan()
        {
            // Nothing is built or shown when the "TEKOK" module check returns true.
            if (!cStartData.CheckModule("TEKOK"))
            {


                if (tst_jobplan == null)
                {

                    tst_jobplan = new cJTRibbonPageGroup();
                    // The Name "tst_jp" is on neither keep list, so module and object switches
                    // hide this group.
                    tst_jobplan.Name = "tst_jp";

                    tab_explorer.Groups.Add(tst_jobplan);

                    AddButtonToGroup(tst_jobplan, "JobPlan_GenJobPlan", cJTApplicationText.GetMenuText("TBMGenJobPlan"), cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), "");

                }
                else
                {
                    tst_jobplan.Visible = true;
                }

                // The two calendar buttons need the "RESSURS" module.
                if (cStartData.CheckModule("RESSURS"))
                {
                    if (tst_resourceplan == null)
                    {

                        tst_resourceplan = new cJTRibbonPageGroup();
                        tst_resourceplan.Name = "tst_jp";

                        tab_explorer.Groups.Add(tst_resourceplan);

                        // ShowResources_AVDJOBS is split into event "ShowResources" with parameter
                        // "AVDJOBS".
                        AddButtonToGroup(tst_resourceplan, "ShowResources_ShowJobs", cJTApplicationText.GetMenuText("WOCalendar"), cJTIconLists.GetMenuIconIndex("CalendarSmall"), false, true, false, cJTIconLists.GetLargeMenuIconIndex("CalendarLarge"), "");
                        AddButtonToGroup(tst_resourceplan, "ShowResources_AVDJOBS", cJTApplicationText.GetMenuText("MCalenderDep"), cJTIconLists.GetMenuIconIndex("CalendarLevelSmall"), false, true, false, cJTIconLists.GetLargeMenuIconIndex("CalendarLevelLarge"), "");

                    }
                    else
                    {
                        tst_resourceplan.Visible = true;
                    }
                }
            }



        }

        private void AddToolbarForLager()
        {
            // Built or shown only when the "ORCLR12" module check returns false.
            if (!cStartData.CheckModule("ORCLR12"))
            {
                if (tst_lager == null)
                {

                    tst_lager = new cJTRibbonPageGroup();
                    tst_lager.Name = "tst_lager";

                    tab_explorer.Groups.Add(tst_lager);

                    // LagerUttak and LagerMottak have no underscore, so each raises its own name
                    // as the event.
                    AddButtonToGroup(tst_lager, "LagerUttak", cJTApplicationText.GetMenuText("NEWLAGERUTTAK"), cJTIconLists.GetMenuIconIndex("New"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("NewLarge"),"");
                    AddButtonToGroup(tst_lager, "LagerMottak", cJTApplicationText.GetMenuText("NEWLAGERMOTTAK"), cJTIconLists.GetMenuIconIndex("New"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("NewLarge"), "");
                }
                else
                {
                    tst_lager.Visible = true;
                }

            }

        }

        private void AddToolbarForFakturering()
        {
            if (tst_fakt == null)
            {

                tst_fakt = new cJTRibbonPageGroup();
                // The group is added with no buttons. Its Name "tst_editmodule" keeps it through
                // object changes.
                tst_fakt.Name = "tst_editmodule";

                tab_explorer.Groups.Add(tst_fakt);
                
            }
            else
            {
                tst_fakt.Visible = true;
            }

        }


        private void AddToolbarForKjopSalg()
        {
            if (tst_kjop == null)
            {

                tst_kjop = new cJTRibbonPageGroup();
                tst_kjop.Name = "tst_editmodule";

                tab_explorer.Groups.Add(tst_kjop);



                // New_PROTRANSS is split into event "New" with parameter "PROTRANSS". The purchase
                // button gives "PROTRANSK".
                AddButtonToGroup(tst_kjop, "New_PROTRANSS", "Registrer nytt salg av eiendom", cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), "");
                AddButtonToGroup(tst_kjop, "New_PROTRANSK", "Registrer nytt kjøp av eiendom", cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), "");

            }
            else
            {
                tst_kjop.Visible = true;
            }

        }

        /// <summary>
        /// This only re-shows a group created elsewhere. If tst_tiltak is still null, it does
        /// nothing.
        /// </summary>
        private void AddToolbarForTiltak()
        {
            if (tst_tiltak != null)
            {
                tst_tiltak.Visible = true;
            }
        }

        private void AddToolbarForKunder()
        {
            if (tst_kunde == null)
            {

                tst_kunde = new cJTRibbonPageGroup();
                tst_kunde.Name = "tst_editmodule";

                tab_explorer.Groups.Add(tst_kunde);

                // New_ECOREP is split into event "New" with parameter "ECOREP".
                AddButtonToGroup(tst_kunde, "New_ECOREP", "Ny kunde/kontakt", cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("NewLarge"), "");
            }
            else
            {
                tst_kunde.Visible = true;
            }

        }

        private void AddToolbarForLeiekontrakter()
        {
            if (tst_leie == null)
            {

                tst_leie = new cJTRibbonPageGroup();
                tst_leie.Name = "tst_editmodule";

                tab_explorer.Groups.Add(tst_leie);

                // The captions here come from the user-message texts.
                AddButtonToGroup(tst_leie, "UpdateRoomStatus", cJTApplicationText.GetUserMessage("UpdateRentalStatus"), cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), "");
                AddButtonToGroup(tst_leie, "ShowPriceListForRentalObjects", cJTApplicationText.GetUserMessage("ShowPriceList"), cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), "");
                AddButtonToGroup(tst_leie, "AllMarketPrices", cJTApplicationText.GetUserMessage("AllMarketPrices"), cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), "");

                // The regulation buttons need the "REGULERING" module, and the settlement button
                // needs "AVREGNING".
                if (cStartData.CheckModule("REGULERING"))
                {
                    AddButtonToGroup(tst_leie, "RegulationWarning", cJTApplicationText.GetUserMessage("RegulationWarning"), cJTIconLists.GetMenuIconIndex("ConciliationReloadSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("ConciliationReloadLarge"), "");
                    AddButtonToGroup(tst_leie, "RegulationRentUpdate", cJTApplicationText.GetUserMessage("RegulationRentUpdate"), cJTIconLists.GetMenuIconIndex("ConciliationReloadSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("ConciliationReloadLarge"), "");
                }
                if (cStartData.CheckModule("AVREGNING"))
                {
                    AddButtonToGroup(tst_leie, "SettlementMainView", cJTApplicationText.GetUserMessage("SettlementMainView"), cJTIconLists.GetMenuIconIndex("CoinSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("CoinLarge"), "");
                }
            }
            else
            {
                tst_leie.Visible = true;
            }

        }

        private void AddToolbarForGroundProperties()
        {
            if (groundPropertiesRibbonPageGroup == null)
            {

                groundPropertiesRibbonPageGroup = new cJTRibbonPageGroup();
                // The sync tag has no underscore, so it is raised whole as the event. The button
                // is linked before the group joins tab_explorer.
                AddButtonToGroup(groundPropertiesRibbonPageGroup, "SyncWithMatrikkelen", cJTApplicationText.GetMenuText("SyncWithMatrikkelen"), cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), cJTApplicationText.GetMenuText("ToolTipSyncWithMatrikkelen"));
                tab_explorer.Groups.Add(groundPropertiesRibbonPageGroup);

            }
            else
            {
                groundPropertiesRibbonPageGroup.Visible = true;
            }
        }

        private void AddToolbarForProperties()
        {
            // Same sync button as the ground-property group, but in its own group for property and
            // custom-region categories.
            if (propertiesRibbonPageGroup == null)
            {
                propertiesRibbonPageGroup = new cJTRibbonPageGroup();
                AddButtonToGroup(propertiesRibbonPageGroup, "SyncWithMatrikkelen", cJTApplicationText.GetMenuText("SyncWithMatrikkelen"), cJTIconLists.GetMenuIconIndex("GenJobPlanSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("GenJobPlanLarge"), cJTApplicationText.GetMenuText("ToolTipSyncWithMatrikkelen"));
                tab_explorer.Groups.Add(propertiesRibbonPageGroup);

            }
            else
            {
                propertiesRibbonPageGroup.Visible = true;
            }

        }


        private void AddToolbarJobPackaging()
        {

            if (tst_jobpack == null)
            {

                tst_jobpack = new cJTRibbonPageGroup();
                // The Name "tst_res" keeps this group through object changes, but module switches
                // hide it.
                tst_jobpack.Name = "tst_res";
                tst_jobpack.Text = cJTApplicationText.GetMenuText("MResources");


                tab_explorer.Groups.Add(tst_jobpack);
                // RCM_PackJobs is split into event "RCM" with parameter "PackJobs".
                AddButtonToGroup(tst_jobpack, "RCM_PackJobs", cJTApplicationText.GetMenuText("PackJobs"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("NewLarge"), "");
                AddButtonToGroup(tst_jobpack, "RCM_ClearSelection", cJTApplicationText.GetMenuText("ClearSelection"), cJTIconLists.GetMenuIconIndex("Delete"), true, true, false, cJTIconLists.GetLargeMenuIconIndex("DeleteLarge"), "");
            }
            else
            {
                tst_jobpack.Visible = true;
            }


        }


        private void AddToolbarForResourcePlan(string s_param)
        {
            AddToolbarForResourcePlan(s_param, null);
        }

        private void AddToolbarForResourcePlan(string s_param, string s_param2)
        {


            // Only the parameter "MyCalendar" builds a group. Any other value does nothing.
            if (s_param == "MyCalendar")
            {

                if (tst_resourceedit2 == null)
                {


                    tst_resourceedit2 = new cJTRibbonPageGroup();
                    tst_resourceedit2.Name = "tst_res";
                    tst_resourceedit2.Text = cJTApplicationText.GetMenuText("MEdit");

                    tab_explorer.Groups.Add(tst_resourceedit2);
                    
                    // ResourcePlan_RegMyResUse is split into event "ResourcePlan" with parameter
                    // "RegMyResUse".
                    AddButtonToGroup(tst_resourceedit2, "ResourcePlan_RegMyResUse", cJTApplicationText.GetMenuText("TBMRegFravar"), cJTIconLists.GetMenuIconIndex("NewSmall"), true, true, true, cJTIconLists.GetLargeMenuIconIndex("NewLarge"), "");      
     
                }
                else
                {
                    tst_resourceedit2.Visible = true;
                }



            }

        }





        private void com_grp_EditValueChanged(object sender, EventArgs e)
        {

            // The chosen value is sent as text with event "ChangeGroupBy".
            string s_grp = ((BarEditItem)sender).EditValue.ToString();

            if (jt_tabmenuclick != null)
                jt_tabmenuclick(sender, new cJTEventArgs("ChangeGroupBy", s_grp));

        }


        private void com_view_EditValueChanged(object sender, EventArgs e)
        {
            // The chosen view is sent as text with event "ChangeCalViewType".
            string s_view = ((BarEditItem)sender).EditValue.ToString();

            if (jt_tabmenuclick != null)
                jt_tabmenuclick(sender, new cJTEventArgs("ChangeCalViewType", s_view));
        }



        /// <summary>
        /// Appends two static items on every call, so repeated calls add more items to the group.
        /// </summary>
        private void UpdateObjectInfo(cNodeType objnode)
        {
            if (tst_objectinfo != null)
            {
                BarStaticItem tst_btn = new BarStaticItem();
                // The first item shows the object's full name, looked up by node code.
                tst_btn.Caption = cCommonSQL.ObjectNameFullTag(ActiveDatabase.DatabaseHandler,objnode.NodeCode);
                tst_btn.Width = 250;
                tst_objectinfo.ItemLinks.Add(tst_btn);

                tst_btn = null;
                tst_btn = new BarStaticItem();
                tst_btn.Caption = cJTApplicationText.GetMenuText("TBMChooseResourceHelp");
                tst_btn.Width = 250;
                tst_objectinfo.ItemLinks.Add(tst_btn);
            }

        }
        /// <summary>
        /// Choosing a personnel category clears the department selector. b_reset stops the clear
        /// from setting off the department handler's reverse clear, and com_dep_EditValueChanged
        /// does the mirror of this.
        /// </summary>
        private void com_pers_EditValueChanged(object sender, EventArgs e)
        {
            string s_act = ((BarEditItem)sender).EditValue.ToString();

            if (!b_reset)
            {
                // Groups are found by Tag "ChooseDep" and then editors by Name, so only a group
                // tagged that way is touched.
                foreach (RibbonPageGroup tst_grp in tab_explorer.Groups)
                {
                    if (tst_grp.Tag != null && tst_grp.Tag.ToString() == "ChooseDep")
                    {
                        foreach (BarEditItemLink tst_item in tst_grp.ItemLinks)
                        {
                            if (tst_item.Edit.Name == "ChooseDep")
                            {
                                b_reset = true;
                                tst_item.EditValue = "";
                                b_reset = false;
                            }
                        }
                    }
                }
            }

            // The event carries "PERSCAT" and the chosen value, which is empty when this handler
            // ran because of the department handler's clear.
            if (jt_tabmenuclick != null)
                jt_tabmenuclick(sender, new cJTEventArgs("ResourcePlan_ShowResources", "PERSCAT", s_act));

        }

        /// <summary>
        /// Opens a lookup for the button's control and writes the first picked node code into its
        /// edit item. A cancel or empty result changes nothing.
        /// </summary>
        private void btnedit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Tag != null)
            {
                // The button's Tag must be a cControl, and its DetValue must be the BarEditItem to
                // update.
                cControl tst_control = (cControl)e.Button.Tag;
                if (tst_control.ControlLOVType != null)
                {
                    ArrayList obj_search_entries = new ArrayList();
                    // The lookup opens with empty search text and the control's LOV type.
                    obj_search_entries = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler,"",tst_control.ControlLOVType);

                    cNodeType tst_objectnode = null;
                    if (obj_search_entries != null)
                    {
                        if (obj_search_entries.Count > 0)
                        {
                            // Only the first returned node is used, even when several were picked.
                            tst_objectnode = (cNodeType)obj_search_entries[0];
                        }
                    }

                    if (tst_objectnode != null)
                    {
                        if (tst_control.DetValue != null)
                        {
                            ((BarEditItem)tst_control.DetValue).EditValue = tst_objectnode.NodeCode;
                           
                        }
                    }


                }
            }
        }

        private void btn_equip_EditValueChanged(object sender, EventArgs e)
        {
            // Sends "EQUIPMENT" with the chosen value. Unlike the personnel and department
            // selectors, it clears nothing.
            string s_act = ((BarEditItem)sender).EditValue.ToString();

            if (jt_tabmenuclick != null)
                jt_tabmenuclick(sender, new cJTEventArgs("ResourcePlan_ShowResources", "EQUIPMENT", s_act));
        }



        private void com_dep_EditValueChanged(object sender, EventArgs e)
        {
            string s_act = ((BarEditItem)sender).EditValue.ToString();

            if (!b_reset)
            {
                foreach (RibbonPageGroup tst_grp in tab_explorer.Groups)
                {
                    if (tst_grp.Tag != null && tst_grp.Tag.ToString() == "ChoosePersCat")
                    {
                        foreach (BarEditItemLink tst_item in tst_grp.ItemLinks)
                        {
                            if (tst_item.Edit.Name == "ChoosePersCat")
                            {
                                b_reset = true;
                                // Setting "" fires the personnel handler. That handler sees
                                // b_reset true, skips its own clear, and still raises its event
                                // with an empty value.
                                tst_item.EditValue = "";
                                b_reset = false;
                            }
                        }
                    }
                }
            }

            // The event carries "AVDJOBS" and the chosen department value.
            if (jt_tabmenuclick != null)
                jt_tabmenuclick(sender, new cJTEventArgs("ResourcePlan_ShowResources", "AVDJOBS", s_act));
        }

        /// <summary>
        /// Reads toolbar rows for category, variant and level into table 0 of ds. An empty variant
        /// means "STD". ISYE node types may add rows from their own source. Failures are shown to
        /// the user and leave ds as it is.
        /// </summary>
        private void GetToolbarFromDB(DatabaseHandler conn, ref DataSet ds, string s_cat, string s_var, int i_lev, string s_nodetype)
        {
            string s_error = "OK";
            try
            {
                // The effective variant is passed to the recursive calls, so once "STD" is reached
                // it stays fixed.
                string s_calc_variant = s_var;
                if (s_var == null || s_var.Length == 0)
                {
                    s_calc_variant = "STD";
                }



                // Rows are picked for toolbar or popup-and-toolbar use, for this user or the
                // wildcard user "%", and ordered by sortering. The caption column follows the
                // language suffix.
                s_error =
                conn.GetDataSet(ds, "jtmenyelementer",

                          "select kategori, variant, nivaa, ledetekst_" + cStartData.LangSuffix + ", hendelse, stortikon, ikon, navn, tilhorer, type, startgruppe, modul, kommando from jtmenyelementer where (menytype = 'TOOLBAR' or menytype = 'POPUPANDTOOLBAR') and brukerid in ('%','" + SqlText(cStartData.JTUser) + "') and kategori = '" + SqlText(s_cat) + "' and variant = '" + SqlText(s_calc_variant) + "' and nivaa = " + i_lev.ToString() +
                          " order by sortering");

                // This passes the node type without its five-character "ISYE_" prefix.
                if (s_nodetype.StartsWith("ISYE_"))
                {                    
                    cISYEReadConfig.GetToolsISYE(conn, ref ds, s_cat, true, s_nodetype.Substring(5));
                }


                if (s_error != "OK")
                {


                    throw new DatabaseException(s_error);
                }


                // Fallback order when nothing is found: first the "STD" variant at the same level,
                // then level i_lev - 1, down to level 1. For example, variant "X" at level 3 tries
                // X/3, STD/3, STD/2 and STD/1. ISYE types skip the fallback.
                if (ds.Tables[0].Rows.Count == 0 && !s_nodetype.StartsWith("ISYE"))
                {
                    if (s_calc_variant != "STD")
                    {
                        // The recursive call fills the same ds table, which is still empty at this
                        // point.
                        GetToolbarFromDB(conn, ref ds, s_cat, "STD", i_lev, s_nodetype);
                    }
                    else
                    {
                        // With "STD" at level 1 or lower the search ends, and ds is left empty.
                        if (i_lev > 1)
                        {
                            GetToolbarFromDB(conn, ref ds, s_cat, s_calc_variant, (i_lev - 1), s_nodetype);
                        }
                    }
                }


            }
            catch (DatabaseException ex)
            {
                // Errors are only shown to the user. The method returns normally, and callers see
                // whatever ds holds.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

        }
        /// <summary>
        /// Rebuilds the configuration-driven groups on this_page. Earlier groups named
        /// "tst_groupfromdb" are removed and disposed first, so repeated calls do not stack groups.
        /// </summary>
        private void ItemsFromDB(DatabaseHandler conn, RibbonPage this_page, cNodeType popupnode, string s_cat_in, string s_var, int i_lev)
        {
            string s_cat = s_cat_in;
            try
            {
                // With a null page nothing is removed or added.
                if (this_page != null)
                {
                    // The loop runs backwards so that removing a group does not shift the indexes
                    // still to be visited.
                    for (int i = this_page.Groups.Count - 1; i > -1; --i)
                    {
                        RibbonPageGroup grp = (RibbonPageGroup)this_page.Groups[i];
                        if (grp.Name == "tst_groupfromdb")
                        {
                            this_page.Groups.Remove(grp);
                            grp.Dispose();
                        }
                    }

                    // The "ADM" category reads the buttons configured for "U".
                    if (s_cat == "ADM")
                    {
                        s_cat = "U";
                    }


                    DataSet ds = new DataSet();

                    // Without a node the type "JT" is used, so no ISYE rows are read.
                    string s_nodetype = "JT";
                    if (popupnode != null)
                    {
                        s_nodetype = popupnode.NodeType;
                    }


                    GetToolbarFromDB(conn, ref ds, s_cat, s_var, i_lev, s_nodetype);



                    // Reading Tables[0] assumes the query added a table. If GetDataSet failed
                    // before that, the exception is caught below and reported.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // tst_btn tracks the last dropdown created and tst_grp the current group.
                        // Both carry over from row to row.
                        BarSubItem tst_btn = null;

                        cJTRibbonPageGroup tst_grp = null;
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {

                            // A row that names a module is skipped unless that module is licensed.
                            // An empty "modul" means always shown.
                            bool b_dontshow = false;
                            if (dr["modul"].ToString().Length > 0)
                            {
                                if (!cStartData.CheckModule(dr["modul"].ToString()))
                                {
                                    b_dontshow = true;
                                }
                            }

                            if (!b_dontshow)
                            {


                                // Only these five row types produce items. Rows of any other type
                                // are skipped.
                                if (dr["type"].ToString() == "BARITEMRIBBON" || dr["type"].ToString() == "BARITEM" || dr["type"].ToString() == "MENYELEMENT" || dr["type"].ToString() == "MENYELEMENTONOFF" || dr["type"].ToString() == "MENYELEMENTDROPDOWN")
                                {
                                    bool b_show = true;

                                    // The menu event bundles the row's event name with its command
                                    // text and becomes the item's Tag.
                                    cJTMenuEvent tst_mev = new cJTMenuEvent(dr["hendelse"].ToString(), dr["kommando"].ToString());

                                    string s_test = dr["hendelse"].ToString();

                                    // popupnode is dereferenced for these events. Rows with these
                                    // events must therefore not appear under a null node, as in
                                    // the external-views call.
                                    if (s_test == "New_EquipArea")
                                    {
                                        if (popupnode.IsPhysicalEquipment != null)
                                        {
                                            if (popupnode.IsPhysicalEquipment.ToUpper() == "J")
                                            {
                                                b_show = false;
                                            }
                                        }
                                        // Levels above 9 offer none of these three new-equipment
                                        // events.
                                        if (i_lev > 9)
                                        {
                                            b_show = false;
                                        }
                                    }
                                    else if (s_test == "New_EquipGroup")
                                    {
                                        // Same rule as New_EquipArea: physical-equipment nodes and
                                        // levels above 9 do not get it.
                                        if (popupnode.IsPhysicalEquipment != null)
                                        {
                                            if (popupnode.IsPhysicalEquipment.ToUpper() == "J")
                                            {
                                                b_show = false;
                                            }
                                        }
                                        if (i_lev > 9)
                                        {
                                            b_show = false;
                                        }
                                    }
                                    else if (s_test == "New_Equip")
                                    {
                                        // Plain New_Equip is limited by level only, not by the
                                        // physical-equipment flag.
                                        if (i_lev > 9)
                                        {
                                            b_show = false;
                                        }
                                    }
                                    if (b_show)
                                    {
                                        // A row whose "tilhorer" matches the name of the last
                                        // dropdown becomes a child of that dropdown. Any other row
                                        // becomes a top-level item. Child rows must therefore
                                        // directly follow their dropdown in sort order.
                                        if (dr["tilhorer"].ToString().Length == 0 || tst_btn == null || ((BarItem)tst_btn).Name != dr["tilhorer"].ToString())
                                        {


                                            // A new group starts for the first row or for any row
                                            // with startgruppe "J". Later rows join the current
                                            // group.
                                            if (tst_grp == null || dr["startgruppe"].ToString() == "J")
                                            {
                                                tst_grp = null;
                                                tst_grp = new cJTRibbonPageGroup();
                                                // This Name marks the group for removal at the start
                                                // of the next ItemsFromDB call on the same page.
                                                tst_grp.Name = "tst_groupfromdb";
                                                this_page.Groups.Add(tst_grp);
                                            }

                                            if (tst_grp != null)
                                            {
                                                // The item kind follows the row type, and each row
                                                // is added to the current group.
                                                if (dr["type"].ToString() == "MENYELEMENTDROPDOWN")
                                                {
                                                    // The dropdown is then named from "navn". Later rows
                                                    // compare their "tilhorer" with that name.
                                                    tst_btn = AddDropDownToGroup(tst_grp, dr["hendelse"].ToString(), dr["ledetekst_" + cStartData.LangSuffix].ToString(), cJTIconLists.GetMenuIconIndex(dr["ikon"].ToString()), tst_mev);
                                                    ((BarItem)tst_btn).Name = dr["navn"].ToString();

                                                }
                                                else if (dr["type"].ToString() == "MENYELEMENTONOFF")
                                                {
                                                     // On/off rows become unchecked check items with no
                                                     // group start.
                                                     AddCheckBoxToGroup(tst_grp, dr["hendelse"].ToString(), dr["ledetekst_" + cStartData.LangSuffix].ToString(), cJTIconLists.GetMenuIconIndex(dr["ikon"].ToString()), false, false, tst_mev);

                                                }
                                                else
                                                {
                                                     // Other rows become buttons with the large icon from
                                                     // "stortikon", no hint and id -1.
                                                     AddButtonToGroup(tst_grp, dr["hendelse"].ToString(), dr["ledetekst_" + cStartData.LangSuffix].ToString(), cJTIconLists.GetMenuIconIndex(dr["ikon"].ToString()), true, true, true, cJTIconLists.GetLargeMenuIconIndex(dr["stortikon"].ToString()), "", -1, tst_mev);

                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (tst_btn != null)
                                            {
                                                // The child button has no large icon and no hint,
                                                // and it carries the row's menu event.
                                                AddButtonToDropDown(tst_btn, dr["hendelse"].ToString(), dr["ledetekst_" + cStartData.LangSuffix].ToString(), cJTIconLists.GetMenuIconIndex(dr["ikon"].ToString()), -1, null, -1, tst_mev);
                                            }

                                        }
                                    }

                                }
                            }

                        }
                    }

      
      
                }


            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }


        }

        /// <summary>
        /// Hides every explorer group except the fixed ones ("tst_edit", "tst_editmodule",
        /// "tst_lovselect", "tst_res"). It then re-shows or creates the groups that fit the node's
        /// object category.
        /// </summary>
        private void UpdateObjectToolbar(cNodeType thisnode,string s_eventpar)
        {

            if (tab_explorer != null)
            {
                // This uses the same rule as the module switch with three more kept names. For
                // example, "tst_jp" is hidden here while "tst_res" stays.
                foreach (cJTRibbonPageGroup tst_grp in tab_explorer.Groups)
                {
                    if (tst_grp.Name != "tst_edit" && tst_grp.Name != "tst_editmodule" && tst_grp.Name != "tst_lovselect" && tst_grp.Name != "tst_res")
                    {
                        tst_grp.Visible = false;
                    }
                }

                // A null node or category leaves only the fixed groups visible.
                if (thisnode != null && thisnode.ObjectCategory != null)
                {
                    // The "ISYE" node-type prefix is checked before the category, so these nodes
                    // always take their buttons from configuration rows.
                    if(thisnode.NodeType.StartsWith("ISYE"))
                    {
                        // ISYE nodes get buttons from the configuration rows only. The category
                        // type is used as the variant and the node level as the level.
                        ItemsFromDB(ActiveDatabase.DatabaseHandler, this.tab_explorer, thisnode, thisnode.ObjectCategory, thisnode.ObjectCatType,thisnode.NodeLevel);
                    }
                    else if (thisnode.ObjectCategory == "J")
                    {
                        if (cStartData.CurrentModule == "Jobbplan")
                        {
                            // The job-plan group is re-shown only while the current module is
                            // "Jobbplan".
                            AddToolbarForJobPlan();
                        }
                        AddJobEditToolbar();
                        UpdateJobEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "U")
                    {
                        // Equipment nodes get the map group or the individual-move group,
                        // depending on app type and follow-up flag.
                        AddEquipEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "C")
                    {
                        AddIndividEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "R")
                    {
                        // Property nodes hide the folder check group. Map and document-relation
                        // groups appear only from level 3 upward.
                        RemovePropertyView();
                        if (thisnode.NodeLevel > 2)
                        {
                            AddPropertyEdit();
                            AddDocRelToolbar();
                        }
                    }
                    else if (thisnode.ObjectCategory == "EIENDOM")
                    {
                        RemovePropertyView();
                        // -99 is a NodeLevel that gets no map or document-relation groups.
                        if (thisnode.NodeLevel != -99)
                        {
                            // For example, level 1 and level 5 both get the map and
                            // document-relation groups. Only -99 does not.
                            AddPropertyEdit();
                            AddDocRelToolbar();
                        }
                    }
                    else if(thisnode.ObjectCategory == "DP")
                    {
                        RemovePropertyView();
                    }
                    else if (thisnode.ObjectCategory == "K")
                    {
                        // Category "K" hides the document-relation group first, then re-shows it
                        // from level 3 upward.
                        RemoveDocRelView();
                        if (thisnode.NodeLevel > 2)
                        {
                            AddDocRelToolbar();
                        }
                    }
                    else if (thisnode.ObjectCategory == "ANMODN")
                    {
                        
                    }
                    else if (thisnode.ObjectCategory == "BOK")
                    {
                        // "BOK" nodes get the equipment groups and the document-relation group.
                        AddEquipEditToolbar(thisnode);
                        AddDocRelToolbar();
                    }
                    else if (thisnode.ObjectCategory == "ADM")
                    {
                        AddEquipEditToolbar(thisnode);
                    }
                    else if ((cStartData.GetJTParameter("Bilagsoppsett") != "SK") && (thisnode.ObjectCategory.IndexOf("KOST") > -1 || thisnode.ObjectCategory.IndexOf("COST") > -1 || thisnode.ObjectCategory.IndexOf("BILAG") > -1))
                    {
                        // Voucher-like categories match by substring unless the "Bilagsoppsett"
                        // parameter is "SK". For example, "PROJKOST" contains "KOST" and lands
                        // here before the later prefix tests.
                        AddEconomyEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "B")
                    {
                        AddGenerateJobplan();
                        AddUserEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "P")
                    {
                        AddGenerateJobplan();
                        AddProfileEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "MD")
                    {
                        AddDocumentConfig();
                        // "MD" and "MDM" re-show the document groups, and the folder call adds
                        // nothing further.
                        AddDocFolderEditToolbar();
                    }
                    else if (thisnode.ObjectCategory == "MDM")
                    {
                        AddDocumentConfig();
                        AddDocFolderEditToolbar();
                    }
                    else if (thisnode.ObjectCategory.IndexOf("LAGER") > -1 || thisnode.ObjectCategory.IndexOf("LEV") > -1)
                    {
                        // Substring match: any category containing "LAGER" or "LEV" gets the stock
                        // group.
                        AddToolbarForLager();
                    }
                    else if (thisnode.ObjectCategory == "AVDMD")
                    {
                        AddDocFolderDepEditToolbar();
                    }
                    else if (thisnode.ObjectCategory == "D")
                    {
                        // The document group is shown first, then the static document groups.
                        AddDocumentEditToolbar();
                        AddDocumentConfig();
                    }
                    else if (thisnode.ObjectCategory == "DQ")
                    {
                        AddDocumentConfig();
                    }
                    else if (thisnode.ObjectCategory == "IQ")
                    {
                        AddImageConfig();
                    }
                    else if (thisnode.ObjectCategory == "M")
                    {
                        AddImageFolderEditToolbar();
                        // Image folders get the folder group and the image configuration groups.
                        AddImageConfig();
                    }
                    else if (thisnode.ObjectCategory == "AVDM")
                    {
                        AddImageFolderDepEditToolbar();
                    }
                    else if (thisnode.ObjectCategory == "I")
                    {
                        AddImageEditToolbar();
                        AddImageConfig();
                    }               
                    else if (thisnode.ObjectCategory.StartsWith("FAKT"))
                    {
                        AddToolbarForFakturering();
                    }
                    else if (thisnode.ObjectCategory.StartsWith("PROTRANS"))
                    {
                        AddToolbarForKjopSalg();
                    }
                    else if (thisnode.ObjectCategory.StartsWith("INITIATIVE"))
                    {
                        AddToolbarForTiltak();
                    }
                    else if (thisnode.ObjectCategory.StartsWith("ECOREP"))
                    {
                        AddToolbarForKunder();
                    }
                    else if (thisnode.ObjectCategory.StartsWith("LEA"))
                    {

                        AddToolbarForLeiekontrakter();

                    }
                    else if (thisnode.ObjectCategory.StartsWith("PROGROUND"))
                    {
                        // "PROGROUND" is tested before the broader "PRO" prefix, so ground
                        // properties get their own sync group plus the configured rows.
                        AddToolbarForGroundProperties();

                        ItemsFromDB(ActiveDatabase.DatabaseHandler,this.tab_explorer, thisnode, thisnode.ObjectCategory, thisnode.ObjectCatType, thisnode.NodeLevel);
                    }
                    else if (thisnode.ObjectCategory.StartsWith("PRO") || thisnode.ObjectCategory.StartsWith("CUSTOM_REGION"))
                    {
                        // Property and custom-region categories get the shared sync group and then
                        // their configured rows.
                        AddToolbarForProperties();

                        ItemsFromDB(ActiveDatabase.DatabaseHandler, this.tab_explorer, thisnode, thisnode.ObjectCategory, thisnode.ObjectCatType, thisnode.NodeLevel);
                    }
                    else
                    {                    
                        // Any category not matched above takes its buttons only from the
                        // configuration rows.
                        ItemsFromDB(ActiveDatabase.DatabaseHandler, this.tab_explorer, thisnode,thisnode.ObjectCategory,thisnode.ObjectCatType,thisnode.NodeLevel);
                    }
                }
            }


        }

        /// <summary>
        /// Only the "JTEiendom" and "JTDashboard" app types get an initial module layout here. For
        /// other types the call does nothing.
        /// </summary>
        public void UpdateToolbar()
        {

            cJTEventArgs ev_args = null;
            
            if (cStartData.JTAppType == "JTEiendom")
            {
                ev_args = new cJTEventArgs("NavGroupChanged","Eiendomsforhold");
            }
            else if (cStartData.JTAppType == "JTDashboard")
            {
                ev_args = new cJTEventArgs("NavGroupChanged", "Dashboard");
            }

            if (ev_args != null)
            {
                UpdateToolbar(this, ev_args);
            }


        }
        /// <summary>
        /// Every toolbar update is ignored for windows whose mode contains "LOV". Their groups are
        /// fixed at construction. The cast requires a cJTEventArgs.
        /// </summary>
        public void UpdateToolbar(object sender, EventArgs e)
        {
            // s_explorertype holds only the mode, so for example "LOVSTD_Search" is skipped here
            // as well as "LOV".
            if (s_explorertype.IndexOf("LOV") == -1)
            {

                cJTEventArgs ev_args = (cJTEventArgs)e;

                // Event types other than these four are ignored.
                if (ev_args.EventType == "ActiveNodeChanged")
                {
                    UpdateObjectToolbar(ev_args.EventNode, ev_args.EventParameter);
                }
                else if (ev_args.EventType == "NavGroupChanged")
                {
                    // Navigation-group and list-grid changes share one handler. For list grids it
                    // may take the category from the event node.
                    UpdateToolStripForModule(ev_args);
                }
                else if (ev_args.EventType == "ListGridChanged")
                {
                    UpdateToolStripForModule(ev_args);
                }
                else if (ev_args.EventType == "ShowObjectInfo")
                {

                    // Object info is appended to tst_objectinfo only when that group exists.
                    UpdateObjectInfo(ev_args.EventNode);

                }
            }

        }


        /// <summary>
        /// Builds the ribbon for one window kind. s_type may hold a suffix after the first
        /// underscore, for example "ExternalList_ABC" gives the mode "ExternalList" and the text
        /// key "ABC". Only the mode is kept in s_explorertype, but some branches still test the
        /// full s_type.
        /// </summary>
        public cJTRibbonControl(string s_type)
        {

            

            // Every item click on this ribbon goes through cJTRibbonControl_ItemClick.
            this.ItemClick += new ItemClickEventHandler(cJTRibbonControl_ItemClick);
            this.ApplicationButtonClick += new EventHandler(cJTRibbonControl_ApplicationButtonClick);

            // The icon indexes given to items refer to these two shared lists.
            this.Images = cJTIconLists.MenuIcons;
            this.LargeImages = cJTIconLists.LargeMenuIcons;

            s_explorertype = s_type;

            string s_mode = s_type;
            string s_app = null;
            // The test is i_pos > 0, so a leading underscore is not treated as a separator. In
            // that case the whole string stays the mode and s_app becomes "".
            int i_pos = s_type.IndexOf("_");
            if (i_pos > 0)
            {
                s_mode = s_type.Substring(0, i_pos);
                s_app = s_type.Substring(i_pos + 1);
                s_explorertype = s_mode;

            }
            else
            {
                s_app = "";
            }



            // Each dialog-style window gets its own small application menu and a single unnamed
            // page. The final else branch builds the full explorer ribbon.
            if (s_explorertype == "LOVSearch" || s_explorertype == "SELECTWO")
            {
                // Select dialogs offer OK and Cancel both in the application menu and in the page
                // group.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("TBMReturnObjects"), cJTIconLists.GetMenuIconIndex("LinkSmall"), cJTIconLists.GetLargeMenuIconIndex("LinkLarge"), true);
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), true);
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;

                // The page caption is empty, and it is the only page of this window.
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVSelect(true);
            }
            else if (s_explorertype == "EXECUTEWO")
            {
                // Execute-work-order windows get Cancel only, and AddToolbarForLOVSelect(false)
                // leaves out OK.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), true);
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;

                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVSelect(false);
            }
            else if (s_explorertype == "JTMediaS")
            {
                // Media dialogs use the exit-and-return OK and build the shared group through
                // AddToolbarForLOVMDB.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("MExitReturn"), cJTIconLists.GetMenuIconIndex("LinkSmall"), cJTIconLists.GetLargeMenuIconIndex("LinkLarge"), true, cJTApplicationText.GetMenuText("ToolTipExitReturn"));
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), true, cJTApplicationText.GetMenuText("ToolTipCancel"));
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVMDB();
            }
            else if (s_explorertype == "JTDocS" || s_explorertype == "IDASEARCH")
            {
                // Document and search dialogs also get the revisions group when the "REVISJON"
                // module is present.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("MExitReturn"), cJTIconLists.GetMenuIconIndex("LinkSmall"), cJTIconLists.GetLargeMenuIconIndex("LinkLarge"), true, cJTApplicationText.GetMenuText("ToolTipDocExitReturn"));
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), true, cJTApplicationText.GetMenuText("ToolTipCancel"));
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVJTDocS();
            }
            else if (s_explorertype == "EDITOR")
            {
                // Editor windows get an OK that is captioned save-and-close in the page group.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("MExitReturn"), cJTIconLists.GetMenuIconIndex("LinkSmall"), cJTIconLists.GetLargeMenuIconIndex("LinkLarge"), true, cJTApplicationText.GetMenuText("ToolTipExitReturn"));
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), true, cJTApplicationText.GetMenuText("ToolTipCancel"));
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForEditor();
            }
            else if (s_explorertype == "ShowJobs" || s_explorertype == "ShowResources" || s_explorertype.StartsWith("FindResources")
                || s_explorertype == "ShowResourcesForObject")
            {
                // Resource and job views get only an application menu. No page is created here, so
                // tab_explorer stays null.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Print", cJTApplicationText.GetMenuText("MPrint"),cJTIconLists.GetMenuIconIndex("PrintSmall"),cJTIconLists.GetLargeMenuIconIndex("PrintLarge"),true,"");
                AddButtonToApplicationMenu(app_menu, "Close", cJTApplicationText.GetMenuText("CLOSE"), -1, -1, true, "");
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;
            }
            else if (s_explorertype == "LOV")
            {
                // Plain "LOV" windows get the same page group as the select dialogs.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("MExitReturn"), -1, -1, true, cJTApplicationText.GetMenuText("ToolTipExitReturn"));
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, cJTIconLists.GetLargeMenuIconIndex("CancelLarge"), true, cJTApplicationText.GetMenuText("ToolTipCancel"));
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVSelect(true);

            }
            else if (s_explorertype.StartsWith("LOVSTD"))
            {

                // This tests the full s_type, not the mode. The query menu therefore appears only
                // when the suffix or the mode itself contains "Search".
                if (s_type.Contains("Search"))
                {
                    // The menu has one button, which raises ShowLastPerformedQuery as a whole
                    // event. No page is created for this mode.
                    DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                    AddButtonToApplicationMenu(app_menu, "ShowLastPerformedQuery", cJTApplicationText.GetMenuText("ShowLastPerformedQuery"), -1,-1, true, "");
                    app_menu.Ribbon = this;
                    this.ApplicationButtonDropDownControl = app_menu;
                }

            }

            else if (s_explorertype == "LISTREP")
            {
                // List-report windows get print and close in the menu and a report page whose
                // groups are built on each call.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Print", cJTApplicationText.GetMenuText("MPrint"), cJTIconLists.GetMenuIconIndex("PrintSmall"), cJTIconLists.GetLargeMenuIconIndex("PrintLarge"), true, "");
                AddButtonToApplicationMenu(app_menu, "Close", cJTApplicationText.GetMenuText("CLOSE"), -1, -1, true, "");
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetUserMessage("TBMReport"));
                this.Pages.Add(tab_explorer);
                AddToolbarForListRep();
            }
            else if (s_explorertype.StartsWith("ExternalList"))
            {
                // External lists get only Close in the menu and in the page group.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Close", cJTApplicationText.GetMenuText("CLOSE"), -1, -1, true, "");
                
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;
                string s_listtex = "";
                // Without a suffix the page caption stays empty.
                if (s_app != null)
                {
                    if (s_app.Length > 0)
                    {
                        s_listtex = cJTApplicationText.GetUserMessage(s_app);
                    }
                }
                
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage(s_listtex);
                this.Pages.Add(tab_explorer);
                AddToolbarForExternalList();
            }
            else if (s_explorertype == "List" || s_explorertype == "ListEdit")
            {
                // List windows get an edit page. Whether it has a grid group depends on the exact
                // s_type.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Print", cJTApplicationText.GetMenuText("MPrint"), cJTIconLists.GetMenuIconIndex("PrintSmall"), cJTIconLists.GetLargeMenuIconIndex("PrintLarge"), true, "");
                AddButtonToApplicationMenu(app_menu, "Close", cJTApplicationText.GetMenuText("CLOSE"), -1, -1, true, "");
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetMenuText("MEdit"));
                this.Pages.Add(tab_explorer);

                // This tests s_type, so "ListEdit" with a suffix gets no grid-edit group.
                if (s_type == "ListEdit")
                {
                    AddGridEdit();
                }

            }
            else if (s_explorertype == "DBUpdate")
            {



            }
            else if (s_explorertype == "EMPTYSTD")
            {
                // EMPTYSTD gets one empty edit page and no application menu.
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetMenuText("MEdit"));
                this.Pages.Add(tab_explorer);

            }
            else if (s_explorertype == "FORMSTD")
            {
                // FORMSTD gets an edit page with a save group and no application menu.
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetMenuText("MEdit"));
                this.Pages.Add(tab_explorer);
                AddToolbarForFormWindow();
            }
            else
            {
                // Build order matters. explorereditmenu creates tab_explorer and sets btn_new,
                // explorerviewmenu creates tab_view, and both must exist before any Add* method or
                // UpdateToolbar uses them.
                DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu = new DevExpress.XtraBars.Ribbon.ApplicationMenu();


                AddApplicationMenu(app_menu);
                app_menu.Ribbon = this;
                this.ApplicationButtonDropDownControl = app_menu;


                explorereditmenu();
                explorerviewmenu();

                if (s_type == "ListEdit")
                {
                    AddGridEdit();

                }


                // The Admin page is created only for the database owner or an admin.
                // AddAdminButtons does nothing while tab_admin is null.
                if (cStartData.JTUser.ToLower() == cStartData.DBOwner.ToLower() || cStartData.CheckIfAdmin())
                {
                    tab_admin = new DevExpress.XtraBars.Ribbon.RibbonPage("Admin");
                    this.Pages.Add(tab_admin);
                    AddAdminButtons();
                    AddGenerateJobplan();
                }

                // The external page is filled from configuration rows with variant "EXTRABTN" at
                // level 1. It is added to the ribbon only when at least one group was created, so
                // an empty tab never shows.
                DevExpress.XtraBars.Ribbon.RibbonPage tab_external = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetUserMessage("EXTERNALVIEWS"));

                // The window mode is used as the category, so each mode reads its own configured
                // external buttons at level 1 with no node.
                ItemsFromDB(ActiveDatabase.DatabaseHandler, tab_external, null, s_explorertype, "EXTRABTN",1);

                if (tab_external.Groups.Count > 0)
                {
                    this.Pages.Add(tab_external);
                }

                // Module navigation needs menu_modules, which AddApplicationMenu sets in the
                // non-"JTEiendom" branch. Without it the module dropdowns are still created but
                // are not linked into any menu.
                InitializeJTModules(s_explorertype, app_menu);
                // The quick-access layout is restored last, so the links it refers to already
                // exist when it is read.
                LoadQuickAccessToolbar();

            }

        }

        /// <summary>
        /// Like AddDropDownToAppMenu, but the item is linked into menu_modules instead of a given
        /// menu.
        /// </summary>
        private DevExpress.XtraBars.BarSubItem AddDropDownToModulesMenu(string s_event, string s_text, int i_icon, int i_largeicon, bool beginGroup, string s_tooltip)
        {
            BarSubItem tst_btn = new DevExpress.XtraBars.BarSubItem();
            tst_btn.Tag = s_event;
            tst_btn.Caption = s_text;


            if (i_icon > -1)
            {
                tst_btn.ImageIndex = i_icon;
            }

            if (i_largeicon > -1)
            {
                tst_btn.LargeImageIndex = i_largeicon;
                tst_btn.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            }

            if (s_tooltip != null)
            {
                tst_btn.Hint = s_tooltip;
            }

            this.Items.Add(tst_btn);

            if (menu_modules != null)
            {
                menu_modules.ItemLinks.Add(tst_btn, beginGroup);
            }

            return tst_btn;

        }
        /// <summary>
        /// Fills the Modules menu, and optionally a Modules page, from the module-group and module
        /// tables for this app type. The parameter "ShowISYDravoRiaMenuRibbon" = "J" turns on the
        /// page.
        /// </summary>
        private void InitializeJTModules(string s_apptype, DevExpress.XtraBars.Ribbon.ApplicationMenu app_menu)
        {

            string s_error = "OK";
            try
            {
                bool b_show_ribbons = false;
                // Only the exact value "J" turns on the page. Null or any other text keeps the
                // modules in the menu only.
                string s_show_ribbons = cStartData.GetJTParameter("ShowISYDravoRiaMenuRibbon");
                if(s_show_ribbons != null && s_show_ribbons == "J")
                {
                    b_show_ribbons = true;

                }


                // Both tables go into one DataSet under their own names, so they can be read by
                // name below.
                DataSet ds = new DataSet();
                s_error =
                ActiveDatabase.DatabaseHandler.GetDataSet(ds, "jtmodulgrupper",
                          "select apptype, indeks, modulgruppe, modulgruppenavn_no, modulgruppenavn_en, modulgruppenavn_se, modulgruppenavn_de, modulgruppenavn_es, modulgruppenavn_fr, jt6modul, modulrettighet from jtmodulgrupper where apptype = '" + SqlText(s_apptype) + "' order by indeks");

                if (s_error != "OK")
                {
                    throw new DatabaseException(s_error);
                }

                s_error =
                ActiveDatabase.DatabaseHandler.GetDataSet(ds, "jtmoduler",
                          "select apptype, indeks, modul, modulnavn_no, modulnavn_en, modulnavn_se, modulnavn_de, modulnavn_es, modulnavn_fr, ikonnavn, starttype, detaljvisning, startparam, startsql, jt6modul, modulrettighet, modulgruppe from jtmoduler where apptype = '" + SqlText(s_apptype) + "' order by indeks");

                if (s_error != "OK")
                {
                    throw new DatabaseException(s_error);
                }

                // With no module-group rows nothing is built, not even the Modules page.
                if (ds.Tables["jtmodulgrupper"].Rows.Count > 0)
                {

                    RibbonPage tst_mainpage = null;
                    
                    if(b_show_ribbons)
                    {
                        tst_mainpage = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetUserMessage("Modules"));
                        this.Pages.Add(tst_mainpage);
                    }


                    foreach (DataRow dr in ds.Tables["jtmodulgrupper"].Rows)
                    {
                        // A group appears only when its module is licensed and the user may see
                        // it. Each module inside is checked the same way.
                        if (cStartData.CheckModule(dr["jt6modul"].ToString()) && cStartData.CheckShowModule(dr["modulrettighet"].ToString()))
                        {

                            cJTRibbonPageGroup tst_grp = null;

                            if (b_show_ribbons)
                            {

                                tst_grp = new cJTRibbonPageGroup();
                                tst_grp.Text = dr["modulgruppenavn_" + cStartData.LangSuffix].ToString();


                                tst_mainpage.Groups.Add(tst_grp);
                            }

                            // Every visible group also gets a dropdown in the Modules menu with
                            // tag "Module".
                            BarSubItem tst_btn = AddDropDownToModulesMenu("Module", dr["modulgruppenavn_" + cStartData.LangSuffix].ToString(), -1, -1, true, "");

                            // The group code is placed unescaped inside a DataTable filter, so a
                            // quote in it would break the filter.
                            DataRow[] dr_mods = ds.Tables["jtmoduler"].Select("modulgruppe = '" + dr["modulgruppe"].ToString() + "'","indeks");

                            // i_count counts only the licensed and visible modules in this group,
                            // and it restarts for each group.
                            int i_count = 0;
                            
                            foreach (DataRow dr_mod in dr_mods)
                            {
                                if (cStartData.CheckModule(dr_mod["jt6modul"].ToString()) && cStartData.CheckShowModule(dr_mod["modulrettighet"].ToString()))
                                {

                                    i_count++;
                                    bool b_newline = false;
                                    // Every fourth visible module starts a new column group in the
                                    // ribbon. For example, modules 1 to 3 share a column and
                                    // module 4 begins the next.
                                    if(i_count > 3)
                                    {
                                        i_count = 1;
                                        b_newline = true;
                                    }
                                
                                    if (b_show_ribbons)
                                    {
                                        // The module's index becomes the item id. A tag such as
                                        // "GotoModule_Lager" is split into event "GotoModule" with
                                        // parameter "Lager".
                                        AddButtonToGroup(tst_grp, "GotoModule_" + dr_mod["modul"].ToString(), dr_mod["modulnavn_" + cStartData.LangSuffix].ToString(), cJTIconLists.GetMenuIconIndex(dr_mod["ikonnavn"].ToString()), true, true, b_newline, -1, null, Convert.ToInt32(dr_mod["indeks"]));
                                    }
                                    // The menu entry is added whether or not the page is shown, so
                                    // the Modules menu always lists the same modules.
                                    AddButtonToDropDown(tst_btn, "GotoModule_" + dr_mod["modul"].ToString(), dr_mod["modulnavn_" + cStartData.LangSuffix].ToString(), cJTIconLists.GetMenuIconIndex(dr_mod["ikonnavn"].ToString()), cJTIconLists.GetLargeMenuIconIndex(dr_mod["ikonnavn"].ToString()), "", Convert.ToInt32(dr_mod["indeks"]));
                                }

                            }
                        }
                           
                    }
                }


            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }


        }

 

        /// <summary>
        /// Turns a click into a jt_tabmenuclick event. Check items are recognised by the fixed Name
        /// "BarCheckItem" and send "On" or "Off". Tags starting with "ISYE" are passed whole. Any
        /// other tag is split at the first underscore, so "GotoModule_Lager" becomes event
        /// "GotoModule" with parameter "Lager".
        /// </summary>
        private void cJTRibbonControl_ItemClick(object sender, ItemClickEventArgs e)
        {

            if (e.Item.Tag != null)
            {
                // Tag.ToString() is used for cJTMenuEvent tags too, so their string form decides
                // the event.
                if (e.Item.Tag.ToString().Length > 0)
                {

                    string s_tag = e.Item.Tag.ToString();
                    string s_event = s_tag;


                    string s_eventpar = null;

                    if (e.Item.Name == "BarCheckItem")
                    {
                        // If the cast fails, the parameter stays null and the click still raises
                        // the event.
                        try
                        {
                            if (((DevExpress.XtraBars.BarCheckItem)e.Item).Checked)
                            {
                                s_eventpar = "On";
                            }
                            else
                            {
                                s_eventpar = "Off";
                            }
                        }
                        catch
                        {

                        }

                    }
                    else
                    {
                        // ISYE tags are raised whole as the event with a null parameter, even when
                        // they contain underscores.
                        if (e.Item.Tag.ToString().StartsWith("ISYE"))
                        {
                            if (e.Item.Tag.ToString().Length > 4)
                            {
                                s_event = e.Item.Tag.ToString();
         
                            }
                        }
                        else
                        {
                            int pos = s_tag.IndexOf("_");
                            // pos > 0 means a leading underscore does not split. For example, "_X"
                            // stays the whole event.
                            if (pos > 0)
                            {
                                s_event = s_tag.Substring(0, pos);
                                s_eventpar = s_tag.Substring(pos + 1);
                            }
                        }
                    }


                    // "DropDown" tags only open a submenu and raise no event.
                    if (s_event == "DropDown")
                    {
                        s_event = null;
                    }

                    // A null s_event, set only for "DropDown", suppresses the event.
                    if (s_event != null)
                    {
                        if (jt_tabmenuclick != null)
                        {
                            jt_tabmenuclick(sender, new cJTEventArgs(s_event, s_eventpar));
                        }
                    }
                }

            }
        }

        private void cJTRibbonControl_ApplicationButtonClick(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Saves the quick-access layout to the user's toolbar record. An existing record has its
        /// text blob overwritten. Otherwise a new blob and a "TOOLBAR" record are created. An empty
        /// layout stream saves nothing.
        /// </summary>
        public void SaveQuickAccessToolbar()
        {
            MemoryStream str = new MemoryStream();
            int i_id = 0;
            // The layout is written to memory first, and its length decides whether anything is
            // saved.
            this.Toolbar.SaveLayoutToStream(str);

            if (str.Length > 0)
            {
                cUserQuery o_qry = new cUserQuery(ActiveDatabase.DatabaseHandler);
                // GetToolbarSetup looks up this user's toolbar record, and ObjectFound tells
                // whether one exists.
                o_qry.GetToolbarSetup();

                if (o_qry.ObjectFound)
                {
                    // Only the first matching row is used. Its xml_id names the blob that is
                    // overwritten.
                    i_id = Convert.ToInt32(o_qry.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"]);
                    cDBDoc.UpdateBlobText(ActiveDatabase.DatabaseHandler, ref str, i_id, "BRUKER_XML", "DOCUMENT", "xml");
                    return;
                }

                cUserQuery o_search_query = new cUserQuery(ActiveDatabase.DatabaseHandler);
                // A new "TOOLBAR" record is prepared before the blob insert, which returns the new
                // id through i_id.
                o_search_query.NewObject("0", "TOOLBAR", null);

                i_id = 0;

                cDBDoc.InsertUserXML(ActiveDatabase.DatabaseHandler,ref i_id,str,"xml","");

                // If the insert returns id 0, the record is still saved but without its blob link
                // and owner fields.
                if(i_id != 0)
                {
                    o_search_query.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"] = i_id;
                    o_search_query.DSObject.Tables["brukersporringer"].Rows[0]["objvariant"] = "TOOLBAR";
                    o_search_query.DSObject.Tables["brukersporringer"].Rows[0]["brukerid"] = cStartData.JTUser;
                    o_search_query.DSObject.Tables["brukersporringer"].Rows[0]["navn"] = "QuickAccessToolbar for " + cStartData.JTUser;

                }
                // The record is saved once the fields have been filled in.
                o_search_query.Save();
            }

        }
        /// <summary>
        /// Restores the saved layout when the user has a record whose blob is not empty.
        /// </summary>
        public void LoadQuickAccessToolbar()
        {
            int i_id = 0;

            cUserQuery o_qry = new cUserQuery(ActiveDatabase.DatabaseHandler);
            o_qry.GetToolbarSetup();

            // With no record, or an xml_id of 0, the default toolbar layout stays.
            if (o_qry.ObjectFound)
            {
                i_id = Convert.ToInt32(o_qry.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"]);
            }


            if (i_id != 0)
            {


                MemoryStream str = new MemoryStream();
                // The stored text is read into the stream. An empty result leaves the layout
                // unchanged.
                cDBDoc.GetTextFromDB(ActiveDatabase.DatabaseHandler, ref str, i_id, "BRUKER_XML");

                if (str.Length > 0)
                {
                    // The position is rewound before restoring, in case reading the blob left the
                    // stream at its end.
                    str.Position = 0;
                    this.Toolbar.RestoreLayoutFromStream(str);

                }

            }
        }
    }
}
