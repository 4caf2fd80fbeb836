using System;
using System.Windows.Forms;

namespace SeldaNex
{
    /// <summary>
    /// Kontekstmeny for koder. Leser parameteren AllowAddRCMCode for å avgjøre om nye koder kan legges til.
    /// </summary>
    public class cJTAddCodeMenu : ContextMenuStrip
    {
        /// <summary>
        /// Field name passed on as EventParameter so the handler knows which code field the menu
        /// belongs to.
        /// </summary>
        private string s_codename;
        private JTDBConn.cDBConn formactiveconn;
        /// <summary>
        /// Hendelsen som defineres når menyen trykkes.
        /// </summary>
        public event EventHandler jtaddcodemenuclicked;
        /// <summary>
        /// Static, so it is read once per process and shared by every menu; a later change to the
        /// parameter is not picked up until restart.
        /// </summary>
        private static string AllowAddCode;
        /// <summary>
        /// Initialisering av menyen. Legger opp for innlegging av nye koder, samt visning av andre for koden.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_fieldname"></param>
        public cJTAddCodeMenu(JTDBConn.cDBConn conn, string s_fieldname)
        {
            if (AllowAddCode == null)
            {
                // Buffer for denne - i tilfelle vi kaller denne klassen mye..
                AllowAddCode = JTLib.cStartData.GetJTParameter("AllowAddRCMCode");
            }
            s_codename = s_fieldname;
            formactiveconn = conn;
            this.ImageList = cJTIconLists.MenuIcons;

            ToolStripMenuItem mnu_item = null;
            // The add-item appears only when the parameter is exactly "Y"; any other value,
            // including empty, leaves just the show-other item.
            if (AllowAddCode == "Y")
            {
                mnu_item = new ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("TBMAddRCMCode"));
                // The Tag string is passed on as EventType; listeners tell the two actions apart
                // by it, so these values must stay in step with them.
                mnu_item.Tag = "AddNewCode";
                mnu_item.ImageIndex = cJTIconLists.GetMenuIconIndex("NewSmall");
                mnu_item.Click += new EventHandler(mnu_item_Click);
                this.Items.Add(mnu_item);
                mnu_item = null;
            }

            mnu_item = new ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("OTHERFORTHISCODE"));
            mnu_item.Tag = "ShowOtherForCode";
            mnu_item.Click += new EventHandler(mnu_item_Click);
            this.Items.Add(mnu_item);
            mnu_item = null;
        }
        // Behandle her når den trykkes..
        private void mnu_item_Click(object sender, EventArgs e)
        {
            // Every item added in the constructor has a string Tag, so Tag is never null here.
            string eventtype = ((ToolStripMenuItem)sender).Tag.ToString();
            WELDEBEX.cJTEventArgs jteb = new WELDEBEX.cJTEventArgs();
            jteb.EventType = eventtype;
            jteb.EventParameter = s_codename;
            // With no subscriber a click does nothing.
            if (jtaddcodemenuclicked != null)
            {
                jtaddcodemenuclicked(sender, jteb);
            }
        }

        /// <summary>
        /// Sikrer at vi ikke dobbelt-trigger hendelsen når objektet slettes.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The cast in foreach holds because only ToolStripMenuItem entries are added; any
            // other item type would throw here.
            foreach (ToolStripMenuItem mi in this.Items)
            {
                mi.Click -= mnu_item_Click;
            }

            base.Dispose(disposing);
        }
    }
}
