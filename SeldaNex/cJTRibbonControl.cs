/*
 * Builds a DevExpress ribbon whose application menu and pages depend on the constructor's type
 * string, then shows and hides cached page groups as the application changes state. For the full
 * explorer layout the constructor adds home, view and optional admin pages, database-defined
 * buttons, the module menu and the saved quick access toolbar. UpdateToolbar takes navigation and
 * active-node events, hides most groups, then calls Add* methods that build each group once into a
 * field and later only show it again. ItemClick turns each item's Tag into a key and value raised
 * through jt_tabmenuclick, the event the combo and check handlers also use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.Menu;

using DevExpress.XtraScheduler;

using JTDBConn;
using WELDEBEX;
using JTLib;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

using cr = JTLib.cStartData;
using ci = SeldaNex.cJTIconLists;

namespace SeldaNex {
    public class cJTRibbonControl : DevExpress.XtraBars.Ribbon.RibbonControl {

        /// <summary>
        /// Page-group fields start null. Each Add* method builds its group on first call, stores it
        /// here, and on later calls only sets Visible back to true. A group's Name decides whether
        /// the hiding passes leave it alone: "tst_edit" survives both passes, "tst_view" survives
        /// the view-page pass, and "tst_editmodule", "tst_lovselect" and "tst_res" survive only the
        /// active-node pass in UpdateObjectToolbar.
        /// </summary>
        cJTRibbonPageGroup tst_viewplant;
        cJTRibbonPageGroup tst_viewproperty;
        cJTRibbonPageGroup tst_editwarrant;
        cJTRibbonPageGroup tst_viewmedia;

        cJTRibbonPageGroup tst_staticeditmedia;
        cJTRibbonPageGroup tst_staticviewmedia;
        cJTRibbonPageGroup tst_staticeditdocument;
        cJTRibbonPageGroup tst_staticviewdocument;
        cJTRibbonPageGroup tst_staticediteconomy;

        cJTRibbonPageGroup tst_editdocument;
        cJTRibbonPageGroup tst_editimage;
        cJTRibbonPageGroup tst_editimgfolder;
        cJTRibbonPageGroup tst_editimgfolder_dep;

        cJTRibbonPageGroup tst_editjob;

        cJTRibbonPageGroup tst_editequip;
        cJTRibbonPageGroup tst_editobj;
        cJTRibbonPageGroup tst_editindivid;
        cJTRibbonPageGroup tst_editindivid_ind;
        cJTRibbonPageGroup tst_editindivid_eq;

        cJTRibbonPageGroup tst_editadddocrel;

        cJTRibbonPageGroup tst_edit;
        cJTRibbonPageGroup tst_editsave;
        cJTRibbonPageGroup tst_editgrid;
        cJTRibbonPageGroup tst_editsearch;

        cJTRibbonPageGroup tst_report;

        cJTRibbonPageGroup tst_search;
        cJTRibbonPageGroup tst_explview;
        cJTRibbonPageGroup tst_refreshview;
        cJTRibbonPageGroup tst_timeliste;
        cJTRibbonPageGroup tst_colorsview;
        cJTRibbonPageGroup tst_langview;
        cJTRibbonPageGroup tst_showfoldersview;
        cJTRibbonPageGroup tst_shownavsview;
        cJTRibbonPageGroup tst_dbadmin;
        cJTRibbonPageGroup tst_bestorder;

        cJTRibbonPageGroup tst_lovselect;
        cJTRibbonPageGroup tst_jobplan;
        cJTRibbonPageGroup tst_lager;

        cJTRibbonPageGroup tst_lovshowrevisions;
        cJTRibbonPageGroup tst_objectinfo;

        /// <summary>
        /// tab_explorer is the first page in every layout that has pages. tab_view exists only in
        /// the full explorer layout, and tab_admin only there for the database owner or an admin.
        /// Several Add* methods add to these pages without a null check, so they rely on the layout
        /// chosen in the constructor.
        /// </summary>
        RibbonPage tab_explorer;
        RibbonPage tab_view;
        RibbonPage tab_admin;

        /// <summary>
        /// Holds the item created for the "NewEvent" tag. AddButtonToGroup hides its link when it
        /// is created, and UpdateToolStripForModule later shows or hides that first link depending
        /// on whether the current module defines a new-event.
        /// </summary>
        BarButtonItem btn_new;
        /// <summary>
        /// Set only by the non-JTEiendom application menu. AddDropDownToModulesMenu links module
        /// drop-downs into it when it exists; otherwise those drop-downs are still added to Items
        /// but appear in no menu.
        /// </summary>
        BarSubItem menu_modules;

        /// <summary>
        /// Layout name from the constructor, cut at the first underscore. UpdateToolbar ignores
        /// every event while this contains "LOV".
        /// </summary>
        string s_explorertype = "";

        cJTRibbonPageGroup tst_jobpack;
        cJTRibbonPageGroup tst_resourceplan;
        cJTRibbonPageGroup tst_resourceManagement;
        cJTRibbonPageGroup tst_resourceplangr;
        cJTRibbonPageGroup tst_resourceequip;
        cJTRibbonPageGroup tst_resourcedep;
        cJTRibbonPageGroup tst_resourcedep2;
        cJTRibbonPageGroup tst_resourcepers;
        cJTRibbonPageGroup tst_resourceedit2;

        /// <summary>
        /// Single outgoing channel for the ribbon. Menu clicks, check boxes, combo changes and
        /// configuration toggles all raise it with a cJTEventArgs that carries an event name and
        /// optional values, and every raise checks for subscribers first.
        /// </summary>
        public event System.EventHandler jt_tabmenuclick;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL or DataTable filter
        /// literal; for example a'b becomes a''b. A null stays null, which string concatenation
        /// then writes as nothing between the quotes.
        /// </summary>
        private static string EscapeSql(string s_value) {
            if (s_value == null) {
                return null;
            }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Only the exact uppercase strings "J" and "Y" count as true. "N", lowercase "j", an empty
        /// string and null all give false.
        /// </summary>
        private bool GetBoolForString(string s_string) {
            if (s_string == "J" || s_string == "Y") {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Applies the font from FDVLib's cJTFonts to the whole ribbon.
        /// </summary>
        public void SetFont() {
            this.Font = cJTFonts.JTFont;
        }

        /// <summary>
        /// The shorter overloads pass a null tooltip, which leaves Hint unset, and a bar Id of -1.
        /// </summary>
        private void AddButtonToApplicationMenu(ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool begingroup) {
            AddButtonToApplicationMenu(ctl_parent, s_event, s_text, i_icon, i_largeicon, begingroup, null);
        }
        private void AddButtonToApplicationMenu(ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool begingroup, string s_tooltip) {
            AddButtonToApplicationMenu(ctl_parent, s_event, s_text, i_icon, i_largeicon, begingroup, s_tooltip, -1);
        }
        /// <summary>
        /// Creates a button for the application menu. The plain event string goes into Tag for
        /// ItemClick to split, an icon index of -1 means no icon, and a large icon also switches
        /// the item to large ribbon style. The item is registered in this control's Items before it
        /// is linked, and with a null parent it exists only in Items.
        /// </summary>
        private void AddButtonToApplicationMenu(ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool begingroup, string s_tooltip, int i_barid) {
            BarButtonItem btn_item = new BarButtonItem();
            btn_item.Id = i_barid;
            btn_item.Tag = s_event;
            btn_item.Caption = s_text;
            if (i_icon > -1) {
                btn_item.ImageIndex = i_icon;
            }
            if (i_largeicon > -1) {
                btn_item.LargeImageIndex = i_largeicon;
                btn_item.RibbonStyle = RibbonItemStyles.Large;
            }
            if (s_tooltip != null) {
                btn_item.Hint = s_tooltip;
            }

            this.Items.Add(btn_item);
            if (ctl_parent != null) {
                ctl_parent.ItemLinks.Add(btn_item, begingroup);
            }
        }
        private BarSubItem AddDropDownToAppMenu(ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool beginGroup) {
            return AddDropDownToAppMenu(ctl_parent, s_event, s_text, i_icon, i_largeicon, beginGroup, null);
        }
        /// <summary>
        /// Same steps as the button version, but builds a BarSubItem and returns it so callers can
        /// fill it through AddButtonToDropDown. Its Tag is the plain event string and its Id is
        /// left unset.
        /// </summary>
        private BarSubItem AddDropDownToAppMenu(ApplicationMenu ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, bool beginGroup, string s_tooltip) {
            BarSubItem btn_item = new BarSubItem();
            btn_item.Tag = s_event;
            btn_item.Caption = s_text;
            if (i_icon > -1) {
                btn_item.ImageIndex = i_icon;
            }
            if (i_largeicon > -1) {
                btn_item.LargeImageIndex = i_largeicon;
                btn_item.RibbonStyle = RibbonItemStyles.Large;
            }
            if (s_tooltip != null) {
                btn_item.Hint = s_tooltip;
            }
            this.Items.Add(btn_item);
            if (ctl_parent != null) {
                ctl_parent.ItemLinks.Add(btn_item, beginGroup);
            }
            return btn_item;
        }
        /// <summary>
        /// Builds one of two application menus depending on JTAppType. JTEiendom gets only reports,
        /// help and exit. Every other type gets search, modules, reports, home, help, logon and
        /// password entries, two start-page entries that depend on the database, and exit. Only the
        /// second layout sets menu_modules and gives several buttons fixed bar Ids.
        /// </summary>
        private void AddApplicationMenu(ApplicationMenu app_menu) {
            BarSubItem grp_help;
            if (cr.JTAppType == "JTEiendom") {
                BarSubItem grp_reports = AddDropDownToAppMenu(app_menu, "Reports", cJTApplicationText.GetMenuText("TBMReport"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"), true);
                AddButtonToDropDown(grp_reports, "Print_Selected", cJTApplicationText.GetMenuText("TBMReportSel"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"));
                AddButtonToDropDown(grp_reports, "Print_All", cJTApplicationText.GetMenuText("TBMReportAll"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"));

                grp_help = AddDropDownToAppMenu(app_menu, "Help", "Hjelp", ci.GetMenuIconIndex("HelpSmall"), ci.GetLargeMenuIconIndex("HelpLarge"), true);
                AddButtonToDropDown(grp_help, "About", cJTApplicationText.GetMenuText("LabelAbout"), ci.GetMenuIconIndex("JT7ImageSmall"), ci.GetLargeMenuIconIndex("JT7ImageSmall"));
                AddButtonToApplicationMenu(app_menu, "Exit", cJTApplicationText.GetMenuText("MExit"), -1, -1, true);
            }
            else {
                AddButtonToApplicationMenu(app_menu, "Search_EnterSearch", cJTApplicationText.GetMenuText("TBMSearch"), ci.GetMenuIconIndex("SearchSmall"), ci.GetLargeMenuIconIndex("SearchLarge"), true, cJTApplicationText.GetMenuText("ToolTipSearch"));
                // Kept in the menu_modules field so InitializeJTModules can later hang one
                // drop-down per module group beneath it.
                menu_modules = AddDropDownToAppMenu(app_menu, "Modules", cJTApplicationText.GetMenuText("Modules"), ci.GetMenuIconIndex("AppIcon1"), ci.GetLargeMenuIconIndex("AppIcon1"), true, "");

                BarSubItem grp_reports = AddDropDownToAppMenu(app_menu, "Reports", cJTApplicationText.GetMenuText("MReports"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"), true, cJTApplicationText.GetMenuText("ToolTipReports"));
                // Report entries use the overload that takes a tooltip and a fixed Id. Their tags
                // split in ItemClick, so "Print_Selected" raises key "Print" with value
                // "Selected".
                AddButtonToDropDown(grp_reports, "Print_Selected", cJTApplicationText.GetMenuText("MPrintSelected"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"), cJTApplicationText.GetMenuText("ToolTipPrintSelected"), 10001);
                AddButtonToDropDown(grp_reports, "Print_All", cJTApplicationText.GetMenuText("MPrintAll"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"), cJTApplicationText.GetMenuText("ToolTipPrintAll"), 10002);
                AddButtonToDropDown(grp_reports, "JTReports_Wizard", cJTApplicationText.GetMenuText("MPrintSpecial"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"), cJTApplicationText.GetMenuText("ToolTipPrintSpecial"), 10003);
                AddButtonToDropDown(grp_reports, "Print_Excel", cJTApplicationText.GetMenuText("MPrintExcel"), ci.GetMenuIconIndex("ExcelLarge"), ci.GetLargeMenuIconIndex("ExcelLarge"), cJTApplicationText.GetMenuText("ToolTipPrintExcel"), 10004);
                AddButtonToApplicationMenu(app_menu, "GotoModule_Minemapper", cJTApplicationText.GetMenuText("MHome"), ci.GetMenuIconIndex("HomeSmall"), ci.GetLargeMenuIconIndex("HomeLarge"), true, cJTApplicationText.GetMenuText("ToolTipHome"));

                grp_help = AddDropDownToAppMenu(app_menu, "Help", cJTApplicationText.GetMenuText("MHelp"), ci.GetMenuIconIndex("HelpSmall"), ci.GetLargeMenuIconIndex("HelpLarge"), true, cJTApplicationText.GetMenuText("ToolTipHelp"));
                AddButtonToDropDown(grp_help, "Help", cJTApplicationText.GetMenuText("MRefMan"), ci.GetMenuIconIndex("HelpSmall"), ci.GetLargeMenuIconIndex("HelpLarge"), cJTApplicationText.GetMenuText("ToolTipRefMan"), 10005);
                AddButtonToDropDown(grp_help, "About", cJTApplicationText.GetMenuText("MAbout"), ci.GetMenuIconIndex("AppIcon1"), ci.GetLargeMenuIconIndex("AppIcon1"), cJTApplicationText.GetMenuText("ToolTipAbout"), 10006);
                AddButtonToApplicationMenu(app_menu, "ChangeLogon", cJTApplicationText.GetMenuText("MChangeLogon"), -1, -1, true, cJTApplicationText.GetMenuText("ToolTipChangeLogon"));
                AddButtonToApplicationMenu(app_menu, "ChangePWD", cJTApplicationText.GetMenuText("MChangePWD"), -1, -1, true, "");

                // Shows the reset entry only when the current user has at least one
                // brukersporringer row with indeks strictly between 110 and 120, that is 111 to
                // 119. The user name goes through EscapeSql before it is placed into the literal.
                if (HelpClasses.GetDBInt("select count(*) from brukersporringer where brukerid = '" + EscapeSql(cr.JTUser) + "' and indeks > 110 and indeks < 120") > 0) {
                    AddButtonToApplicationMenu(app_menu, "ResetStartPage", cJTApplicationText.GetMenuText("ResetStartPage"), -1, -1, true, "");
                }
                // Same count for the user name with "_OLD" appended after escaping; for a user abc
                // the query compares brukerid with 'abc_OLD'. Both counts are taken once, while
                // the constructor builds the menu, so later changes to those rows do not add or
                // remove the entries.
                if (HelpClasses.GetDBInt("select count(*) from brukersporringer where brukerid = '" + EscapeSql(cr.JTUser) + "_OLD' and indeks > 110 and indeks < 120") > 0) {
                    AddButtonToApplicationMenu(app_menu, "FetchPrevUserStartPage", cJTApplicationText.GetMenuText("FetchPrevUserStartPage"), -1, -1, true, "");
                }
                AddButtonToApplicationMenu(app_menu, "Exit", cJTApplicationText.GetMenuText("MExit"), -1, -1, true, cJTApplicationText.GetMenuText("ToolTipExit"), 10007);
            }
        }

        /// <summary>
        /// Creates a drop-down inside a ribbon group. A given cJTMenuEvent replaces the string as
        /// Tag, so ItemClick works with that object's ToString() result rather than s_event. The
        /// item is added to Items even without a parent.
        /// </summary>
        private BarSubItem AddDropDownToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, cJTMenuEvent o_mev) {
            BarSubItem btndd_item = new BarSubItem();
            if (o_mev != null) {
                btndd_item.Tag = o_mev;
            }
            else {
                btndd_item.Tag = s_event;
            }
            btndd_item.Caption = s_text;
            if (i_icon > -1) {
                btndd_item.ImageIndex = i_icon;
            }
            this.Items.Add(btndd_item);

            if (ctl_parent != null) {
                ctl_parent.ItemLinks.Add(btndd_item);
            }

            return btndd_item;
        }

        /// <summary>
        /// Chain of overloads ending in the full version. A missing large icon becomes -1, the
        /// tooltip null, the bar Id -1 and the menu event null.
        /// </summary>
        private void AddButtonToDropDown(BarSubItem ctl_parent, string s_event, string s_text, int i_icon) {
            AddButtonToDropDown(ctl_parent, s_event, s_text, i_icon, -1);
        }
        private void AddButtonToDropDown(BarSubItem ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon) {
            AddButtonToDropDown(ctl_parent, s_event, s_text, i_icon, i_largeicon, null);
        }
        private void AddButtonToDropDown(BarSubItem ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, string s_tooltip) {
            AddButtonToDropDown(ctl_parent, s_event, s_text, i_icon, i_largeicon, s_tooltip, -1);
        }
        private void AddButtonToDropDown(BarSubItem ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, string s_tooltip, int i_barid) {
            AddButtonToDropDown(ctl_parent, s_event, s_text, i_icon, i_largeicon, s_tooltip, i_barid, null);
        }
        /// <summary>
        /// Adds a button inside a drop-down. As in the group version, a cJTMenuEvent takes
        /// precedence over the event string as Tag, a large icon turns on large ribbon style, and a
        /// null parent leaves the item registered in Items only.
        /// </summary>
        private void AddButtonToDropDown(BarSubItem ctl_parent, string s_event, string s_text, int i_icon, int i_largeicon, string s_tooltip, int i_barid, cJTMenuEvent o_mev) {
            BarButtonItem btn_item = new BarButtonItem();
            btn_item.Id = i_barid;
            if (o_mev != null) {
                btn_item.Tag = o_mev;
            }
            else {
                btn_item.Tag = s_event;
            }
            btn_item.Caption = s_text;
            if (i_icon > -1) {
                btn_item.ImageIndex = i_icon;
            }
            if (i_largeicon > -1) {
                btn_item.LargeImageIndex = i_largeicon;
                btn_item.RibbonStyle = RibbonItemStyles.Large;
            }
            if (s_tooltip != null) {
                btn_item.Hint = s_tooltip;
            }

            this.Items.Add(btn_item);
            if (ctl_parent != null) {
                ctl_parent.ItemLinks.Add(btn_item);
            }
        }

        /// <summary>
        /// Overload chain for group buttons. The shortest form makes a visible button with no group
        /// separator, large icon, tooltip, bar Id or menu event.
        /// </summary>
        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon) {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, true, true, false);
        }
        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_visible) {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_visible, false);
        }
        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_visible, bool b_startgroup) {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_visible, b_startgroup, -1);
        }
        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_visible, bool b_startgroup, int i_largeicon) {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_visible, b_startgroup, i_largeicon, null);
        }
        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_vis, bool b_startgroup, int i_largeicon, string s_tooltip) {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_vis, b_startgroup, i_largeicon, s_tooltip, -1);
        }

        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_vis, bool b_startgroup, int i_largeicon, string s_tooltip, int i_barid) {
            AddButtonToGroup(ctl_parent, s_event, s_text, i_icon, b_enabled, b_vis, b_startgroup, i_largeicon, s_tooltip, i_barid, null);
        }
        /// <summary>
        /// Builds a ribbon-group button. A "NewEvent" button is remembered in btn_new and always
        /// starts hidden, whatever b_vis says. Visibility and BeginGroup are applied to the link
        /// just appended, the last one in ItemLinks, so they belong to this placement rather than
        /// to the item. A large icon adds large style and the CaptionInMenu paint style.
        /// </summary>
        private void AddButtonToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_enabled, bool b_vis, bool b_startgroup, int i_largeicon, string s_tooltip, int i_barid, cJTMenuEvent o_mev) {
            BarButtonItem btn_item = new BarButtonItem();
            btn_item.Id = i_barid;
            bool b_visible = b_vis;
            if (s_event == "NewEvent") {
                btn_new = btn_item;
                b_visible = false;
            }

            if (o_mev != null) {
                btn_item.Tag = o_mev;
            }
            else {
                btn_item.Tag = s_event;
            }
            btn_item.Caption = s_text;
            if (i_icon > -1) {
                btn_item.ImageIndex = i_icon;
            }
            if (i_largeicon > -1) {
                btn_item.LargeImageIndex = i_largeicon;
                btn_item.RibbonStyle = RibbonItemStyles.Large;
                btn_item.PaintStyle = BarItemPaintStyle.CaptionInMenu;
            }
            if (s_tooltip != null) {
                btn_item.Hint = s_tooltip;
            }

            this.Items.Add(btn_item);
            if (ctl_parent != null) {
                ctl_parent.ItemLinks.Add(btn_item);
                if (!b_visible) {
                    ctl_parent.ItemLinks[ctl_parent.ItemLinks.Count - 1].Visible = false;
                }
                if (b_startgroup) {
                    ctl_parent.ItemLinks[ctl_parent.ItemLinks.Count - 1].BeginGroup = true;
                }
            }
        }

        private void AddCheckBoxToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_checked) {
            AddCheckBoxToGroup(ctl_parent, s_event, s_text, i_icon, b_checked, false);
        }
        private void AddCheckBoxToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_checked, bool b_startgroup) {
            AddCheckBoxToGroup(ctl_parent, s_event, s_text, i_icon, b_checked, b_startgroup, null);
        }
        /// <summary>
        /// Creates a check item. A cJTMenuEvent, when given, replaces the string Tag.
        /// </summary>
        private void AddCheckBoxToGroup(cJTRibbonPageGroup ctl_parent, string s_event, string s_text, int i_icon, bool b_checked, bool b_startgroup, cJTMenuEvent o_mev) {
            BarCheckItem item = new BarCheckItem();
            item.Caption = s_text;
            item.Checked = b_checked;
            if (o_mev != null) {
                item.Tag = o_mev;
            }
            else {
            item.Tag = s_event;
            }
            // ItemClick compares e.Item.Name with this exact string to recognise check items and
            // send "On" or "Off" instead of splitting the Tag at an underscore.
            item.Name = "BarCheckItem";
            if (i_icon > -1) {
                item.ImageIndex = i_icon;
            }
            this.Items.Add(item);
            if (ctl_parent != null) {
                ctl_parent.ItemLinks.Add(item);
                if (b_startgroup) {
                    ctl_parent.ItemLinks[ctl_parent.ItemLinks.Count - 1].BeginGroup = true;
                }
            }
        }

        /// <summary>
        /// Turns a tree-folder toggle into a stored setting and a configuration event. The
        /// EventArgs must be a cJTEventArgs or the cast throws, and only an EventParameter of
        /// exactly "true" counts as on. For EventType "Historikk" with parameter "false",
        /// cr.Showhistory becomes "N" and the raised event is ("ConfigChangeRequested",
        /// "ShowTreeObject_History_Off"). An unknown EventType changes no setting but still raises
        /// the event with "Notdefined".
        /// </summary>
        private void tst_btn_jttst_checkedchanged(object sender, System.EventArgs e) {
            cJTEventArgs jt_args = (cJTEventArgs)e;
string s_event = "Notdefined";
            bool b_value = false;
            if (jt_args.EventParameter == "true") {
                b_value = true;
            }
            if (jt_args.EventType == "Arbeidsordrer") {
                if (b_value) {
                    cr.Showworkorders = "J";
                    s_event = "ShowTreeObject_WorkOrders_On";
                }
                else {
                    cr.Showworkorders = "N";
                    s_event = "ShowTreeObject_WorkOrders_Off";
                }
            }
            else if (jt_args.EventType == "Bestillinger") {
                if (b_value) {
                    cr.Showorders = "J";
                    s_event = "ShowTreeObject_Orders_On";
                }
                else {
                    cr.Showorders = "N";
                    s_event = "ShowTreeObject_Orders_Off";
                }
            }
            else if (jt_args.EventType == "Jobbplan") {
                if (b_value) {
                    cr.Showjobs = "J";
                    s_event = "ShowTreeObject_Jobplan_On";
                }
                else {
                    cr.Showjobs = "N";
                    s_event = "ShowTreeObject_Jobplan_Off";
                }
            }
            else if (jt_args.EventType == "Historikk") {
                if (b_value) {
                    cr.Showhistory = "J";
                    s_event = "ShowTreeObject_History_On";
                }
                else {
                    cr.Showhistory = "N";
                    s_event = "ShowTreeObject_History_Off";
                }
            }
            if (jt_tabmenuclick != null) {
                jt_tabmenuclick(this, new cJTEventArgs("ConfigChangeRequested", s_event));
            }
        }

        /// <summary>
        /// Adds the search display group to tab_view on first use and shows it again afterwards.
        /// tab_view must already exist, which is true only in the full explorer layout.
        /// </summary>
        private void AddSearchViews() {
            if (tst_search == null) {
                tst_search = new cJTRibbonPageGroup();
                tst_search.Name = "tst_search";
                tst_search.Text = cJTApplicationText.GetMenuText("MDisplaySettings");

                AddButtonToGroup(tst_search, "Search_ShowDetails", cJTApplicationText.GetMenuText("MSearch_ShowDetails"), -1);

                tab_view.Groups.Add(tst_search);
            }
            else {
                tst_search.Visible = true;
            }
        }

        /// <summary>
        /// Creates the view page. Every group here is named "tst_view", which is why the view-page
        /// hiding pass in UpdateToolStripForModule leaves them visible. Combo boxes send their
        /// choice out through the EditValueChanged handlers, and check boxes send theirs through
        /// ItemClick.
        /// </summary>
        private void explorerviewmenu() {
            tab_view = new RibbonPage(cJTApplicationText.GetMenuText("MShow"));
            this.Pages.Add(tab_view);
            tst_colorsview = new cJTRibbonPageGroup();
            tst_colorsview.Name = "tst_view";
            tst_colorsview.Text = cJTApplicationText.GetMenuText("MColourThemes");

            // Skin names offered to the user. The chosen text is stored unchanged in
            // cJTWinLayout.JTSkinColors, and the combo starts on the value stored there now.
            RepositoryItemComboBox reppcol = new RepositoryItemComboBox();
            reppcol.Items.Add("Black");
            reppcol.Items.Add("Blue");
            reppcol.Items.Add("Caramel");
            reppcol.Items.Add("iMaginary");
            reppcol.Items.Add("Lilian");
            reppcol.Items.Add("Money Twins");
            reppcol.Items.Add("The Asphalt World");
            reppcol.Items.Add("Office 2007 Black");
            reppcol.Items.Add("Office 2007 Blue");
            reppcol.Items.Add("Office 2007 Green");
            reppcol.Items.Add("Office 2007 Pink");
            reppcol.Items.Add("Office 2007 Silver");
            reppcol.Items.Add("Office 2010 Black");
            reppcol.Items.Add("Office 2010 Blue");
            reppcol.Items.Add("Office 2010 Silver");
            reppcol.Items.Add("Coffee");
            reppcol.Items.Add("Dark Side");
            reppcol.Items.Add("Darkroom");
            reppcol.Items.Add("Foggy");
            reppcol.Items.Add("Glass Oceans");
            reppcol.Items.Add("High Contrast");
            reppcol.Items.Add("Liquid Sky");
            reppcol.Items.Add("London Liquid Sky");
            reppcol.Items.Add("McSkin");
            reppcol.Items.Add("Pumpkin");
            reppcol.Items.Add("Seven");
            reppcol.Items.Add("Seven Classic");
            reppcol.Items.Add("Sharp");
            reppcol.Items.Add("Sharp Plus");
            reppcol.Items.Add("Springtime");
            reppcol.Items.Add("Stardust");
            reppcol.Items.Add("Summer 2008");
            reppcol.Items.Add("Valentine");
            reppcol.Items.Add("Xmas 2008 Blue");
            reppcol.Items.Add("Whiteprint");
            reppcol.Items.Add("Blueprint");
            reppcol.Items.Add("Metropolis");
            reppcol.Items.Add("DevExpress Style");
            reppcol.Items.Add("DevExpress Dark Style");
            //Tilgjengelige temaer c:\program files (x86)\DevExpress 13.2\Components\Bin\Framework\DevExpress.LookAndFeel.v13.2.dll - vista
            // c:\program files (x86)\DevExpress 13.2\Components\Bin\Framework\DevExpress.LookAndFeel.v13.2.dll - win7
            //AdsTools, Basic, Blue, Caramel, Changer, Css3DarkSkin, DarkRoom, DashboardDark, DashboardLight, DevExpressDark, DevExpressStyle, Foggy, Glass, Iceberg, iMaginary, Lilian, LondonLiquidSky, Metropolis, MetropolisDark, Money, MoneyTwins, MoneyTwinsDark, Office2003, Office2007Black, Office2007Blue, Office2007Green, Office2007Pink, Office2007Silver, Office2010Black, Office2010Blue, Office2010Silver, Office2013, Office2013DarkGray, Office2013LightGray, Office2013White, Seven, SevenClassic, Sharp, SharpPlus, Springtime, Summer2008, The Asphalt World, Valentine, VisualStudio2013Dark, VisualStudio2013Light, WXI3, Xmas2008, Blueprint, Darkside, Liquidsky/Pumpkin, Sparkly, Stardust, Whiteprint 

            BarEditItem item_colors = new BarEditItem();
            item_colors.Edit = reppcol;
            item_colors.EditValue = cJTWinLayout.JTSkinColors;
            item_colors.Width = 120;
            item_colors.EditValueChanged += new EventHandler(com_colors_EditValueChanged);
            tst_colorsview.ItemLinks.Add(item_colors);
            tab_view.Groups.Add(tst_colorsview);

            tst_langview = new cJTRibbonPageGroup();
            tst_langview.Name = "tst_view";
            tst_langview.Text = cJTApplicationText.GetMenuText("MLanguage");

            RepositoryItemComboBox reppcol2 = new RepositoryItemComboBox();
            // The chosen language caption is stored unchanged in cr.UserLanguage and starts on its
            // current value.
            reppcol2.Items.Add("Norsk");
            reppcol2.Items.Add("English");
            BarEditItem item_lang = new BarEditItem();
            item_lang.Edit = reppcol2;
            item_lang.EditValue = cr.UserLanguage;
            item_lang.Width = 120;
            item_lang.EditValueChanged += new EventHandler(com_lang_EditValueChanged);
            tst_langview.ItemLinks.Add(item_lang);
            tab_view.Groups.Add(tst_langview);

            tst_showfoldersview = new cJTRibbonPageGroup();
            tst_showfoldersview.Name = "tst_view";
            tst_showfoldersview.Text = cJTApplicationText.GetMenuText("MAccFolders");
            tst_showfoldersview.AllowTextClipping = false;

            // The initial check state comes from cr.ShowObjFolders. Because this is a check item,
            // clicking raises ("ShowObjFolders", "On" or "Off") through ItemClick.
            // RemovePropertyView hides this whole group.
            AddCheckBoxToGroup(tst_showfoldersview, "ShowObjFolders", cJTApplicationText.GetMenuText("MShowObjFolders_On"), -1, cr.ShowObjFolders);
            tab_view.Groups.Add(tst_showfoldersview);

            tst_shownavsview = new cJTRibbonPageGroup();
            tst_shownavsview.Name = "tst_view";
            tst_shownavsview.Text = cJTApplicationText.GetMenuText("MShowNavigator");
            tst_showfoldersview.AllowTextClipping = false;
            // Always starts checked; clicking raises ("ShowNavigator", "On" or "Off").
            AddCheckBoxToGroup(tst_shownavsview, "ShowNavigator", cJTApplicationText.GetMenuText("MShowNavigator"), -1, true);
            tab_view.Groups.Add(tst_shownavsview);

            // The explorer layout buttons appear only when the AllowDetailInExplorer parameter is
            // exactly "Yes"; any other value, including null, leaves tst_explview null. Their tags
            // split to key "Explorer" with values such as "ShowTreeList".
            if (cr.GetJTParameter("AllowDetailInExplorer") == "Yes") {
                tst_explview = new cJTRibbonPageGroup();
                tst_explview.Name = "tst_view";
                tst_explview.Text = cJTApplicationText.GetMenuText("MDisplaySettings");
                AddButtonToGroup(tst_explview, "Explorer_ShowTreeListDetail", cJTApplicationText.GetMenuText("MExplorer_ShowTreeListDetail"), -1);
                AddButtonToGroup(tst_explview, "Explorer_ShowTreeDetail", cJTApplicationText.GetMenuText("MExplorer_ShowTreeDetail"), -1);
                AddButtonToGroup(tst_explview, "Explorer_ShowTreeList", cJTApplicationText.GetMenuText("MExplorer_ShowTreeList"), -1);
                tab_view.Groups.Add(tst_explview);
            }
        }

        /// <summary>
        /// Stores the chosen language, then asks listeners to apply it. EditValue must not be null
        /// here, because ToString() is called on it.
        /// </summary>
        void com_lang_EditValueChanged(object sender, EventArgs e) {
            cr.UserLanguage = ((BarEditItem)sender).EditValue.ToString();
            // The navigator and the explorer (QuadaNix) read the newer layer's language.
            FDVLib.cStartData.UserLanguage = cr.UserLanguage;
            if (jt_tabmenuclick != null) {
                jt_tabmenuclick(sender, new cJTEventArgs("SetISYDravoRiaLanguage"));
            }
        }

        /// <summary>
        /// Stores the chosen skin name and raises "SetISYDravoRiaSkin" so the owner can apply it.
        /// As with the language combo, a null EditValue would throw.
        /// </summary>
        private void com_colors_EditValueChanged(object sender, EventArgs e) {
            cJTWinLayout.JTSkinColors = ((BarEditItem)sender).EditValue.ToString();
            if (jt_tabmenuclick != null) {
                jt_tabmenuclick(sender, new cJTEventArgs("SetISYDravoRiaSkin"));
            }
        }

        private void AddGenerateJobplan() {
        }
        /// <summary>
        /// Built once, on the admin page. The owner-only buttons depend on who is logged in when it
        /// is first built. Outside the explorer layout, and for a user neither owner nor admin (a
        /// codes user's Administrasjon), tab_admin is null and there is nothing to build.
        /// </summary>
        private void AddAdminButtons() {
            if (tab_admin == null) {
                return;
            }
            // The owner check lowercases both names, so user ABC matches owner abc. The
            // customer-ID test for the MIBEDEX generator is also fixed when the group is created.
            // RunSQLCode and the My Page setup go to every user who reaches this point.
            if (tst_dbadmin == null) {
                tst_dbadmin = new cJTRibbonPageGroup();
                tab_admin.Groups.Add(tst_dbadmin);
                if (cr.JTUser.ToLower() == cr.DBOwner.ToLower()) {
                    AddButtonToGroup(tst_dbadmin, "ShowDBAdminTool", cJTApplicationText.GetMenuText("TBMDBATool"), ci.GetMenuIconIndex("DatabaseConfigSmall"), true, true, true, ci.GetLargeMenuIconIndex("DatabaseConfigLarge"), "");
                    if (cr.CustomerID == "1000" || cr.CustomerID == "2001") {
                        AddButtonToGroup(tst_dbadmin, "GenerateMIBEDEX", cJTApplicationText.GetMenuText("TBMGenMIBEDEX"), ci.GetMenuIconIndex("GenJobPlanSmall"), true, true, true, ci.GetLargeMenuIconIndex("GenJobPlanLarge"), "");
                    }
                    AddButtonToGroup(tst_dbadmin, "GenerateScript", cJTApplicationText.GetMenuText("TBMGenScript"), ci.GetMenuIconIndex("DatabaseScriptSmall"), true, true, true, ci.GetLargeMenuIconIndex("DatabaseScriptLarge"), "");
                }

                AddButtonToGroup(tst_dbadmin, "RunSQLCode", cJTApplicationText.GetMenuText("RUNSQLCODE"), ci.GetMenuIconIndex("DatabaseRunSmall"), true, true, true, ci.GetLargeMenuIconIndex("DatabaseRunLarge"), "");
                AddButtonToGroup(tst_dbadmin, "ShowMyPageAdminTool", cJTApplicationText.GetMenuText("SHOWMYPAGESETUP"), ci.GetMenuIconIndex("MyPageConfigSmall"), true, true, true, ci.GetLargeMenuIconIndex("MyPageConfigLarge"), "");
            }
            else {
                tst_dbadmin.Visible = true;
            }
        }

        /// <summary>
        /// Adds a single GenBestOrder button to tab_explorer on first call. The group has no Name,
        /// so both hiding passes hide it again.
        /// </summary>
        private void AddBestOrderButtons() {
            if (tst_bestorder == null) {
                tst_bestorder = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_bestorder);
                AddButtonToGroup(tst_bestorder, "GenBestOrder", cJTApplicationText.GetMenuText("TBMGenBestOrder"), ci.GetMenuIconIndex("JTImageDBSmallForm"), true, true, true, ci.GetLargeMenuIconIndex("JTImageDBSmallForm"), "");
            }
            else {
                tst_bestorder.Visible = true;
            }
        }

        /// <summary>
        /// Image handling spans both pages: a viewer check box and a view-type switch on tab_view,
        /// and a new-image button on tab_explorer. Each of the three groups is built once and shown
        /// again later. None has a Name, so module changes hide all three, and node changes hide
        /// the explorer one.
        /// </summary>
        private void AddImageConfig() {
            if (tst_viewmedia == null) {
                tst_viewmedia = new cJTRibbonPageGroup();
                tab_view.Groups.Add(tst_viewmedia);
                bool b_vis = false;
                // The viewer check box reflects cr.ShowWindowsPictureViewer only when it is
                // created; later calls do not refresh it.
                if (cr.ShowWindowsPictureViewer) {
                    b_vis = true;
                }
                AddCheckBoxToGroup(tst_viewmedia, "ImageViewer", cJTApplicationText.GetMenuText("MViewer"), ci.GetMenuIconIndex("JPEGFile"), b_vis);
            }
            else {
                tst_viewmedia.Visible = true;
            }

            if (tst_staticeditmedia == null) {
                tst_staticeditmedia = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_staticeditmedia);
                AddButtonToGroup(tst_staticeditmedia, "NewDBDoc_ImageDB", cJTApplicationText.GetMenuText("TBMNewImage"), ci.GetMenuIconIndex("NewSmall"), true, true, true, ci.GetLargeMenuIconIndex("NewLarge"), "Setter inn et nytt bilde direkte i databasen uten at det opprettes ny snarvei");
            }
            else {
                tst_staticeditmedia.Visible = true;
            }

            if (tst_staticviewmedia == null) {
                tst_staticviewmedia = new cJTRibbonPageGroup();
                tab_view.Groups.Add(tst_staticviewmedia);
                AddButtonToGroup(tst_staticviewmedia, "ChangeViewType_Image", cJTApplicationText.GetMenuText("TBMChangeViewImage"), -1);
            }
            else {
                tst_staticviewmedia.Visible = true;
            }
        }

        /// <summary>
        /// Document buttons depend on licensing, tested only when the group is first built. Without
        /// the IDAINT module the three new-document buttons always appear; with it they appear only
        /// when cr.IDAINTAdvanced is set. In both cases SetCheckOutPath also needs
        /// DOKUMENT_AVANSERT. With IDAINT but not the advanced setting, an empty group is still
        /// added.
        /// </summary>
        private void AddDocumentConfig() {
            if (tst_staticeditdocument == null) {
                tst_staticeditdocument = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_staticeditdocument);
                if (!cr.CheckModule("IDAINT")) {
                    AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocDB", cJTApplicationText.GetMenuText("TBMNewDoc"), ci.GetMenuIconIndex("NewSmall"), true, true, true, ci.GetLargeMenuIconIndex("NewLarge"), "Setter inn et nytt dokument direkte i databasen uten at det opprettes ny snarvei");
                    AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocDBNonE", cJTApplicationText.GetMenuText("TBMNewDocNoE"), ci.GetMenuIconIndex("NewSmall"), true, true, true, ci.GetLargeMenuIconIndex("NewLarge"), "Setter inn et nytt ikke-elektronisk dokument direkte i databasen uten at det opprettes ny snarvei");
                    AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocLink", cJTApplicationText.GetMenuText("MNewDokLink"), ci.GetMenuIconIndex("NewSmall"), true, true, true, ci.GetLargeMenuIconIndex("NewLarge"), "Setter inn en ny dokumentlink");
                    if (cr.CheckModule("DOKUMENT_AVANSERT")) {
                        AddButtonToGroup(tst_staticeditdocument, "SetCheckOutPath", cJTApplicationText.GetMenuText("SetCheckOutPath"), ci.GetMenuIconIndex("YellowF"), true, true, true, ci.GetLargeMenuIconIndex("YellowF"), "");
                    }
                }
                else {
                    if (cr.IDAINTAdvanced)
                    {
                        AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocDB", cJTApplicationText.GetMenuText("TBMNewDoc"), ci.GetMenuIconIndex("NewSmall"), true, true, true, ci.GetLargeMenuIconIndex("NewLarge"), "Setter inn et nytt dokument direkte i databasen uten at det opprettes ny snarvei");
                        AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocDBNonE", cJTApplicationText.GetMenuText("TBMNewDocNoE"), ci.GetMenuIconIndex("NewSmall"), true, true, true, ci.GetLargeMenuIconIndex("NewLarge"), "Setter inn et nytt ikke-elektronisk dokument direkte i databasen uten at det opprettes ny snarvei");
                        AddButtonToGroup(tst_staticeditdocument, "NewDBDoc_DocLink", cJTApplicationText.GetMenuText("MNewDokLink"), ci.GetMenuIconIndex("NewSmall"), true, true, true, ci.GetLargeMenuIconIndex("NewLarge"), "Setter inn en ny dokumentlink");
                        if (cr.CheckModule("DOKUMENT_AVANSERT"))
                        {
                            AddButtonToGroup(tst_staticeditdocument, "SetCheckOutPath", cJTApplicationText.GetMenuText("SetCheckOutPath"), ci.GetMenuIconIndex("YellowF"), true, true, true, ci.GetLargeMenuIconIndex("YellowF"), "");
                        }
                    }
                }
            }
            else {
                tst_staticeditdocument.Visible = true;
            }

            // View-type switch for documents, on tab_view. It has no Name, so the view-page pass
            // hides it on module changes.
            if (tst_staticviewdocument == null) {
                tst_staticviewdocument = new cJTRibbonPageGroup();
                tab_view.Groups.Add(tst_staticviewdocument);
                AddButtonToGroup(tst_staticviewdocument, "ChangeViewType_Document", cJTApplicationText.GetMenuText("TBMChangeViewDocument"), -1);
            }
            else {
                tst_staticviewdocument.Visible = true;
            }
        }

        /// <summary>
        /// Export group for depreciation data. Only this method creates it; AddEconomyEditToolbar
        /// merely shows it again when it exists.
        /// </summary>
        private void AddEconomyConfig() {
            if (tst_staticediteconomy == null) {
                tst_staticediteconomy = new cJTRibbonPageGroup(); tst_staticediteconomy.Text = "Eksport";
                tab_explorer.Groups.Add(tst_staticediteconomy);
                AddButtonToGroup(tst_staticediteconomy, "ExportData_Depreciation", cJTApplicationText.GetMenuText("TBMTransferDep"), ci.GetMenuIconIndex("ExportSmall"), true, true, true, ci.GetLargeMenuIconIndex("ExportLarge"), "Overfører avskrivningsinformasjon til eksternt system");
            }
            else {
                tst_staticediteconomy.Visible = true;
            }
        }

        /// <summary>
        /// Four folder toggles whose initial state comes from the cr strings through
        /// GetBoolForString. Orders and job plan each start a new link group. Their tags contain no
        /// underscore, so ItemClick raises, for example, ("Bestillinger", "On").
        /// </summary>
        private void AddPlantConfig() {
            if (tst_viewplant == null) {
                tst_viewplant = new cJTRibbonPageGroup();
                tst_viewplant.Text = cJTApplicationText.GetMenuText("TBMShowFolders");
                tab_view.Groups.Add(tst_viewplant);
                AddCheckBoxToGroup(tst_viewplant, "Bestillinger", cJTApplicationText.GetMenuText("TBMOrders"), ci.GetMenuIconIndex("BlueF"), GetBoolForString(cr.Showorders), true);
                AddCheckBoxToGroup(tst_viewplant, "Arbeidsordrer", cJTApplicationText.GetMenuText("TBMWO"), ci.GetMenuIconIndex("BlueF"), GetBoolForString(cr.Showworkorders));
                AddCheckBoxToGroup(tst_viewplant, "Jobbplan", cJTApplicationText.GetMenuText("TBMJP"), ci.GetMenuIconIndex("BlueF"), GetBoolForString(cr.Showjobs), true);
                AddCheckBoxToGroup(tst_viewplant, "Historikk", cJTApplicationText.GetMenuText("TBMHist"), ci.GetMenuIconIndex("BlueF"), GetBoolForString(cr.Showhistory));
            }
            else {
                tst_viewplant.Visible = true;
            }
        }
        /// <summary>
        /// Two plain buttons. ItemClick splits "Explorer_WebView_Off" at the first underscore into
        /// key "Explorer" and value "WebView_Off".
        /// </summary>
        private void AddPropertyConfig() {
            if (tst_viewproperty == null) {
                tst_viewproperty = new cJTRibbonPageGroup();
                tst_viewproperty.Text = cJTApplicationText.GetMenuText("TBMShowFolders");
                tab_view.Groups.Add(tst_viewproperty);
                AddButtonToGroup(tst_viewproperty, "Explorer_WebView_Off", cJTApplicationText.GetMenuText("TBMShowProp"), ci.GetMenuIconIndex("BlueF"));
                AddButtonToGroup(tst_viewproperty, "Explorer_WebView_On", cJTApplicationText.GetMenuText("TBMShowWeb"), ci.GetMenuIconIndex("BlueF"));
            }
            else {
                tst_viewproperty.Visible = true;
            }
        }
        /// <summary>
        /// Handles a navigation-group change or a list refresh. EventParameter supplies s_event and
        /// EventParameter2 the module name, with null treated as empty. After the two hiding
        /// passes, the first matching branch adds that module's groups. The order matters: for
        /// example, "Bilder" and any name containing "IMAGES" are tested before "Search". Finally,
        /// the New button's first link is shown only when cFunctions.GetNewEventForModule returns a
        /// non-empty string for the module.
        /// </summary>
        private void UpdateToolStripForModule(FDVSQL.cJTEventArgs ev_args) {
            string s_event = ev_args.EventParameter;
            string s_eventpar = ev_args.EventParameter2;
            if (s_eventpar == null) {
                s_eventpar = "";
            }

            // For list refreshes, the node's ObjectCategory overrides EventParameter, but only
            // when a node is attached.
            if (ev_args.EventType == "ListGridChanged") {
                if (ev_args.EventNode != null) {
                    s_event = ev_args.EventNode.ObjectCategory;
                }
            }

            // Hides every explorer group except those named "tst_edit". The cast expects every
            // group on the page to be a cJTRibbonPageGroup.
            cJTRibbonPageGroup grp_menu;
            if (tab_explorer != null) {
                foreach (object t in tab_explorer.Groups) {
                    grp_menu = ((cJTRibbonPageGroup)t);
                    if (grp_menu.Name != "tst_edit") {
                        grp_menu.Visible = false;
                    }
                }
            }

            // Same pass for tab_view, sparing only "tst_view" groups, so module-specific view
            // groups disappear until their Add* method shows them again.
            if (tab_view != null) {
                foreach (object t in tab_view.Groups) {
                    grp_menu = ((cJTRibbonPageGroup)t);
                    if (grp_menu.Name != "tst_view") {
                        grp_menu.Visible = false;
                    }
                }
            }

            // For "Anlegg" nothing is added again, so only the groups spared by the hiding passes
            // stay visible.
            if (s_eventpar == "Anlegg") //Plantview er special
            {
            }
            else if (s_eventpar == "Eiendomsforhold") {
                RemovePropertyView();
            }
            else if (s_event == "RCMJP" || s_eventpar == "RCMJP") {
                AddToolbarJobPackaging();
            }
            else if (s_eventpar == "Dashboard") {
                // Hides every page of the ribbon; nothing in this method makes a page visible
                // again.
                foreach (RibbonPage rp in this.Pages) {
                    rp.Visible = false;
                }
            }
            else if (s_eventpar == "Bilder" || s_eventpar.IndexOf("IMAGES") > -1) //view imgs
            {
                AddImageConfig();
            }
            else if (s_eventpar == "Dokumenter" || s_eventpar.IndexOf("DOCS") > -1) //view docs
            {
                AddDocumentConfig();
            }
            else if (s_event == "Search" || s_eventpar == "Search" || s_eventpar == "Shortcuts") //search
            {
                // Search, shortcut lists and a search s_event share the view-page search group and
                // the explorer-page search edit group.
                AddSearchViews();
                AddSearchEdit();
            }
            else if (s_eventpar == "Admin") {
                AddGenerateJobplan();
                AddAdminButtons();
            }
            else if (s_eventpar == "Bilag") {
                // Economy export appears only for one of two specific customer IDs and only for a
                // user with update privilege on "okonomi". Otherwise the module shows only the
                // spared groups.
                if ((cr.CustomerID == "1000" || cr.CustomerID == "2001") && cr.CheckUpdatePriv("okonomi")) {
                    AddEconomyConfig();
                }
            }
            else if (s_eventpar == "MinKalend") {
                AddToolbarForResourcePlan("MyCalendar");
            }
            else if (s_eventpar == "Jobbplan") {
                AddToolbarForJobPlan();
            }
            else if (s_eventpar == "Lager") {
                AddToolbarForLager();
            }
            // btn_new is null outside the full explorer layout. Only the first link of the item is
            // switched.
            if (btn_new != null) {
                if (cFunctions.GetNewEventForModule(s_eventpar).Length > 0) {
                    if (((BarItem)btn_new).Links.Count > 0) {
                        ((BarItem)btn_new).Links[0].Visible = true;
                    }
                }
                else {
                    if (((BarItem)btn_new).Links.Count > 0) {
                        ((BarItem)btn_new).Links[0].Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the home page. All its groups are named "tst_edit", so neither hiding pass
        /// touches them. tst_report starts hidden, and because the passes spare it as well, it
        /// keeps the state set here.
        /// </summary>
        private void explorereditmenu() {
            //Primærvalg
            tab_explorer = new RibbonPage(cJTApplicationText.GetMenuText("MHomeRibbon"));
            this.Pages.Add(tab_explorer);
            tst_edit = new cJTRibbonPageGroup();
            tst_edit.Name = "tst_edit";
            // The Home button appears only for JTFDV, FENRIVIO and JTFDVBasis; its tag splits into
            // ("NavGroupChanged", "Minemapper").
            if (cr.JTAppType == "JTFDV" || cr.JTAppType == "FENRIVIO" || cr.JTAppType == "JTFDVBasis") {
                AddButtonToGroup(tst_edit, "NavGroupChanged_Minemapper", cJTApplicationText.GetMenuText("MHome"), ci.GetMenuIconIndex("HomeSmall"), true, true, true, ci.GetLargeMenuIconIndex("HomeLarge"), cJTApplicationText.GetMenuText("ToolTipHome"));
            }
            AddButtonToGroup(tst_edit, "Search_EnterSearch", cJTApplicationText.GetMenuText("TBMSearch"), ci.GetMenuIconIndex("SearchSmall"), true, true, true, ci.GetLargeMenuIconIndex("SearchLarge"), cJTApplicationText.GetMenuText("ToolTipSearch"));
            // This button is captured in btn_new and created hidden.
            AddButtonToGroup(tst_edit, "NewEvent", cJTApplicationText.GetMenuText("TBMNew"), ci.GetMenuIconIndex("NewSmall"), true, true, true, ci.GetLargeMenuIconIndex("NewLarge"), cJTApplicationText.GetMenuText("ToolTipNew"));
            tab_explorer.Groups.Add(tst_edit);

            tst_editsave = new cJTRibbonPageGroup();
            tst_editsave.Name = "tst_edit";
            AddButtonToGroup(tst_editsave, "Save", cJTApplicationText.GetMenuText("TBMSave"), ci.GetMenuIconIndex("SaveSmall"), true, true, true, ci.GetLargeMenuIconIndex("SaveLarge"), cJTApplicationText.GetMenuText("ToolTipSave"), 20001);
            tab_explorer.Groups.Add(tst_editsave);

            tst_report = new cJTRibbonPageGroup();
            tst_report.Name = "tst_edit";
            tst_report.Text = cJTApplicationText.GetMenuText("TBMReport");
            tst_report.ShowCaptionButton = false;
            tst_report.Visible = false;
             AddButtonToGroup(tst_report, "Print_Selected", cJTApplicationText.GetMenuText("MPrint"), ci.GetMenuIconIndex("PrintSmall"), true, true, true);
            // The e-mail and calendar request buttons exist only with the OUTLOOK module, which is
            // checked once, here.
            if (cr.CheckModule("OUTLOOK")) {
                AddButtonToGroup(tst_report, "SendEMail", cJTApplicationText.GetMenuText("MEMail"), ci.GetMenuIconIndex("EMail"));
                AddButtonToGroup(tst_report, "SendCalendarRequest", cJTApplicationText.GetMenuText("MCalReq"), ci.GetMenuIconIndex("EMail"));
            }
            tab_explorer.Groups.Add(tst_report);

            tst_refreshview = new cJTRibbonPageGroup();
            tst_refreshview.Name = "tst_edit";
            AddButtonToGroup(tst_refreshview, "Refresh", cJTApplicationText.GetMenuText("MRefresh"), ci.GetMenuIconIndex("RefreshSmall"), true, true, true, ci.GetLargeMenuIconIndex("RefreshLarge"), cJTApplicationText.GetMenuText("ToolTipRefresh"), 20002);
            tab_explorer.Groups.Add(tst_refreshview);

            if (cr.CheckModule("TIMELISTE")) {
                tst_timeliste = new cJTRibbonPageGroup();
                tst_timeliste.Name = "tst_edit";
                AddButtonToGroup(tst_timeliste, "VisTimeliste", cJTApplicationText.GetMenuText("VisTimeliste"), ci.GetMenuIconIndex("CoinSmall"), true, true, true, ci.GetLargeMenuIconIndex("CoinLarge"), "", 20004);
                tab_explorer.Groups.Add(tst_timeliste);
            }

            // The properties button, tagged "Get", is left out when the TEKOK module is licensed.
            if (!cr.CheckModule("TEKOK")) {
                tst_editobj = new cJTRibbonPageGroup();
                tst_editobj.Name = "tst_edit";
                AddButtonToGroup(tst_editobj, "Get", cJTApplicationText.GetMenuText("MProperties"), ci.GetMenuIconIndex("PropSmall"), true, true, true, ci.GetLargeMenuIconIndex("PropLarge"), cJTApplicationText.GetMenuText("ToolTipRefresh"), 20003);
                tab_explorer.Groups.Add(tst_editobj);                
            }
        }

        /// <summary>
        /// Enables job buttons from the node's status. Plan buttons need SystemStatus "B" or
        /// ObjectCatType2 "C". Execute buttons need status "P" on a node that is not HISTORY. Print
        /// and e-mail are on for such "P" nodes and otherwise off for ObjectCatType2 "B" or "F".
        /// Delete is off for status "B". Enabled is set on the item, so it applies to every link of
        /// it. tst_editjob must exist, which AddJobEditToolbar ensures beforehand.
        /// </summary>
        private void UpdateJobEditToolbar(cNodeType popupnode) {
            tst_editjob.Visible = true;
            foreach (DevExpress.XtraBars.BarItemLink mnuitem in tst_editjob.ItemLinks) {
                BarItem i = mnuitem.Item;
                string s = i.Tag.ToString();
                if (s == "JobEvent_Plan" || s == "JobEvent_PlanAndEdit") {
                    if (popupnode.SystemStatus == "B" || popupnode.ObjectCatType2 == "C") {
                        i.Enabled = true;
                    }
                    else {
                        i.Enabled = false;
                    }
                }
                else if (s == "JobEvent_Execute" || s == "JobEvent_ExecuteAndEdit" || s == "JobEvent_ExecutePartly") {
                    if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY") {
                        i.Enabled = true;
                    }
                    else {
                        i.Enabled = false;
                    }
                }
                else if (s == "JobEvent_NotExecuted" || s == "JobEvent_NotExecutedAndEdit") {
                    if (popupnode.ObjectCatType2 == "J" || popupnode.NodeType == "HISTORY") {
                        i.Enabled = false;
                    }
                    else {
                        i.Enabled = true;
                    }
                }
                else if (s == "Print_SelectedWorkOrder") {
                    if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY") {
                        i.Enabled = true;
                    }
                    else {
                        if (popupnode.ObjectCatType2 == "B" || popupnode.ObjectCatType2 == "F") {
                            i.Enabled = false;
                        }
                        else {
                            i.Enabled = true;
                        }
                    }
                }
                else if (s == "SendWorkOrderEMail") {
                    if (popupnode.SystemStatus == "P" && popupnode.NodeType != "HISTORY") {
                        i.Enabled = true;
                    }
                    else {
                        if (popupnode.ObjectCatType2 == "B" || popupnode.ObjectCatType2 == "F") { //Ikke ordre og bestilling
                            i.Enabled = false;
                        }
                        else {
                            // Outside status "P", e-mail for other categories is on only when
                            // cJob.ManualEmailIsDefined returns true for the category and status
                            // pair.
                            if (cJob.ManualEmailIsDefined(popupnode.ObjectCatType2, popupnode.SystemStatus)) {
                                i.Enabled = true;
                            }
                            else {
                                i.Enabled = false;
                            }
                        }
                    }
                }
                else if(s == "Delete") {
                    if(popupnode.SystemStatus == "B") {
                        i.Enabled = false;
                    }
                    else {
                        i.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Hides the object-folders check group on tab_view. The view-page pass spares it because
        /// of its "tst_view" name, so hiding it is left to this method.
        /// </summary>
        private void RemovePropertyView() {
            if (this.tst_showfoldersview != null) {
                tst_showfoldersview.Visible = false;
            }
        }

        /// <summary>
        /// Hides the document-relation group if it was ever built; AddDocRelToolbar shows it again.
        /// </summary>
        private void RemoveDocRelView() {
            if (this.tst_editadddocrel != null) {
                tst_editadddocrel.Visible = false;
            }
        }

        /// <summary>
        /// Grid editing group, named "tst_edit" so it survives both hiding passes once built. Save,
        /// insert and delete start new link groups, and the two copy buttons sit beside the button
        /// before them.
        /// </summary>
        private void AddGridEdit() {
            if (tst_editgrid == null) {
                tst_editgrid = new cJTRibbonPageGroup();
                tst_editgrid.Text = cJTApplicationText.GetMenuText("TBMDataEdit");
                tst_editgrid.Name = "tst_edit";
                tab_explorer.Groups.Add(tst_editgrid);
                AddButtonToGroup(tst_editgrid, "Save", cJTApplicationText.GetMenuText("TBMSave"), ci.GetMenuIconIndex("SaveSmall"), true, true, true, ci.GetLargeMenuIconIndex("SaveLarge"), null);

                AddButtonToGroup(tst_editgrid, "InsertRow", cJTApplicationText.GetMenuText("InsertRow"), ci.GetMenuIconIndex("NewSmall"), true, true, true);
                AddButtonToGroup(tst_editgrid, "CopyRow", cJTApplicationText.GetMenuText("CopyRow"), ci.GetMenuIconIndex("Copy"), true, true, false);
                AddButtonToGroup(tst_editgrid, "CopyField", cJTApplicationText.GetMenuText("CopyField"), ci.GetMenuIconIndex("Copy"), true, true, false);
                AddButtonToGroup(tst_editgrid, "DeleteRow", cJTApplicationText.GetMenuText("DeleteRow"), ci.GetMenuIconIndex("DeleteSmall"), true, true, true);
            }
            else {
                tst_editgrid.Visible = true;
            }
        }

        /// <summary>
        /// The search edit group is skipped entirely under TEKOK. Named "tst_editmodule", it is
        /// hidden by module changes but spared by active-node changes.
        /// </summary>
        private void AddSearchEdit() {
            if (!cr.CheckModule("TEKOK")) {
                if (tst_editsearch == null) {
                    tst_editsearch = new cJTRibbonPageGroup();
                    tst_editsearch.Text = "";
                    tst_editsearch.Name = "tst_editmodule";
                    tab_explorer.Groups.Add(tst_editsearch);
                    AddButtonToGroup(tst_editsearch, "Search_EditSearchData", cJTApplicationText.GetMenuText("TBMEditData"), ci.GetMenuIconIndex("NewSmall"), true, true, true);
                    AddButtonToGroup(tst_editsearch, "Search_ShowDetails", cJTApplicationText.GetMenuText("MSearch_ShowDetails"), ci.GetMenuIconIndex("PropSmall"), true, true, true);
                }
                else {
                    tst_editsearch.Visible = true;
                }
            }
        }

        /// <summary>
        /// Map connect, show and unlink buttons. The group has no Name, so both explorer hiding
        /// passes hide it until this method is called again.
        /// </summary>
        private void AddPropertyEdit() {
            if (tst_editwarrant == null) {
                tst_editwarrant = new cJTRibbonPageGroup();
                tst_editwarrant.Text = cJTApplicationText.GetMenuText("TBMMapFunctions");
                tab_explorer.Groups.Add(tst_editwarrant);
                AddButtonToGroup(tst_editwarrant, "Map_ConnectToMapObject", cJTApplicationText.GetMenuText("TBMMapConnect"), ci.GetMenuIconIndex("BlueF"), true, true, true);
                AddButtonToGroup(tst_editwarrant, "Map_ShowMapObject", cJTApplicationText.GetMenuText("TBMMapShow"), ci.GetMenuIconIndex("BlueF"), true, true, true);
                AddButtonToGroup(tst_editwarrant, "Map_DeleteLinkToMapObject", cJTApplicationText.GetMenuText("TBMMapDeleteRel"), ci.GetMenuIconIndex("BlueF"), true, true, true);
            }
            else {
                tst_editwarrant.Visible = true;
            }
        }

        private void AddUserEditToolbar(cNodeType thisnode) { }

        private void AddProfileEditToolbar(cNodeType thisnode) { }

        /// <summary>
        /// Builds the job group once. The quick plan, quick execute, partial execution and OUTLOOK
        /// buttons are decided by the settings at that moment. Returns without doing anything when
        /// tab_explorer is absent; UpdateObjectToolbar calls it only when the page exists.
        /// </summary>
        private void AddJobEditToolbar() {
            if (tab_explorer != null) {
                if (tst_editjob == null) {
                    tst_editjob = new cJTRibbonPageGroup();
                    tst_editjob.Text = cJTApplicationText.GetUserMessage("MJobHandle");
                    tab_explorer.Groups.Add(tst_editjob);
                    if (cr.AllowQuickPlan) {
                        AddButtonToGroup(tst_editjob, "JobEvent_Plan", cJTApplicationText.GetMenuText("TBMPlan"), ci.GetMenuIconIndex("Plan"), true, true, true);
                    }
                    AddButtonToGroup(tst_editjob, "JobEvent_PlanAndEdit", cJTApplicationText.GetMenuText("TBMPlanEdit"), ci.GetMenuIconIndex("PlanAndEdit"));
                    if (cr.AllowQuickExecution) {
                        AddButtonToGroup(tst_editjob, "JobEvent_Execute", cJTApplicationText.GetMenuText("TBMExecute"), ci.GetMenuIconIndex("Execute"), true, true, true);
                    }
                    AddButtonToGroup(tst_editjob, "JobEvent_ExecuteAndEdit", cJTApplicationText.GetMenuText("TBMExecuteEdit"), ci.GetMenuIconIndex("ExecuteAndEdit"));
                    if (cr.AllowPartialExecution) {
                        AddButtonToGroup(tst_editjob, "JobEvent_ExecutePartly", cJTApplicationText.GetMenuText("TBMExecutePartly"), ci.GetMenuIconIndex("Execute"), true, true, true);
                    }
                    AddButtonToGroup(tst_editjob, "JobEvent_NotExecutedAndEdit", cJTApplicationText.GetMenuText("TBMNotExecuted"), ci.GetMenuIconIndex("Execute"));

                    AddButtonToGroup(tst_editjob, "Print_SelectedWorkOrder", cJTApplicationText.GetMenuText("TBMPrintWO"), ci.GetMenuIconIndex("PrintSmall"), true, true, true);
                    if (cr.CheckModule("OUTLOOK")) {
                        AddButtonToGroup(tst_editjob, "SendWorkOrderEMail", cJTApplicationText.GetMenuText("TBMSendEMailWO"), ci.GetMenuIconIndex("EMail"));
                        AddButtonToGroup(tst_editjob, "SendCalendarRequest", cJTApplicationText.GetMenuText("MCalReq"), ci.GetMenuIconIndex("EMail"));
                    }
                }
                else {
                    tst_editjob.Visible = true;
                }
            }
        }
        /// <summary>
        /// Needs DOKUMENT or MEDIA. On the first build, those modules decide which buttons go
        /// inside. With neither module nothing is built, and later calls check again.
        /// </summary>
        private void AddDocRelToolbar() {
            if (cr.CheckModule("DOKUMENT") || cr.CheckModule("MEDIA")){
                if (tst_editadddocrel == null) {
                    tst_editadddocrel = new cJTRibbonPageGroup();
                    tst_editadddocrel.Text = cJTApplicationText.GetUserMessage("MDocRel");
                    tab_explorer.Groups.Add(tst_editadddocrel);
                    if (cr.CheckModule("DOKUMENT")) {
                        AddButtonToGroup(tst_editadddocrel, "NewRel_Doc", cJTApplicationText.GetMenuText("MNewDocRel"), ci.GetMenuIconIndex("DocSmall"), true, true, true);
                        AddButtonToGroup(tst_editadddocrel, "NewRel_DocFromDB", cJTApplicationText.GetMenuText("MNewDocRelFromDB"), ci.GetMenuIconIndex("DocSmall"));
                    }
                    if (cr.CheckModule("MEDIA")) {
                        AddButtonToGroup(tst_editadddocrel, "NewRel_Image", cJTApplicationText.GetMenuText("MNewImageRel"), ci.GetMenuIconIndex("PhotoSmall"), true, true, true);
                        AddButtonToGroup(tst_editadddocrel, "NewRel_ImageFromDB", cJTApplicationText.GetMenuText("MNewImageRelFromDB"), ci.GetMenuIconIndex("PhotoSmall"));
                    }
                }
                else {
                    tst_editadddocrel.Visible = true;
                }
            }
        }
        /// <summary>
        /// JTEiendom gets a map button regardless of the node. Other app types get the
        /// move-to-store group only when the node's IndividualFollowUp is "J"; otherwise nothing is
        /// added.
        /// </summary>
        private void AddEquipEditToolbar(cNodeType activenode) {
            if (cr.JTAppType == "JTEiendom") {
                if (tst_editequip == null) {
                    tst_editequip = new cJTRibbonPageGroup();
                    tst_editequip.ShowCaptionButton = false;
                    tab_explorer.Groups.Add(tst_editequip);
                    AddButtonToGroup(tst_editequip, "ShowMap", cJTApplicationText.GetMenuText("TBMShowMap"), ci.GetMenuIconIndex("WebVisning"), true, true, true);
                }
                else {
                    tst_editequip.Visible = true;
                }
            }
            else {
                if (activenode.IndividualFollowUp == "J") {
                    if (tst_editindivid == null) {
                        tst_editindivid = new cJTRibbonPageGroup();
                        tab_explorer.Groups.Add(tst_editindivid);
                        AddButtonToGroup(tst_editindivid, "MoveIndivid_MoveToStore", cJTApplicationText.GetMenuText("TBMMoveInd"), ci.GetMenuIconIndex("PropSmall"), true, true, false);
                    }
                    else {
                        tst_editindivid.Visible = true;
                    }
                }
            }
        }
        /// <summary>
        /// The condition groups as (category "U" and follow-up "J") or category "C", because
        /// &amp;&amp; binds tighter than ||. Category "C" gets move and new-part buttons. Nodes of
        /// category "U" with follow-up get their own group with relate-from-store and move buttons.
        /// </summary>
        private void AddIndividEditToolbar(cNodeType activenode) {
            if (activenode.ObjectCategory == "U" && activenode.IndividualFollowUp == "J" || activenode.ObjectCategory == "C") {
                if (activenode.ObjectCategory == "C") {
                    if (tst_editindivid_ind == null) {
                        tst_editindivid_ind = new cJTRibbonPageGroup();
                        tab_explorer.Groups.Add(tst_editindivid_ind);
                        AddButtonToGroup(tst_editindivid_ind, "MoveIndivid_MoveToStore", cJTApplicationText.GetMenuText("TBMMoveInd"), ci.GetMenuIconIndex("PropSmall"), true, true, false);
                        AddButtonToGroup(tst_editindivid_ind, "MoveIndivid_MoveToPlant", cJTApplicationText.GetMenuText("TBMMoveIndPlant"), ci.GetMenuIconIndex("PropSmall"), true, true, false);
                        AddButtonToGroup(tst_editindivid_ind, "New_Individ", cJTApplicationText.GetMenuText("TBMIndPart"), ci.GetMenuIconIndex("PropSmall"), true, true, false);
                    }
                    else {
                        tst_editindivid_ind.Visible = true;
                    }
                    // Both move buttons are enabled or disabled on every call, including right
                    // after the group is first built, depending on whether ObjectCatType is
                    // "SUBIND".
                    foreach (DevExpress.XtraBars.BarItemLink mnuitem in tst_editindivid_ind.ItemLinks) {
                        DevExpress.XtraBars.BarItem i = mnuitem.Item;
                        string s = i.Tag.ToString();
                        if (s == "MoveIndivid_MoveToStore" || s == "MoveIndivid_MoveToPlant") {
                            if (activenode.ObjectCatType == "SUBIND") {
                                i.Enabled = false;
                            }
                            else {
                                i.Enabled = true;
                            }
                        }
                    }
                }
                else if (activenode.ObjectCategory == "U" && activenode.IndividualFollowUp == "J") {
                    if (tst_editindivid_eq == null) {
                        tst_editindivid_eq = new cJTRibbonPageGroup();
                        tab_explorer.Groups.Add(tst_editindivid_eq);
                        AddButtonToGroup(tst_editindivid_eq, "MoveIndivid_RelateFromStore", cJTApplicationText.GetMenuText("TBMMoveIndFromStore"), ci.GetMenuIconIndex("PropSmall"), true, true, false);
                        AddButtonToGroup(tst_editindivid_eq, "MoveIndivid_MoveToStore", cJTApplicationText.GetMenuText("TBMMoveInd"), ci.GetMenuIconIndex("PropSmall"), true, true, false);
                        AddButtonToGroup(tst_editindivid_eq, "MoveIndivid_MoveToPlant", cJTApplicationText.GetMenuText("TBMMoveIndPlant"), ci.GetMenuIconIndex("PropSmall"), true, true, false);
                    }
                    else {
                        tst_editindivid_eq.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// The first call builds only the show-document group. Later calls also show
        /// tst_staticeditdocument again when AddDocumentConfig has built it.
        /// </summary>
        private void AddDocumentEditToolbar() {
            if (tst_editdocument == null) {
                tst_editdocument = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_editdocument);
                AddButtonToGroup(tst_editdocument, "ShowObject", cJTApplicationText.GetMenuText("TBMShowDoc"), ci.GetMenuIconIndex("DocSmall"), true, true, true);
            }
            else {
                if (tst_staticeditdocument != null) {
                    tst_staticeditdocument.Visible = true;
                }
                tst_editdocument.Visible = true;
            }
        }

        private void AddDocFolderEditToolbar() { }
        private void AddDocFolderDepEditToolbar() { }

        /// <summary>
        /// Same pattern for single images: the first call adds the show-image group, and later
        /// calls also show tst_staticeditmedia again if it exists.
        /// </summary>
        private void AddImageEditToolbar() {
            if (tst_editimage == null) {
                tst_editimage = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_editimage);
                AddButtonToGroup(tst_editimage, "ShowObject", cJTApplicationText.GetMenuText("TBMShowImage"), ci.GetMenuIconIndex("PhotoSmall"), true, true, true);
            }
            else {
                if (tst_staticeditmedia != null) {
                    tst_staticeditmedia.Visible = true;
                }
                tst_editimage.Visible = true;
            }
        }

        private void AddImageFolderEditToolbar() {
            if (tst_editimgfolder == null) {
                tst_editimgfolder = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_editimgfolder);
                AddButtonToGroup(tst_editimgfolder, "NewFolder_Image", cJTApplicationText.GetMenuText("TBMNewFolder"), ci.GetMenuIconIndex("YellowF"), true, true, true);
                // The second button uses the long overload so it can carry a tooltip; the -1 means
                // no large icon.
                AddButtonToGroup(tst_editimgfolder, "NewRel_Image", cJTApplicationText.GetMenuText("TBMNewImage2"), ci.GetMenuIconIndex("NewSmall"), true, true, false, -1, "Setter inn nytt bilder i databasen og oppretter ny snarvei til bildet i aktiv mappe");
            }
            else {
                if (tst_staticeditmedia != null) {
                    tst_staticeditmedia.Visible = true;
                }
                tst_editimgfolder.Visible = true;
            }
        }

        /// <summary>
        /// Never creates a group. It only shows again the economy export group built by
        /// AddEconomyConfig, so nothing appears before that has happened.
        /// </summary>
        private void AddEconomyEditToolbar(cNodeType thisnode) {
            if (tst_staticediteconomy != null) {
                tst_staticediteconomy.Visible = true;
            }
        }

        private void AddImageFolderDepEditToolbar() {
            if (this.tst_editimgfolder_dep == null) {
                this.tst_editimgfolder_dep = new cJTRibbonPageGroup();
                this.tab_explorer.Groups.Add(tst_editimgfolder_dep);
                this.AddButtonToGroup(tst_editimgfolder_dep, "NewFolder_DepI", cJTApplicationText.GetMenuText("TBMNewFolder"), ci.GetMenuIconIndex("YellowF"), true, true, true);
                this.AddButtonToGroup(tst_editimgfolder_dep, "New_Image", cJTApplicationText.GetMenuText("TBMNewImage2"), ci.GetMenuIconIndex("NewSmall"), true, true, false, -1, "Setter inn nytt bilder i databasen og oppretter ny snarvei til bildet i aktiv mappe");
            }
            else {
                if (tst_staticeditmedia != null) {
                    tst_staticeditmedia.Visible = true;
                }
                if (tst_editimgfolder_dep != null) {
                    tst_editimgfolder_dep.Visible = true;
                }
            }
        }

        /// <summary>
        /// tst_lovselect is shared with the other selection layouts. Whichever method runs first
        /// builds it with its buttons, and later callers only show it again. Named "tst_lovselect",
        /// it survives active-node changes. b_ok decides the OK button only on that first build.
        /// </summary>
        private void AddToolbarForLOVSelect(bool b_ok) {
            if (tst_lovselect == null) {
                tst_lovselect = new cJTRibbonPageGroup();
                tst_lovselect.Name = "tst_lovselect";
                tab_explorer.Groups.Add(tst_lovselect);
                AddButtonToGroup(tst_lovselect, "Cancel", cJTApplicationText.GetMenuText("MCancel"), ci.GetMenuIconIndex("BlueF"), true, true, false, ci.GetLargeMenuIconIndex("CancelLarge"), cJTApplicationText.GetMenuText("ToolTipCancel"));
                if (b_ok) {
                    AddButtonToGroup(tst_lovselect, "OK", cJTApplicationText.GetMenuText("TBMReturnObjects"), ci.GetMenuIconIndex("LinkSmall"), true, true, true, ci.GetLargeMenuIconIndex("LinkLarge"), cJTApplicationText.GetMenuText("ToolTipExitReturn"));
                }
            }
            else {
                tst_lovselect.Visible = true;
            }
        }

        /// <summary>
        /// External-list variant of the shared selection group, with only a Close button.
        /// </summary>
        private void AddToolbarForExternalList() {
            if (tst_lovselect == null) {
                tst_lovselect = new cJTRibbonPageGroup();
                tst_lovselect.Name = "tst_lovselect";
                tab_explorer.Groups.Add(tst_lovselect);
                AddButtonToGroup(tst_lovselect, "Close", cJTApplicationText.GetMenuText("CLOSE"), ci.GetMenuIconIndex("BlueF"), true, true, false, ci.GetLargeMenuIconIndex("CancelLarge"), cJTApplicationText.GetMenuText("ToolTipCancel"));
            }
            else {
                tst_lovselect.Visible = true;
            }
        }
        /// <summary>
        /// Not cached: each call adds a fresh report group with print and Excel export buttons. The
        /// constructor calls it once, for the LISTREP layout.
        /// </summary>
        private void AddToolbarForListRep() {
            cJTRibbonPageGroup tst_lovselect2 = new cJTRibbonPageGroup();
            tst_lovselect2.Name = "tst_lovselect";
            tab_explorer.Groups.Add(tst_lovselect2);
            AddButtonToGroup(tst_lovselect2, "Print", cJTApplicationText.GetMenuText("MPrint"), ci.GetMenuIconIndex("Print"), true, true, false, ci.GetLargeMenuIconIndex("PrintLarge"), cJTApplicationText.GetMenuText("ToolTipPrint"));
            AddButtonToGroup(tst_lovselect2, "ExportToExcel", cJTApplicationText.GetMenuText("ExportToExcel"), ci.GetMenuIconIndex("Excel"), true, true, false, ci.GetLargeMenuIconIndex("ExcelLarge"), cJTApplicationText.GetMenuText("ToolTipPrintAllExcel"));
        }
        /// <summary>
        /// Reuses the tst_editsave field. In the FORMSTD layout it is still null, so a fresh Save
        /// group with no Name and a fixed tooltip is built.
        /// </summary>
        private void AddToolbarForFormWindow() {
            if (tst_editsave == null) {
                tst_editsave = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_editsave);
                AddButtonToGroup(tst_editsave, "Save", cJTApplicationText.GetMenuText("TBMSave"), ci.GetMenuIconIndex("SaveSmall"), true, true, true, ci.GetLargeMenuIconIndex("SaveLarge"), "Lagrer endringer i aktivt detaljbilde");
            }
            else {
                tst_editsave.Visible = true;
            }
        }
        /// <summary>
        /// Media selection variant of the shared group. Unlike AddToolbarForLOVSelect it sets no
        /// Name, so the pass in UpdateObjectToolbar does not spare it.
        /// </summary>
        private void AddToolbarForLOVMDB() {
            if (tst_lovselect == null) {
                tst_lovselect = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_lovselect);
                AddButtonToGroup(tst_lovselect, "Cancel", cJTApplicationText.GetMenuText("MCancel"), ci.GetMenuIconIndex("BlueF"), true, true, false, ci.GetLargeMenuIconIndex("CancelLarge"), cJTApplicationText.GetMenuText("ToolTipCancel"));
                AddButtonToGroup(tst_lovselect, "OK", cJTApplicationText.GetMenuText("MExitReturn"), ci.GetMenuIconIndex("LinkSmall"), true, true, true, ci.GetLargeMenuIconIndex("LinkLarge"), cJTApplicationText.GetMenuText("ToolTipExitReturn"));
            }
            else {
                tst_lovselect.Visible = true;
            }

        }
        /// <summary>
        /// Document selection variant, plus a revisions button when the REVISJON module is
        /// licensed. Without that module, tst_lovshowrevisions stays null and the module test is
        /// repeated on each call.
        /// </summary>
        private void AddToolbarForLOVJTDocS() {
            if (tst_lovselect == null) {
                tst_lovselect = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_lovselect);
                AddButtonToGroup(tst_lovselect, "Cancel", cJTApplicationText.GetMenuText("MCancel"), ci.GetMenuIconIndex("BlueF"), true, true, false, ci.GetLargeMenuIconIndex("CancelLarge"), cJTApplicationText.GetMenuText("ToolTipCancel"));
                AddButtonToGroup(tst_lovselect, "OK", cJTApplicationText.GetMenuText("MExitReturn"), ci.GetMenuIconIndex("LinkSmall"), true, true, true, ci.GetLargeMenuIconIndex("LinkLarge"), cJTApplicationText.GetMenuText("ToolTipDocExitReturn"));
            }
            else {
                tst_lovselect.Visible = true;
            }
            if (tst_lovshowrevisions == null) {
                if (cr.CheckModule("REVISJON")) {
                    tst_lovshowrevisions = new cJTRibbonPageGroup();
                    tab_explorer.Groups.Add(tst_lovshowrevisions);
                    AddButtonToGroup(tst_lovshowrevisions, "ShowRevisions", cJTApplicationText.GetMenuText("MShowRevs"), ci.GetMenuIconIndex("BlueF"), true, true, false, ci.GetLargeMenuIconIndex("ViewRevLarge"), cJTApplicationText.GetMenuText("ToolTipShowRevisions"));
                }
            }
            else {
                tst_lovshowrevisions.Visible = true;
            }
        }
        /// <summary>
        /// Editor variant whose OK button is labelled save-and-close.
        /// </summary>
        private void AddToolbarForEditor() {
            if (tst_lovselect == null) {
                tst_lovselect = new cJTRibbonPageGroup();
                tab_explorer.Groups.Add(tst_lovselect);
                AddButtonToGroup(tst_lovselect, "Cancel", cJTApplicationText.GetMenuText("MCancel"), ci.GetMenuIconIndex("BlueF"), true, true, false, ci.GetLargeMenuIconIndex("CancelLarge"), cJTApplicationText.GetMenuText("ToolTipCancel"));
                AddButtonToGroup(tst_lovselect, "OK", cJTApplicationText.GetMenuText("MSaveAndClose"), ci.GetMenuIconIndex("Save"), true, true, true, ci.GetLargeMenuIconIndex("SaveLarge"), cJTApplicationText.GetMenuText("ToolTipSave"));
            }
            else {
                tst_lovselect.Visible = true;
            }
        }

        /// <summary>
        /// Job plan layout: generate, calendar and resource management groups, all skipped under
        /// TEKOK. They are named "tst_jp", which no hiding pass spares, so each module change hides
        /// them until this method runs again.
        /// </summary>
        private void AddToolbarForJobPlan() {
            if (!cr.CheckModule("TEKOK")) {
                if (tst_jobplan == null) {
                    tst_jobplan = new cJTRibbonPageGroup();
                    tst_jobplan.Name = "tst_jp";
                    tab_explorer.Groups.Add(tst_jobplan);
                    AddButtonToGroup(tst_jobplan, "JobPlan_GenJobPlan", cJTApplicationText.GetMenuText("TBMGenJobPlan"), ci.GetMenuIconIndex("GenJobPlanSmall"), true, true, false, ci.GetLargeMenuIconIndex("GenJobPlanLarge"), "");
                }
                else {
                    tst_jobplan.Visible = true;
                }
                if (tst_resourceplan == null) {
                    tst_resourceplan = new cJTRibbonPageGroup();
                    tst_resourceplan.Name = "tst_jp";
                    tab_explorer.Groups.Add(tst_resourceplan);
                    AddButtonToGroup(tst_resourceplan, "ShowResources_ShowJobs", cJTApplicationText.GetMenuText("WOCalendar"), ci.GetMenuIconIndex("CalendarSmall"), false, true, false, ci.GetLargeMenuIconIndex("CalendarLarge"), "");
                    AddButtonToGroup(tst_resourceplan, "ShowResources_AVDJOBS", cJTApplicationText.GetMenuText("MCalenderDep"), ci.GetMenuIconIndex("CalendarLevelSmall"), false, true, false, ci.GetLargeMenuIconIndex("CalendarLevelLarge"), "");
                }
                else {
                    tst_resourceplan.Visible = true;
                }
                if (tst_resourceManagement == null) {
                    tst_resourceManagement = new cJTRibbonPageGroup();
                    tst_resourceManagement.Name = "tst_jp";
                    tab_explorer.Groups.Add(tst_resourceManagement);
                    AddButtonToGroup(tst_resourceManagement, "ShowResourceManagement", cJTApplicationText.GetMenuText("TBMResourceManagement"), ci.GetMenuIconIndex("ResourceManagementSmall"), true, true, false, ci.GetLargeMenuIconIndex("ResourceManagementLarge"), "");
                }
                else {
                    tst_resourceManagement.Visible = true;
                }
            }
        }
        /// <summary>
        /// Stock intake and withdrawal buttons, left out when the ORCLR12 module is licensed.
        /// Reached from the "Lager" module and from node categories containing LAGER or LEV.
        /// </summary>
        private void AddToolbarForLager() {
            if (!cr.CheckModule("ORCLR12")) {
                if (tst_lager == null) {
                    tst_lager = new cJTRibbonPageGroup();
                    tst_lager.Name = "tst_lager";
                    tab_explorer.Groups.Add(tst_lager);
                    AddButtonToGroup(tst_lager, "LagerUttak", cJTApplicationText.GetMenuText("NEWLAGERUTTAK"), ci.GetMenuIconIndex("New"), true, true, false, ci.GetLargeMenuIconIndex("NewLarge"), "");
                    AddButtonToGroup(tst_lager, "LagerMottak", cJTApplicationText.GetMenuText("NEWLAGERMOTTAK"), ci.GetMenuIconIndex("New"), true, true, false, ci.GetLargeMenuIconIndex("NewLarge"), "");
                }
                else {
                    tst_lager.Visible = true;
                }
            }
        }
        

        /// <summary>
        /// Job packaging group for "RCMJP". Its "tst_res" name keeps it visible through active-node
        /// changes but not through module changes.
        /// </summary>
        private void AddToolbarJobPackaging() {
            if (tst_jobpack == null) {
                tst_jobpack = new cJTRibbonPageGroup();
                tst_jobpack.Name = "tst_res";
                tst_jobpack.Text = cJTApplicationText.GetMenuText("MResources");
                tab_explorer.Groups.Add(tst_jobpack);
                AddButtonToGroup(tst_jobpack, "RCM_PackJobs", cJTApplicationText.GetMenuText("PackJobs"), ci.GetMenuIconIndex("NewSmall"), true, true, false, ci.GetLargeMenuIconIndex("NewLarge"), "");
                AddButtonToGroup(tst_jobpack, "RCM_ClearSelection", cJTApplicationText.GetMenuText("ClearSelection"), ci.GetMenuIconIndex("Delete"), true, true, false, ci.GetLargeMenuIconIndex("DeleteLarge"), "");
            }
            else {
                tst_jobpack.Visible = true;
            }
        }
        private void AddToolbarForResourcePlan(string s_param) {
            AddToolbarForResourcePlan(s_param, null);
        }

        /// <summary>
        /// Only "MyCalendar" builds anything: a registration group named "tst_res". Any other
        /// s_param leaves the ribbon unchanged.
        /// </summary>
        private void AddToolbarForResourcePlan(string s_param, string s_param2) {
            if (s_param == "MyCalendar") {
                if (tst_resourceedit2 == null) {
                    tst_resourceedit2 = new cJTRibbonPageGroup();
                    tst_resourceedit2.Name = "tst_res";
                    tst_resourceedit2.Text = cJTApplicationText.GetMenuText("MEdit");
                    tab_explorer.Groups.Add(tst_resourceedit2);
                    AddButtonToGroup(tst_resourceedit2, "ResourcePlan_RegMyResUse", cJTApplicationText.GetMenuText("TBMRegFravar"), ci.GetMenuIconIndex("NewSmall"), true, true, true, ci.GetLargeMenuIconIndex("NewLarge"), ""); 
                }
                else {
                    tst_resourceedit2.Visible = true;
                }
            }
        }

        /// <summary>
        /// Forwards a chosen grouping to listeners as ("ChangeGroupBy", value); EditValue must not
        /// be null.
        /// </summary>
        private void com_grp_EditValueChanged(object sender, EventArgs e) {
            //Send endring til viewet
            string s_selectedgrp = ((BarEditItem)sender).EditValue.ToString();
            if (jt_tabmenuclick != null) {
                jt_tabmenuclick(sender, new cJTEventArgs("ChangeGroupBy", s_selectedgrp));
            }
        }

        /// <summary>
        /// Same for the calendar view type, raised as ("ChangeCalViewType", value).
        /// </summary>
        private void com_view_EditValueChanged(object sender, EventArgs e) {
            //Send endring til viewet
            string s_selectedview = ((BarEditItem)sender).EditValue.ToString();
            if (jt_tabmenuclick != null) {
                jt_tabmenuclick(sender, new cJTEventArgs("ChangeCalViewType", s_selectedview));
            }
        }

        /// <summary>
        /// When the object info group exists, appends two labels 250 wide: the node's full tag
        /// name, looked up through cCommonSQL on the active connection, and a help text. Earlier
        /// labels are not removed, so each call adds two more.
        /// </summary>
        private void UpdateObjectInfo(cNodeType objnode) {
            if (tst_objectinfo != null) {
                BarStaticItem item;
                item = new BarStaticItem();
                item.Caption = cCommonSQL.ObjectNameFullTag(cActiveConn.ActiveConn, objnode.NodeCode);
                item.Width = 250;
                tst_objectinfo.ItemLinks.Add(item);

                item = null;
                item = new BarStaticItem();
                item.Caption = cJTApplicationText.GetMenuText("TBMChooseResourceHelp");
                item.Width = 250;
                tst_objectinfo.ItemLinks.Add(item);

            }
        }

        /// <summary>
        /// Guard between the person-category and department combos. Choosing one clears the other
        /// by setting its link's EditValue. If that assignment raises the other handler, the flag
        /// is true at that moment, which stops it from clearing back, so the two handlers cannot
        /// bounce values between each other.
        /// </summary>
        bool b_reset = false;
        private void com_pers_EditValueChanged(object sender, EventArgs e) {
            //Send endring til viewet
            string s_selectedpers = ((BarEditItem)sender).EditValue.ToString();
            if (!b_reset) {
                // Looks for groups tagged "ChooseDep" and clears their link whose editor is named
                // "ChooseDep". Every link in such a group must be a BarEditItemLink, or the
                // foreach cast throws.
                foreach (RibbonPageGroup grp_menu in this.tab_explorer.Groups) {
                    if (grp_menu.Tag != null && grp_menu.Tag.ToString() == "ChooseDep") {
                        foreach (BarEditItemLink li in grp_menu.ItemLinks) {
                            if (li.Edit.Name == "ChooseDep") {
                                b_reset = true;
                                li.EditValue = "";
                                b_reset = false;
                            }
                        }
                    }
                }
            }

            // Raised in every case, including a change caused by the other combo clearing this
            // one.
            if (jt_tabmenuclick != null) {
                jt_tabmenuclick(sender, new cJTEventArgs("ResourcePlan_ShowResources", "PERSCAT", s_selectedpers));
            }
        }

        /// <summary>
        /// Opens a value list for the button's cControl and writes the first selected node's
        /// NodeCode into the BarEditItem held in DetValue. Nothing changes when the button has no
        /// Tag, the control has no ControlLOVType, the selection is cancelled or empty, or DetValue
        /// is null.
        /// </summary>
        private void btnedit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {
            if (e.Button.Tag != null) {
                cControl o_control = (cControl)e.Button.Tag;
                if (o_control.ControlLOVType != null) {
                    ArrayList list_selnodes = new System.Collections.ArrayList();
                    list_selnodes = cWinFunctions.ShowLOV(cActiveConn.ActiveConn, "", o_control.ControlLOVType);
                    cNodeType o_node = null;
                    if (list_selnodes != null && list_selnodes.Count > 0) {
                        o_node = (cNodeType)list_selnodes[0];
                    }
                    if (o_node != null) {
                        if (o_control.DetValue != null) {
                            ((BarEditItem)o_control.DetValue).EditValue = o_node.NodeCode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards a chosen equipment code as ("ResourcePlan_ShowResources", "EQUIPMENT", code).
        /// </summary>
        private void btn_equip_EditValueChanged(object sender, EventArgs e) {
            //Send endring til viewet
            string s_selected = ((BarEditItem)sender).EditValue.ToString();
            if (jt_tabmenuclick != null) {
                jt_tabmenuclick(sender, new cJTEventArgs("ResourcePlan_ShowResources", "EQUIPMENT", s_selected));
            }
        }

        /// <summary>
        /// Mirror of com_pers_EditValueChanged: clears the person-category combo under the same
        /// b_reset guard and raises the department choice as "AVDJOBS".
        /// </summary>
        private void com_dep_EditValueChanged(object sender, EventArgs e) {
            //Send endring til viewet
            string s_selectedpers = ((BarEditItem)sender).EditValue.ToString();
            if (!b_reset) {
                foreach (RibbonPageGroup grp_menu in this.tab_explorer.Groups) {
                    if (grp_menu.Tag != null && grp_menu.Tag.ToString() == "ChoosePersCat") {
                        foreach (BarEditItemLink li in grp_menu.ItemLinks) {
                            if (li.Edit.Name == "ChoosePersCat") {
                                b_reset = true;
                                li.EditValue = "";
                                b_reset = false;
                            }
                        }
                    }
                }
            }

            if (jt_tabmenuclick != null) {
                jt_tabmenuclick(sender, new cJTEventArgs("ResourcePlan_ShowResources", "AVDJOBS", s_selectedpers));
            }
        }


        /// <summary>
        /// Loads toolbar rows from jtmenyelementer for one category, variant and level, ordered by
        /// sortering. Only menu types TOOLBAR or POPUPANDTOOLBAR count, and brukerid must equal the
        /// current user or the literal '%'. A null or empty variant means "STD". Node types
        /// starting "ISYE_" also get rows from cISYEReadConfig, using the text after that prefix.
        /// Failures are shown to the user and not rethrown, so callers go on with whatever ds
        /// holds.
        /// </summary>
        private void GetToolbarFromDB(cDBConn conn, ref DataSet ds, string s_cat, string s_var, int i_lev, string s_nodetype) {
            string s_result = "OK";
            try {
                string s_variant = s_var;
                if (s_var == null || s_var.Length == 0) {
                    s_variant = "STD";
                }
                string s_checkvariant = s_variant;
                // The column ledetekst_ plus cr.LangSuffix picks the caption for the current
                // language; ItemsFromDB reads the same column name.
                s_result = conn.GetDataSet(ref ds, "jtmenyelementer", "select kategori, variant, nivaa, ledetekst_" + cr.LangSuffix + ", hendelse, stortikon, ikon, navn, tilhorer, type, startgruppe, modul, kommando from jtmenyelementer where (menytype = 'TOOLBAR' or menytype = 'POPUPANDTOOLBAR') and brukerid in ('%','" + EscapeSql(cr.JTUser) + "') and kategori = '" + EscapeSql(s_cat) + "' and variant = '" + EscapeSql(s_checkvariant) + "' and nivaa = " + i_lev.ToString() + " order by sortering");
                if (s_nodetype.StartsWith("ISYE_")) {
                    cISYEReadConfig.GetToolsISYE(conn, ref ds, s_cat, true, s_nodetype.Substring(5));
                }
                if (s_result != "OK") {
                    throw (new cDBException(s_result));
                }
                // Fallback when no rows were found, except for ISYE node types. First retry the
                // same level with variant STD, then, at STD, step down one level at a time until
                // level 1. For category U, variant X and level 3 the tries are (X,3), (STD,3),
                // (STD,2), (STD,1), stopping at the first that returns rows.
                if (ds.Tables[0].Rows.Count == 0 && !s_nodetype.StartsWith("ISYE")) { //Ikke hent nivå ett varianten for ISYE
                    //Prøv standardvariant
                    if (s_variant != "STD") {
                        GetToolbarFromDB(conn, ref ds, s_cat, "STD", i_lev, s_nodetype);
                    }
                    else {//Bruk nivå en på aktuell variant
                        if (i_lev > 1) {
                            GetToolbarFromDB(conn, ref ds, s_cat, s_variant, i_lev - 1, s_nodetype);
                        }
                    }
                }
            }
            catch (cDBException dbe) {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e) {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Rebuilds the database-defined groups on a page. Earlier groups named "tst_groupfromdb"
        /// are removed and disposed first, walking the collection backwards so that removal does
        /// not skip entries. Category "ADM" reads the rows of category "U", and the node type
        /// defaults to "JT" when there is no node. Each item is tagged with a cJTMenuEvent built
        /// from hendelse and kommando.
        /// </summary>
        private void ItemsFromDB(cDBConn conn, RibbonPage this_page, cNodeType popupnode, string s_cat_in, string s_var, int i_lev) {
            string s_cat = s_cat_in;
            try {
                if (this_page != null) {
                    for (int j = this_page.Groups.Count - 1; j > -1; j--) {
                        cJTRibbonPageGroup grp = (cJTRibbonPageGroup)this_page.Groups[j];
                        if (grp.Name == "tst_groupfromdb") {
                            this_page.Groups.Remove(grp);
                            grp.Dispose();
                        }
                    }
                    if (s_cat == "ADM") {
                        s_cat = "U";
                    }
                    DataSet ds = new DataSet();
                    string s_nodetype = "JT";
                    if (popupnode != null) {
                        s_nodetype = popupnode.NodeType;
                    }
                    GetToolbarFromDB(conn, ref ds, s_cat, s_var, i_lev, s_nodetype);

                    // grp and menu_dd carry state from row to row, so rows must arrive in
                    // sortering order, with a drop-down row before its children.
                    if (ds.Tables[0].Rows.Count > 0) {
                        cJTRibbonPageGroup grp = null;
                        BarSubItem menu_dd = null;
                        bool b_skip;
                        bool b_visible;
                        cJTMenuEvent mev = null;
                        foreach (DataRow dr in ds.Tables[0].Rows) {
                            b_skip = false;
                            // A row that names a module is skipped unless that module is licensed;
                            // an empty modul column means always allowed.
                            if (dr["modul"].ToString().Length > 0) {
                                if (!cr.CheckModule(dr["modul"].ToString())) {
                                    b_skip = true;
                                }
                            }
                            if (!b_skip) {
                                // Only these five type values produce items; rows of any other
                                // type are ignored.
                                if (dr["type"].ToString() == "BARITEMRIBBON" || dr["type"].ToString() == "BARITEM" || dr["type"].ToString() == "MENYELEMENT" || dr["type"].ToString() == "MENYELEMENTONOFF" || dr["type"].ToString() == "MENYELEMENTDROPDOWN") {
                                    b_visible = true;
                                    mev = new cJTMenuEvent(dr["hendelse"].ToString(), dr["kommando"].ToString());
                                    //Alle punkter må testes, for hver hendelse kan det finnes min- og maxtestbetingelser
                                    string s = dr["hendelse"].ToString();
                                    // Limits per event: new equipment-area and equipment-group
                                    // entries are hidden on physical equipment, and all three
                                    // new-equipment entries are hidden above level 9.
                                    if (s == "New_EquipArea") // Ny anleggsrelatert
                                    {
                                        if (popupnode.IsPhysicalEquipment != null && popupnode.IsPhysicalEquipment.ToUpper() == "J") {
                                            b_visible = false;
                                        }
                                        if (i_lev > 9) {
                                            b_visible = false;
                                        }
                                    }
                                    else if (s == "New_EquipGroup") // Ny materiellgruppe
                                    {
                                        if (popupnode.IsPhysicalEquipment != null && popupnode.IsPhysicalEquipment.ToUpper() == "J") {
                                            b_visible = false;
                                        }
                                        if (i_lev > 9) {
                                            b_visible = false;
                                        }
                                    }
                                    else if (s == "New_Equip")// Ny delanleggkatalog
                                    {
                                        if (i_lev > 9) {
                                            b_visible = false;
                                        }
                                    }

                                    if (b_visible) {
                                        // A row joins the last drop-down only when its tilhorer
                                        // equals that drop-down's Name; otherwise it becomes its
                                        // own item. For rows A (drop-down, navn DD1), B (tilhorer
                                        // DD1) and C (no tilhorer, startgruppe J): A opens a new
                                        // group holding DD1, B becomes a button inside DD1, and C
                                        // starts another group.
                                        if (dr["tilhorer"].ToString().Length == 0 || menu_dd == null || ((BarItem)menu_dd).Name != dr["tilhorer"].ToString()) { //ikke dd-parameter eller ulike grupper
                                            // A new group is started for the first item and for
                                            // any row marked startgruppe "J"; other rows go into
                                            // the current group.
                                            if (grp == null || dr["startgruppe"].ToString() == "J") {
                                                grp = null;
                                                grp = new cJTRibbonPageGroup();
                                                grp.Name = "tst_groupfromdb";
                                                this_page.Groups.Add(grp);
                                            }
                                            if (grp != null) {
                                                if (dr["type"].ToString() == "MENYELEMENTDROPDOWN") {
                                                    menu_dd = AddDropDownToGroup(grp, dr["hendelse"].ToString(), dr["ledetekst_" + cr.LangSuffix].ToString(), ci.GetMenuIconIndex(dr["ikon"].ToString()), mev);
                                                    ((BarItem)menu_dd).Name = dr["navn"].ToString();
                                                }
                                                else if (dr["type"].ToString() == "MENYELEMENTONOFF") {
                                                    AddCheckBoxToGroup(grp, dr["hendelse"].ToString(), dr["ledetekst_" + cr.LangSuffix].ToString(), ci.GetMenuIconIndex(dr["ikon"].ToString()), false, false, mev);
                                                }
                                                else {
                                                    // Every button from the database gets BeginGroup on
                                                    // its link and a large icon from stortikon.
                                                    AddButtonToGroup(grp, dr["hendelse"].ToString(), dr["ledetekst_" + cr.LangSuffix].ToString(), ci.GetMenuIconIndex(dr["ikon"].ToString()), true, true, true, ci.GetLargeMenuIconIndex(dr["stortikon"].ToString()), "", -1, mev);
                                                }
                                            }
                                        }
                                        else {
                                            if (menu_dd != null) {
                                                AddButtonToDropDown(menu_dd, dr["hendelse"].ToString(), dr["ledetekst_" + cr.LangSuffix].ToString(), ci.GetMenuIconIndex(dr["ikon"].ToString()), -1, null, -1, mev);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException dbe) {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e) {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Reacts to a new active node. It hides explorer groups except tst_edit, tst_editmodule,
        /// tst_lovselect and tst_res, leaves tab_view as it is, then adds groups by ObjectCategory.
        /// ISYE node types always take the database route, whatever their category, and categories
        /// that no branch matches fall back to the database too. A null node or category only hides
        /// groups.
        /// </summary>
        private void UpdateObjectToolbar(cNodeType thisnode, string s_eventpar) {
            if (tab_explorer != null) {
                foreach (cJTRibbonPageGroup grp_menu in tab_explorer.Groups) {
                    if ((grp_menu.Name != "tst_edit") && (grp_menu.Name != "tst_editmodule") && (grp_menu.Name != "tst_lovselect")&& (grp_menu.Name != "tst_res")) {
                        grp_menu.Visible = false;
                    }
                }
                if (thisnode != null && thisnode.ObjectCategory != null) {
                    if (thisnode.NodeType.StartsWith("ISYE")) {
                        ItemsFromDB(cActiveConn.ActiveConn, tab_explorer, thisnode, thisnode.ObjectCategory, thisnode.ObjectCatType, thisnode.NodeLevel);
                    }
                    else if (thisnode.ObjectCategory == "J") //Jobber
                    {
                        AddJobEditToolbar();
                        UpdateJobEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "U") //Materiell
                    {
                        AddEquipEditToolbar(thisnode);
                        if (cr.EnableMapConnForPlant && thisnode.NodeCode != "50") {
                            AddPropertyEdit();
                        }
                    }
                    else if (thisnode.ObjectCategory == "C") //Individer
                    {
                        AddIndividEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "R") //Anlegg
                    {
                        RemovePropertyView();
                        // Plant nodes get map and relation buttons only below level 2; the
                        // property view group is hidden first in either case.
                        if (thisnode.NodeLevel > 2) {
                            AddPropertyEdit();
                            AddDocRelToolbar();
                        }
                    }
                    else if (thisnode.ObjectCategory == "EIENDOM") //Eiend
                    {
                        RemovePropertyView();
                        if (thisnode.NodeLevel != -99) {
                            AddPropertyEdit();
                            AddDocRelToolbar();
                        }
                    }
                    else if (thisnode.ObjectCategory == "DP") { //Damdeler
                        RemovePropertyView();
                        if (cr.EnableMapConnForDamPart) {
                            AddPropertyEdit();
                        }
                    }
                    else if (thisnode.ObjectCategory == "K") //DokPlanter
                    {
                        RemoveDocRelView();
                        if (thisnode.NodeLevel > 2) {
                            AddDocRelToolbar();
                        }
                    }
                    else if (thisnode.ObjectCategory == "ANMODN") //Database - anmodning                    
                    {
                    }
                    else if (thisnode.ObjectCategory == "BOK")
            {
                        AddEquipEditToolbar(thisnode);
                        AddDocRelToolbar();
                    }
                    else if (thisnode.ObjectCategory == "ADM") //Database - Admin
            {
                        AddEquipEditToolbar(thisnode);
                    }
            else if (cr.GetJTParameter("Bilagsoppsett") != "SK" && (thisnode.ObjectCategory.IndexOf("KOST") > -1 || thisnode.ObjectCategory.IndexOf("COST") > -1 || thisnode.ObjectCategory.IndexOf("BILAG") > -1)) //Økon
            {
                        AddEconomyEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "B") //Bruker
            {
                        AddGenerateJobplan();
                        AddUserEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "P") //Profil
            {
                        AddGenerateJobplan();
                        AddProfileEditToolbar(thisnode);
                    }
                    else if (thisnode.ObjectCategory == "MD")//Dokumenter
            {
                        AddDocumentConfig();
                        AddDocFolderEditToolbar();
                    }
                    else if (thisnode.ObjectCategory == "MDM") //MinDok
            {
                        AddDocumentConfig();
                        AddDocFolderEditToolbar();
                    }
                    else if (thisnode.ObjectCategory.IndexOf("LAGER") > -1 || thisnode.ObjectCategory.IndexOf("LEV") > -1) {
                        AddToolbarForLager();
            }
            else if (thisnode.ObjectCategory == "AVDMD") //Dokumenter i avdeling
                    {
                        AddDocFolderDepEditToolbar();
                    }
                    else if (thisnode.ObjectCategory == "D")  //Dokument
            {
                        AddDocumentEditToolbar();
                        AddDocumentConfig();
                    }
                    else if (thisnode.ObjectCategory == "DQ") //Dokument spørring
            {
                        AddDocumentConfig();
                    }
                    else if (thisnode.ObjectCategory == "IQ") //Bildespørring
            {
                        AddImageConfig();
                    }
                    else if (thisnode.ObjectCategory == "M") //Bilder
            {
                        AddImageFolderEditToolbar();
                        AddImageConfig();
                    }
                    else if (thisnode.ObjectCategory == "AVDM") //Bilder i avdeling
                    {
                        AddImageFolderDepEditToolbar();
                    }
                    else if (thisnode.ObjectCategory == "I") //Bilder
            {
                        AddImageEditToolbar();
                        AddImageConfig();
                    }
                    else {
                        // Unmatched categories use the database toolbar, with the node's category,
                        // ObjectCatType as variant and NodeLevel as level.
                        ItemsFromDB(cActiveConn.ActiveConn, tab_explorer, thisnode, thisnode.ObjectCategory, thisnode.ObjectCatType, thisnode.NodeLevel);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the toolbar for the two app types whose first view is fixed: JTEiendom as the
        /// "Eiendomsforhold" module and JTDashboard as "Dashboard". Other app types do nothing
        /// here.
        /// </summary>
        public void UpdateToolbar() {
            cJTEventArgs e = null;
            if (cr.JTAppType == "JTEiendom") {
                e = new cJTEventArgs("NavGroupChanged", "Eiendomsforhold"); //POST-test, bestemmer hvilke toolbar-knapper som skal vises
            }
            else if (cr.JTAppType == "JTDashboard") {
                e = new cJTEventArgs("NavGroupChanged", "Dashboard"); //POST-test, bestemmer hvilke toolbar-knapper som skal vises
            }
            if (e != null) {
                UpdateToolbar(this, e);
            }
        }
        /// <summary>
        /// Entry point for explorer events. The four handled event types go to UpdateObjectToolbar,
        /// UpdateToolStripForModule or UpdateObjectInfo; any other type is ignored.
        /// </summary>
        public void UpdateToolbar(object sender, System.EventArgs e) {
            if (s_explorertype.IndexOf("LOV") == -1) { //Ingen toolbar, forlates direkte
                // The cast throws if e is not a cJTEventArgs of either version (the explorer sends FDVSQL's).
                FDVSQL.cJTEventArgs jt_args = (FDVSQL.cJTEventArgs)e;
                if (jt_args.EventType == "ActiveNodeChanged") //Objektet er endret
                {
                    UpdateObjectToolbar(jt_args.EventNode, jt_args.EventParameter);
                }
                else if (jt_args.EventType == "NavGroupChanged") //Tabnavigator-gruppe er endret
                {
                    UpdateToolStripForModule(jt_args);
                }
                else if (jt_args.EventType == "ListGridChanged") { //Fra refresh i Listgrid
                    UpdateToolStripForModule(jt_args);
                }
                else if (jt_args.EventType == "ShowObjectInfo") {
                    UpdateObjectInfo(jt_args.EventNode);
                }
            }
        }

        /// <summary>
        /// Builds the ribbon for one layout. The click and application-button handlers and both
        /// image lists are set before any item is created, so icon indices resolve against those
        /// lists. The type is split at its first underscore only when that underscore comes after
        /// position 0: "ExternalList_ABC" gives layout "ExternalList" and parameter "ABC", while
        /// "_X" stays whole.
        /// </summary>
        public cJTRibbonControl(string s_type) {
            this.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.cJTRibbonControl_ItemClick);
            this.ApplicationButtonClick += new System.EventHandler(this.cJTRibbonControl_ApplicationButtonClick);
            this.Images = ci.MenuIcons;
            this.LargeImages = ci.LargeMenuIcons;
            s_explorertype = s_type;
            string s_mainapptype = s_type;
            string s_parameter = null;
            int i_pos = s_type.IndexOf("_");
            if (i_pos > 0) {
                s_mainapptype = s_type.Substring(0, i_pos);
                s_parameter = s_type.Substring(i_pos + 1);
                s_explorertype = s_mainapptype;
            }
            else {
                s_parameter = "";
            }            
            // LOVSearch and SELECTWO get OK and Cancel in the application menu and a single
            // untitled page holding the shared selection group.
            if (s_explorertype == "LOVSearch" || s_explorertype == "SELECTWO") {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("TBMReturnObjects"), ci.GetMenuIconIndex("LinkSmall"), ci.GetLargeMenuIconIndex("LinkLarge"), true);
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, ci.GetLargeMenuIconIndex("CancelLarge"), true);
                this.ApplicationButtonDropDownControl = app_menu;

                tab_explorer = new RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVSelect(true); 
            }
            else if (s_explorertype == "EXECUTEWO") {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, ci.GetLargeMenuIconIndex("CancelLarge"), true);
                this.ApplicationButtonDropDownControl = app_menu;

                tab_explorer = new RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVSelect(false); 
            }
            else if (s_explorertype == "JTMediaS") {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("MExitReturn"), ci.GetMenuIconIndex("LinkSmall"), ci.GetLargeMenuIconIndex("LinkLarge"), true, cJTApplicationText.GetMenuText("ToolTipExitReturn"));
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, ci.GetLargeMenuIconIndex("CancelLarge"), true, cJTApplicationText.GetMenuText("ToolTipCancel"));
                this.ApplicationButtonDropDownControl = app_menu;

                tab_explorer = new RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVMDB();
            }
            else if (s_explorertype == "JTDocS" || s_explorertype == "IDASEARCH") {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("MExitReturn"), ci.GetMenuIconIndex("LinkSmall"), ci.GetLargeMenuIconIndex("LinkLarge"), true, cJTApplicationText.GetMenuText("ToolTipDocExitReturn"));
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, ci.GetLargeMenuIconIndex("CancelLarge"), true, cJTApplicationText.GetMenuText("ToolTipCancel"));
                this.ApplicationButtonDropDownControl = app_menu;

                tab_explorer = new RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVJTDocS(); 
            }
            else if (s_explorertype == "EDITOR") {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("MExitReturn"), ci.GetMenuIconIndex("LinkSmall"), ci.GetLargeMenuIconIndex("LinkLarge"), true, cJTApplicationText.GetMenuText("ToolTipExitReturn"));
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, ci.GetLargeMenuIconIndex("CancelLarge"), true, cJTApplicationText.GetMenuText("ToolTipCancel"));
                this.ApplicationButtonDropDownControl = app_menu;
                tab_explorer = new RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForEditor();
            }
            else if (s_explorertype == "ShowJobs" || s_explorertype == "ShowResources"|| s_explorertype.StartsWith("FindResources") || s_explorertype == "ShowResourcesForObject") {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Print", cJTApplicationText.GetMenuText("MPrint"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"), true, "");
                AddButtonToApplicationMenu(app_menu, "Close", cJTApplicationText.GetMenuText("CLOSE"), -1, -1, true, "");
                this.ApplicationButtonDropDownControl = app_menu;

            }
            else if (s_explorertype == "LOV") {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "OK", cJTApplicationText.GetMenuText("MExitReturn"), -1, -1, true, cJTApplicationText.GetMenuText("ToolTipExitReturn"));
                AddButtonToApplicationMenu(app_menu, "Cancel", cJTApplicationText.GetMenuText("MCancel"), -1, ci.GetLargeMenuIconIndex("CancelLarge"), true, cJTApplicationText.GetMenuText("ToolTipCancel"));
                this.ApplicationButtonDropDownControl = app_menu;
                tab_explorer = new RibbonPage("");
                this.Pages.Add(tab_explorer);
                AddToolbarForLOVSelect(true);
            }
            else if (s_explorertype.StartsWith("LOVSTD")) {
                // Tests the full type string, so "LOVSTD_Search" gets the last-query menu, while
                // plain "LOVSTD" gets no application menu and no pages.
                if (s_type.Contains("Search")) {
                    ApplicationMenu app_menu = new ApplicationMenu();
                    AddButtonToApplicationMenu(app_menu, "ShowLastPerformedQuery", cJTApplicationText.GetMenuText("ShowLastPerformedQuery"), -1, -1, true, "");
            this.ApplicationButtonDropDownControl = app_menu;
                }
            }

            else if (s_explorertype == "LISTREP") {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Print", cJTApplicationText.GetMenuText("MPrint"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"), true, "");
                AddButtonToApplicationMenu(app_menu, "Close", cJTApplicationText.GetMenuText("CLOSE"), -1, -1, true, "");
                this.ApplicationButtonDropDownControl = app_menu;
                tab_explorer = new RibbonPage(cJTApplicationText.GetUserMessage("TBMReport"));
                this.Pages.Add(tab_explorer);
                AddToolbarForListRep();
            }

            else if (s_explorertype.StartsWith("ExternalList")) {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Close", cJTApplicationText.GetMenuText("CLOSE"), -1, -1, true, "");
                this.ApplicationButtonDropDownControl = app_menu;
                string s_text = "";
                // The page caption is the user message for the parameter, or empty when there is
                // no parameter.
                if (s_parameter != null && s_parameter.Length > 0) {
                    s_text = cJTApplicationText.GetUserMessage(s_parameter);
                }
                tab_explorer = new RibbonPage(s_text);
                this.Pages.Add(tab_explorer);
                AddToolbarForExternalList();
            }
            else if (s_explorertype == "List" || s_explorertype == "ListEdit") {
                ApplicationMenu app_menu = new ApplicationMenu();
                AddButtonToApplicationMenu(app_menu, "Print", cJTApplicationText.GetMenuText("MPrint"), ci.GetMenuIconIndex("PrintSmall"), ci.GetLargeMenuIconIndex("PrintLarge"), true, "");
                AddButtonToApplicationMenu(app_menu, "Close", cJTApplicationText.GetMenuText("CLOSE"), -1, -1, true, "");
                this.ApplicationButtonDropDownControl = app_menu;

                //Primærvalg
                this.tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetMenuText("MEdit"));
                this.Pages.Add(tab_explorer);

                // Compares the unsplit type, so "ListEdit" gets the grid edit group but
                // "ListEdit_x" does not.
                if (s_type == "ListEdit") {
                    this.AddGridEdit();
                }
            }
            else if (s_explorertype == "DBUpdate") {
                // DBUpdate keeps an empty ribbon: no menu, no page and no toolbar restore.
                return;
            }
            else if (s_explorertype == "EMPTYSTD") {
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetMenuText("MEdit"));
                this.Pages.Add(tab_explorer);
            }
            else if (s_explorertype == "FORMSTD") {
                tab_explorer = new DevExpress.XtraBars.Ribbon.RibbonPage(cJTApplicationText.GetMenuText("MEdit"));
                this.Pages.Add(tab_explorer);
                AddToolbarForFormWindow();
            }
            else {
                // Full explorer layout. The application menu is built first so menu_modules exists
                // before InitializeJTModules fills it, and the quick access toolbar is restored
                // last, after every item is in the control.
                ApplicationMenu app_menu = new ApplicationMenu();
                AddApplicationMenu(app_menu);
                this.ApplicationButtonDropDownControl = app_menu;

                explorereditmenu();
                explorerviewmenu();
                if (s_type == "ListEdit") {
                    this.AddGridEdit();
                }
                // Admin page only for the database owner, compared case-insensitively, or for a
                // user that cr.CheckIfAdmin accepts.
                if (cr.JTUser.ToLower() == cr.DBOwner.ToLower() || cr.CheckIfAdmin()) {
                    tab_admin = new RibbonPage("Admin");
                    this.Pages.Add(tab_admin);
                    AddAdminButtons();
                    AddGenerateJobplan();
                }
                // External views page: the category is the layout name, the variant "EXTRABTN",
                // the level 1 and there is no node, so the node type is "JT" and the fallback
                // applies. If no EXTRABTN rows exist, the STD rows of that category at level 1
                // fill it. The page is added only when at least one group resulted.
                RibbonPage grp_objreg = new RibbonPage(cJTApplicationText.GetUserMessage("EXTERNALVIEWS"));
                ItemsFromDB(cActiveConn.ActiveConn, grp_objreg, null, s_explorertype, "EXTRABTN", 1);
                if (grp_objreg.Groups.Count > 0) {
                    this.Pages.Add(grp_objreg);
                }
                InitializeJTModules(s_explorertype, app_menu);
                LoadQuickAccessToolbar();
            }
        }

        /// <summary>
        /// Like AddDropDownToAppMenu, but always targets menu_modules and links the item only when
        /// that menu exists.
        /// </summary>
        private BarSubItem AddDropDownToModulesMenu(string s_event, string s_text, int i_icon, int i_largeicon, bool beginGroup, string s_tooltip) {
            BarSubItem btn_item = new BarSubItem();
            btn_item.Tag = s_event;
            btn_item.Caption = s_text;
            if (i_icon > -1) {
                btn_item.ImageIndex = i_icon;
            }
            if (i_largeicon > -1) {
                btn_item.LargeImageIndex = i_largeicon;
                btn_item.RibbonStyle = RibbonItemStyles.Large;
            }
            if (s_tooltip != null) {
                btn_item.Hint = s_tooltip;
            }
            this.Items.Add(btn_item);
            if (menu_modules != null) {
                menu_modules.ItemLinks.Add(btn_item, beginGroup);
            }
            return btn_item;
        }

        /// <summary>
        /// Builds module navigation from the jtmodulgrupper and jtmoduler rows for the app type,
        /// both loaded into one DataSet and ordered by indeks. Each group needs both its module
        /// licence and its show right, and each module inside a group needs the same two checks.
        /// Modules always go into a drop-down under the application menu's modules entry.
        /// </summary>
        private void InitializeJTModules(string s_apptype, ApplicationMenu app_menu) {
            string s_result = "OK";
            try {
                bool b_usemodules = false;
                string s_parvalue = cr.GetJTParameter("ShowISYDravoRiaMenuRibbon");
                // Only the exact value "J" adds the extra Modules ribbon page; the
                // application-menu drop-downs are built either way.
                if (s_parvalue != null && s_parvalue == "J") {
                    b_usemodules = true;
                }
                DataSet ds_modgroups = new DataSet();
                cActiveConn.ActiveConn.GetDataSet(ref ds_modgroups, "jtmodulgrupper", "select apptype, indeks, modulgruppe, modulgruppenavn_no, modulgruppenavn_en, modulgruppenavn_se, modulgruppenavn_de, modulgruppenavn_es, modulgruppenavn_fr, jt6modul, modulrettighet from jtmodulgrupper where apptype = '" + EscapeSql(s_apptype) + "' order by indeks");
                if (s_result != "OK") {
                    throw (new cDBException(s_result));
                }
                cActiveConn.ActiveConn.GetDataSet(ref ds_modgroups, "jtmoduler", "select apptype, indeks, modul, modulnavn_no, modulnavn_en, modulnavn_se, modulnavn_de, modulnavn_es, modulnavn_fr, ikonnavn, starttype, detaljvisning, startparam, startsql, jt6modul, modulrettighet, modulgruppe from jtmoduler where apptype = '" + EscapeSql(s_apptype) + "' order by indeks");
                if (s_result != "OK") {
                    throw (new cDBException(s_result));
                }

                // With no module groups for this app type, neither the Modules page nor any module
                // drop-down is created.
                if (ds_modgroups.Tables["jtmodulgrupper"].Rows.Count > 0) {
                    RibbonPage module_page = null;
                    if (b_usemodules) {
                        module_page = new RibbonPage(cJTApplicationText.GetUserMessage("Modules"));
                        this.Pages.Add(module_page);
                    }
                    cJTRibbonPageGroup module_pagegrp;
                    foreach (DataRow dr in ds_modgroups.Tables["jtmodulgrupper"].Rows) {
                        if (cr.CheckModule(dr["jt6modul"].ToString())) {
                            if (cr.CheckShowModule(dr["modulrettighet"].ToString())) {
                                module_pagegrp = null;
                                if (b_usemodules) {
                                    module_pagegrp = new cJTRibbonPageGroup();
                                    module_pagegrp.Text = dr["modulgruppenavn_" + cr.LangSuffix].ToString();
                                    module_page.Groups.Add(module_pagegrp);
                                }
                                BarSubItem modulegroup_menu = AddDropDownToModulesMenu("Module", dr["modulgruppenavn_" + cr.LangSuffix].ToString(), -1, -1, true, "");
                                // Filters the loaded module rows by the group key with a DataTable
                                // expression, where a doubled single quote stands for a quote just
                                // as in SQL, sorted by indeks.
                                DataRow[] arr_modules = ds_modgroups.Tables["jtmoduler"].Select("modulgruppe = '" + EscapeSql(dr["modulgruppe"].ToString()) + "'", "indeks");
                                
                                int i_column = 0;
                                foreach (DataRow drmodule in arr_modules) {
                                    if (cr.CheckModule(drmodule["jt6modul"].ToString())) {
                                        if (cr.CheckShowModule(drmodule["modulrettighet"].ToString())) {
                                             // Every fourth shown module in a ribbon group starts
                                             // a new link group. The count runs 1, 2, 3, and the
                                             // fourth module resets it to 1 with a break, so of
                                             // seven modules the fourth and seventh get
                                             // BeginGroup.
                                             i_column++;
                                            bool b_breakgroup = false;
                                            //ribbon
                                            if (i_column > 3) {
                                                i_column = 1;
                                                b_breakgroup = true;
                                            }
                                            if (b_usemodules) {
                                                // The tag "GotoModule_" plus the module key makes
                                                // ItemClick raise ("GotoModule", key). The bar Id
                                                // comes from indeks; a null indeks makes
                                                // Convert.ToInt32 throw, and the catch below shows
                                                // that message.
                                                AddButtonToGroup(module_pagegrp, "GotoModule_" + drmodule["modul"].ToString(), drmodule["modulnavn_" + cr.LangSuffix].ToString(), ci.GetMenuIconIndex(drmodule["ikonnavn"].ToString()), true, true, b_breakgroup, -1, null, Convert.ToInt32(drmodule["indeks"]));
                                            }
                                            //dropdown
                                            AddButtonToDropDown(modulegroup_menu, "GotoModule_" + drmodule["modul"].ToString(), drmodule["modulnavn_" + cr.LangSuffix].ToString(), ci.GetMenuIconIndex(drmodule["ikonnavn"].ToString()), ci.GetLargeMenuIconIndex(drmodule["ikonnavn"].ToString()), "", Convert.ToInt32(drmodule["indeks"]));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException dbe) {
                cUserMessage.ShowMessage(dbe.JTMessage);
            }
            catch (Exception e) {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Translates a click into a jt_tabmenuclick event. Items with no Tag, or an empty Tag
        /// text, raise nothing. Check items send their whole Tag as key with "On" or "Off" from
        /// their Checked state when the handler runs. Tags starting "ISYE" go whole with no value.
        /// Other tags split at the first underscore after position 0: "Print_Selected" gives
        /// ("Print", "Selected"), "Explorer_WebView_Off" gives ("Explorer", "WebView_Off") and
        /// "Save" gives ("Save", null).
        /// </summary>
        private void cJTRibbonControl_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            if (e.Item.Tag != null && e.Item.Tag.ToString().Length > 0) {
                string keyValue = e.Item.Tag.ToString();
                string key = keyValue;
                string value = null;
                if (e.Item.Name == "BarCheckItem") {
                    try {
                        if (((BarCheckItem)e.Item).Checked) {
                            value = "On";
                        }
                        else {
                            value = "Off";
                        }
                    }
                    catch { }
                }
                else if (e.Item.Tag.ToString().StartsWith("ISYE")) {
                    if (e.Item.Tag.ToString().Length > 4) {
                        key = e.Item.Tag.ToString();
                    }
                }
                else {
                    int i_pos = keyValue.IndexOf("_");
                    if (i_pos > 0) {
                        key = keyValue.Substring(0, i_pos);
                        value = keyValue.Substring(i_pos + 1);
                    }
                }
                // A key of "DropDown", whether it is the whole tag or comes from a split such as
                // "DropDown_x", raises nothing.
                if (key == "DropDown") //DD
                {
                    key = null;
                }
                if (key != null) {
                    if (jt_tabmenuclick != null) {
                        jt_tabmenuclick(sender, new cJTEventArgs(key, value));
                    }
                }
            }
        }


        private void cJTRibbonControl_ApplicationButtonClick(object sender, EventArgs e) {
        }
        /// <summary>
        /// Saves the quick access toolbar layout for the current user. An empty layout stream saves
        /// nothing. When GetToolbarSetup finds the user's toolbar record, the blob at its xml_id is
        /// overwritten. Otherwise a new brukersporringer record with objvariant TOOLBAR is created
        /// and the XML is inserted first to obtain its id. The row is filled only when that id is
        /// not zero, and the record is then saved.
        /// </summary>
        public void SaveQuickAccessToolbar() {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            int i_xml_id = 0;
            this.Toolbar.SaveLayoutToStream(stream);
            if (stream.Length > 0) {
                cUserQuery user_query = new cUserQuery(cActiveConn.ActiveConn);
                user_query.GetToolbarSetup();
                if (user_query.ObjectFound) {
                    // The first row found supplies the xml_id of the stored layout.
                    i_xml_id = Convert.ToInt32(user_query.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"]);
                    cDBDoc.UpdateBlobText(cActiveConn.ActiveConn, ref stream, i_xml_id, "BRUKER_XML", "DOCUMENT", "xml");
                }
                else {
                    //Opprett ny
                    cUserQuery user_query2 = new cUserQuery(cActiveConn.ActiveConn);
                    user_query2.NewObject("0", "TOOLBAR", null);
                    i_xml_id = 0;
                    // InsertUserXML returns the new blob id through i_xml_id. When it stays zero,
                    // the record is saved without the id, variant, user or name fields filled in.
                    cDBDoc.InsertUserXML(cActiveConn.ActiveConn, ref i_xml_id, stream, "xml", "");
                    if (i_xml_id != 0) {
                        user_query2.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"] = i_xml_id;
                        user_query2.DSObject.Tables["brukersporringer"].Rows[0]["objvariant"] = "TOOLBAR";
                        user_query2.DSObject.Tables["brukersporringer"].Rows[0]["brukerid"] = cr.JTUser;
                        user_query2.DSObject.Tables["brukersporringer"].Rows[0]["navn"] = "QuickAccessToolbar for " + cr.JTUser;
                    }
                    user_query2.Save();
                }
            }
        }
        /// <summary>
        /// Restores the layout saved by SaveQuickAccessToolbar. A missing record or an xml_id of 0
        /// leaves the toolbar as built. The stream is rewound before reading, so
        /// RestoreLayoutFromStream starts at the first byte whatever position the fetch left.
        /// </summary>
        public void LoadQuickAccessToolbar() {
            int i_xml_id = 0;
            cUserQuery user_query = new cUserQuery(cActiveConn.ActiveConn);
            user_query.GetToolbarSetup();
            if (user_query.ObjectFound) {
                i_xml_id = Convert.ToInt32(user_query.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"]);
            }
            if (i_xml_id != 0) {
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                cDBDoc.GetTextFromDB(cActiveConn.ActiveConn, ref stream, i_xml_id, "BRUKER_XML");
                if (stream.Length > 0) {
                    stream.Position = 0;
                    this.Toolbar.RestoreLayoutFromStream(stream);
                }
            }
        }
    }
}
