/*
 * Builds a right-click menu for one code field, offering an add-new-code item only when a start-up
 * parameter equals "Y", plus an always-present item for showing other entries for that code. Both
 * items share one click handler, which forwards the item's Tag as the event type and the stored
 * field name as the parameter through jtaddcodemenuclicked.
 */
using System;
using System.Windows.Forms;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using FDVLib;
using SeldaNex;

namespace QuadaNix
{
    public class cJTAddCodeMenuOld : ContextMenuStrip
    {
        string s_codename;
        DatabaseHandler formactiveconn;
        static string AllowAddCode;

        public event EventHandler jtaddcodemenuclicked;

        public cJTAddCodeMenuOld(DatabaseHandler conn,string s_fieldname)
        {
            // The parameter is fetched only while the static cache is null, so a non-null value is
            // reused by every later menu instance.
            if (AllowAddCode == null)
            {
                AllowAddCode = cStartData.GetJTParameter("AllowAddRCMCode");
            }
            
            this.s_codename = s_fieldname;
            this.formactiveconn=conn;
            ImageList = cJTIconLists.MenuIcons;

            ToolStripMenuItem mnu_item = null;

            if (AllowAddCode == "Y")
            {
                mnu_item = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("TBMAddRCMCode"));
                mnu_item.Tag = "AddNewCode";
                mnu_item.ImageIndex = cJTIconLists.GetMenuIconIndex("NewSmall");
                mnu_item.Click += new EventHandler(mnu_item_Click);
                Items.Add(mnu_item);
                mnu_item = null;
            }
            
            mnu_item = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("OTHERFORTHISCODE"));
            mnu_item.Tag = "ShowOtherForCode";
            mnu_item.Click+=new EventHandler(mnu_item_Click);
            Items.Add(mnu_item);
            mnu_item = null;
                        
        }



        void mnu_item_Click(object sender, EventArgs e)
        {
            // The Tag set at construction, AddNewCode or ShowOtherForCode, tells subscribers which
            // item was chosen.
            string s_action = ((ToolStripMenuItem)sender).Tag.ToString();
            cJTEventArgs myargs = new cJTEventArgs();
            myargs.EventType = s_action;
            myargs.EventParameter= s_codename;
            if (jtaddcodemenuclicked != null) jtaddcodemenuclicked(sender, myargs);
        }

        protected override void Dispose(bool disposing)
        {
            // Each handler attached in the constructor is detached before the base disposes the
            // items.
            foreach (ToolStripMenuItem mnu_item_i in Items)
            {
                mnu_item_i.Click-=new EventHandler(mnu_item_Click);
            }
            base.Dispose(disposing);
        }
    }
}
