using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;
using FDVLib;

namespace QuadaNix
{
    /// <summary>
    /// The user's window layout: the main window's place and state, the splitter positions,
    /// the skin, and the sizes and colours that the detail panels use. SetControlSizes reads
    /// them after log-on from the user's row in t11bruker (the columns that cJTExplorerTL
    /// writes back when the main window closes) and works out the sizes from the screen.
    /// </summary>
    public static class cJTWinLayout
    {
        public static FormWindowState JTWindowState = FormWindowState.Maximized;
        public static int JTWindowTop = 0;
        public static int JTWindowLeft = 0;
        public static int JTWindowWidth = 1024;
        public static int JTWindowHeight = 768;

        public static int SplitPosTree = 0;
        public static int SplitPosList = 0;
        public static int SplitPosSearch = 0;

        public static string PanelView = "";
        public static string JTSkinColors = "";

        public static Color Mandatory_BackColor = Color.FromArgb(255, 255, 192);
        public static Color ReadOnly_BackColor = SystemColors.Control;
        public static Color HighlightColor = SystemColors.Highlight;

        /// <summary>Width of the primary screen's working area.</summary>
        public static int WindowWidth
        {
            get { return Screen.PrimaryScreen.WorkingArea.Width; }
        }

        /// <summary>Width of a detail panel: the part of the screen left beside tree and list.</summary>
        public static int DetailWidth = 450;
        public static int DetailHeight = 600;

        /// <summary>The screen resolution as the layout tables key it ("1280x1024").</summary>
        public static string ScreenResolution
        {
            get
            {
                Rectangle r = Screen.PrimaryScreen.Bounds;
                return r.Width.ToString() + "x" + r.Height.ToString();
            }
        }

        public static void SetControlSizes()
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            DetailWidth = Math.Max(450, area.Width / 3);
            DetailHeight = Math.Max(400, area.Height - 150);
            JTWindowWidth = area.Width;
            JTWindowHeight = area.Height;
            JTSkinColors = cStartData.DefaultSkinName;
            if (ActiveDatabase.DatabaseHandler == null || cStartData.JTUser == null)
                return;
            DataSet ds = new DataSet();
            ActiveDatabase.DatabaseHandler.NewSelectCommand("select wstate, x_pos, y_pos, width, height, splittree, splitlist, splitsearch, panelsetup, jtcolors " +
                "from t11bruker where upper(brukerid) = ?");
            ActiveDatabase.DatabaseHandler.NewParameterValue("Select", "brukerid", "varchar2", 30, cStartData.JTUser.ToUpper());
            if (ActiveDatabase.DatabaseHandler.GetDataSetForSelectCommand(ds, "t11bruker") != "OK" || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return;
            DataRow row = ds.Tables[0].Rows[0];
            string state = Convert.ToString(row["wstate"]);
            if (state.Length > 0 && Enum.IsDefined(typeof(FormWindowState), state))
                JTWindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), state);
            JTWindowLeft = ToInt(row["x_pos"], JTWindowLeft);
            JTWindowTop = ToInt(row["y_pos"], JTWindowTop);
            JTWindowWidth = ToInt(row["width"], JTWindowWidth);
            // (The closing stores the height less 94 px.)
            JTWindowHeight = ToInt(row["height"], JTWindowHeight - 94) + 94;
            // The columns as cJTExplorerTL writes them on closing: splitlist the navigator's
            // width, splitsearch the list's, splittree the search pane's; an empty one gets the
            // width that the closing gives a collapsed pane.
            SplitPosTree = ToInt(row["splitlist"], Convert.ToInt32(WindowWidth * 0.15));
            SplitPosList = ToInt(row["splitsearch"], DetailWidth + 24);
            SplitPosSearch = ToInt(row["splittree"], DetailWidth + 24);
            PanelView = Convert.ToString(row["panelsetup"]);
            if (Convert.ToString(row["jtcolors"]).Length > 0)
                JTSkinColors = Convert.ToString(row["jtcolors"]);
        }

        private static int ToInt(object value, int fallback)
        {
            int i;
            return int.TryParse(Convert.ToString(value), out i) ? i : fallback;
        }
    }
}
