/*
 * Draws a decision tree or a workflow diagram from setup rows, lets the user answer yes/no choices
 * with radio check edits, and writes the answers into the shared data set. The constructor loads
 * the box rows into dt_tre, and SetDetPanel turns them into cDecisionElement objects in
 * ElementArray and links each yes and no target. SetButtons then creates one button, two radios
 * and two labels per element, kept in hashtables keyed by element id, and resize events rescale
 * the same controls while layout_Paint redraws the connectors. Answer changes pass through
 * checkVertical_EditValueChanging, which enforces the answering order, and check_CheckedChanged,
 * which saves to a target chosen by FormObjectTableName. The b_datainitializing flag silences both
 * handlers during setup and reloads. In workflow mode a box double-click runs a workflow action
 * and recolours the box.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Skins;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;

using CommonLibraries.DatabaseManager;
using DatabaseManager;

using FDVLib;
using FDVSQL;
using FDVUserMessage;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraNavBar;
using SeldaNex;

namespace QuadaNix
{
	/// <summary>
	/// Graphic decision tree and workflow form.
	/// </summary>
    public class cAnalysisGraphicForm : cForm
    {
        /// <summary>
        /// Forms constructor
        /// </summary>
        /// <param name="conn">Active database handler</param>
        /// <param name="dbval">Data to be shown</param>
        public cAnalysisGraphicForm(DatabaseHandler conn, cObject dbval, string s_tablename, string s_category, bool b_ro)
            : this(conn, dbval, s_tablename, s_category, b_ro, "", "A", null, null)
        {
        }
        /// <summary>
        /// "WF" selects the workflow setup table, the 1200-wide reference space, width-based font
        /// scaling and box double-click actions. Any other value is treated as a decision tree.
        /// </summary>
        private string s_graphictype = "A";
        private Button btnSelected = new Button();
        /// <summary>
        /// Reference height and width of the coordinate space. SetDetPanel replaces the 150
        /// starting values during construction, before any ratio is computed.
        /// </summary>
        private double dbl_initformHeigth = 150;
        private double dbl_initformWidth = 150;
        /// <summary>
        /// Cleared while the detail window is open, so a second double-click does nothing.
        /// </summary>
        private bool b_canopen = true;
        /// <summary>
        /// Look mode taken from the "GraphicApperance" parameter. It stays "Default" when that
        /// parameter is not set.
        /// </summary>
        private string s_layoutmode = "Default";
        /// <summary>
        /// The 1-pixel pen draws unanswered connectors and all workflow connectors. The 3-pixel pen
        /// marks the branch of the current answer. Both are black.
        /// </summary>
        private Pen pen_default = new Pen(Color.Black, 1);
        private Pen pen_emphasize = new Pen(Color.Black, 3);
        /// <summary>
        /// Starts true, so a SizeChanged before the first paint also lays out. SetButtons then
        /// creates the controls, and the first paint reuses them because b_HastablesInitialized is
        /// set by then.
        /// </summary>
        private bool b_painted = true;
        /// <summary>
        /// True until the paint handler has run once.
        /// </summary>
        private bool b_first = true;
        /// <summary>
        /// Base font size for workflow text on forms up to 1000 wide. It is overwritten with the
        /// default button font size when the buttons are created.
        /// </summary>
        private float f_initfontsize = 10;
        /// <summary>
        /// All parameters are stored before any data is read. The NodeCode of jtnode becomes the
        /// workflow id in every workflow query, and a null jtnode turns off the box actions and the
        /// comment menu.
        /// </summary>
        public cAnalysisGraphicForm(DatabaseHandler conn, cObject dbval, string s_tablename, string s_category, bool b_ro, string s_mode_in, string s_grtype, cNodeType jtnode, cNodeType callingobjectnode)
        {
            try
            {
                // A calling object of category "J" supplies the related object code that the
                // workflow rule and colour checks receive. Any other caller leaves s_wfrelobject
                // null.
                if (callingobjectnode != null)
                {
                    if (callingobjectnode.ObjectCategory == "J")
                    {
                        s_wfrelobject = callingobjectnode.NodeCode;
                    }
                }
                workflownode = jtnode;
                s_graphictype = s_grtype;
                formactiveconn = conn;
                s_mode = s_mode_in;
                b_readonly = b_ro;
                // Raised before any control exists, so nothing built or checked during
                // construction triggers a save.
                b_datainitializing = true;

                // The hashtables must exist before SetDetPanel fills ElementArray and before
                // SetButtons fills the others.
                InitializeHashTables();
                // The layout control is created and added here, before data is read, so it exists
                // even when loading fails later.
                InitializeLayout(s_mode);

                dbval_object = dbval;
                // The variant doubles as the tree category. The SQL below filters on it, and
                // UpdateData compares against it.
                FormCategory = "ANA";
                s_analysekategori = s_category;
                FormObjectVariant = s_category;
                FormLevel = 1;

                FormObjectTableName = s_tablename;
                // The id column depends on the source table. Both named tables expect a row to
                // exist, and other tables yield an id only when they have an "objectid" column.
                if (s_tablename == "t163rcm_analyse")
                {
                    FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[0]["analyse_id"].ToString();
                }
                else if (s_tablename == "kvittskjema")
                {
                    FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[0]["skjemaid"].ToString();
                }
                else if (dbval_object != null && dbval_object.DSObject != null && dbval_object.DSObject.Tables[s_tablename].Columns.Contains("objectid"))
                {
                    FormObjectID = dbval_object.DSObject.Tables[s_tablename].Rows[0]["objectid"].ToString();
                }
                // A fresh table receives the setup rows and is read only by SetDetPanel.
                dt_tre = new DataTable();
                // The decision-tree query reads the box text in six languages, the box type and
                // value code, the yes and no targets, the coordinates and size, the exit
                // directions, the start flag and a colour.
                string s_sql = "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, " +
                    "nei_id, koord_x, koord_y, bredde, hoyde, ja_utgang, nei_utgang, oversikt, " +
                    "startboks, farge from t182rcm_besltre where kategori = '" + SqlEscape(FormObjectVariant) + "'";
                // Workflow diagrams read their boxes from the workflow setup table, which adds
                // colour conditions, click events and help text on top of the decision-tree
                // columns.
                if (s_graphictype == "WF")
                {
                    s_sql = "select id, kategori, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr, obj_type, obj_verdikode, ja_id, " +
                    "nei_id, koord_x, koord_y, bredde, hoyde, eventtekst, ja_utgang, nei_utgang, oversikt, " +
                    "startboks, farge1, farge2, farge3, fargebetingelse, viderebetingelse, videreboxidsjekk, klikkhendelse, hjelpetekst, sqltekst " +
                    "from t271workflow_setup where kategori = '" + SqlEscape(FormObjectVariant) + "'";
                }

                // GetDataTable returns "OK" on success. Any other text is raised as a
                // DatabaseException with that text as message.
                string s_retval = formactiveconn.GetDataTable(dt_tre, s_sql);
                if (s_retval != "OK")
                {
                    throw new DatabaseException(s_retval);
                }

                // SetDetPanel adds the elements. The controls themselves appear only at the first
                // paint or resize.
                if (SetDetPanel() == false)
                {
                    this.Dispose();
                }
                // Cleared only when construction finishes without an exception.
                b_datainitializing = false;
            }
            catch (DatabaseException dbe)
            {
                // A database error shows the message but leaves the form undisposed.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex)
            {
                // "DataNotFound" and "NoPrivilegies" close the form without a message. Any other
                // error is reported first.
                if (ex.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ExceptionHandling(ex);
                    this.Dispose();
                }
            }
        }

        /// <summary>
        /// Quotes are doubled so the value can be embedded in a single-quoted SQL literal.
        /// </summary>
        private static string SqlEscape(object value)
        {
            // Convert.ToString turns null into an empty string. For example, it's becomes it''s.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Layout starts here.
        /// </summary>
        private void cAnalysisGraphicForm_Paint(object sender, PaintEventArgs e)
        {
            // Marks that a paint has happened, which allows the SizeChanged handler to relayout.
            b_painted = true;
            if (b_first)
            {
                // The first paint is the earliest point where the final form size is known. The
                // scale ratios and the controls are created here, and later resizes reuse them
                // through SizeChanged.
                dbl_heightratio = this.Height / dbl_initformHeigth;
                // Ratios compare the outer form size with the reference size. For example, a width
                // of 1275 against 850 gives 1.5.
                dbl_widthration = this.Width / dbl_initformWidth;
                SetButtons();
                // Buttons are brought above the check edits and labels so that overlapping
                // controls do not hide a box.
                foreach (string key in ButtonBoxes.Keys)
                {
                    ((SimpleButton)ButtonBoxes[key]).BringToFront();
                }
                // Refresh repaints the layout, so the connectors are drawn with the new ratios.
                layout.Refresh();
            }
            // b_first is cleared on every paint, so the control-creating path in this handler runs
            // at most once.
            b_first = false;
        }

        private void InitializeLayout(string s_mode)
        {
            // The choice colours are used only in FromCode mode. The conclusion border colour is
            // also used to reset conclusion boxes in every mode.
            ConclusionBoxBorderColor = Color.Firebrick;
            ConclusionBoxLeftColor = Color.Firebrick;
            ConclusionBoxRightColor = Color.DarkRed;
            ChoiceBoxBorderColor = Color.SkyBlue;
            ChoiceBoxLeftColor = Color.SkyBlue;
            ChoiceBoxRightColor = Color.SteelBlue;
            // A "GraphicApperance" parameter selects the look: "FromCode" for fixed colours,
            // "Default" for the application skin, any other value for a DevExpress skin name.
            if (cStartData.GetJTParameter("GraphicApperance") != null)
            {
                s_layoutmode = cStartData.GetJTParameter("GraphicApperance");
            }
            // The layout fills the form. All boxes, radios and labels are later added to it, not
            // to the form.
            layout = new LayoutControl();
            layout.Dock = DockStyle.Fill;
            // Connectors are drawn in the layout's Paint handler, so every layout Refresh redraws
            // them.
            layout.Paint += new PaintEventHandler(layout_Paint);
            // In modal use the background double-click that opens the detail window is not
            // attached. ReleaseForm checks the same mode when detaching.
            if (s_mode != "Modalt")
            {
                layout.DoubleClick += new EventHandler(layout_DoubleClick);
            }

            // The root group gets no border and no spacing around the boxes.
            layout.Root.GroupBordersVisible = false;
            layout.Root.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            if (s_layoutmode == "FromCode")
            {
                // FromCode gives a flat layout with a WhiteSmoke to SkyBlue background. It does
                // not share its look with child controls, which SetButtons styles one by one.
                layout.OptionsView.ShareLookAndFeelWithChildren = false;
                layout.LookAndFeel.Style = LookAndFeelStyle.Flat;
                layout.Root.AppearanceGroup.Options.UseBorderColor = true;
                layout.Root.AppearanceGroup.BorderColor = Color.Transparent;
                layout.Root.AppearanceGroup.BackColor = Color.WhiteSmoke;
                layout.Root.AppearanceGroup.BackColor2 = Color.SkyBlue;
                layout.Root.AppearanceGroup.Options.UseBackColor = true;
                layout.LookAndFeel.UseDefaultLookAndFeel = false;
            }
            else if (s_layoutmode == "Default")
            {
            }
            else
            {
                // Any other mode value is used as a skin name here, and SetButtons applies the
                // same skin name to each created control.
                layout.LookAndFeel.UseDefaultLookAndFeel = false;
                layout.LookAndFeel.SkinName = s_layoutmode;
            }

            // The layout is the only control the form itself holds.
            this.Controls.Add(layout);
        }
        /// <summary>
        /// The six tables are keyed by the element id string from the setup rows, which ties each
        /// element to its button, radios and labels.
        /// </summary>
        private void InitializeHashTables()
        {
            ElementArray = new Hashtable();
            ButtonBoxes = new Hashtable();
            HorizontalCheckedits = new Hashtable();
            HorizontalLables = new Hashtable();
            verticalChecedits = new Hashtable();
            VerticalLables = new Hashtable();
        }

        /// <summary>
        /// The id is always read from t163rcm_analyse, whatever table the form was opened with.
        /// </summary>
        internal void UpdateData(cObject dbval, string s_newvariant)
        {
            // Only data for the same variant is taken over, because the tree loaded in the
            // constructor belongs to that category.
            if (s_newvariant == this.FormObjectVariant)
            {
                this.b_datainitializing = true;
                this.dbval_object = dbval;
                this.FormObjectID = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["analyse_id"].ToString();
                // Replays the answers from the new data set while the flag keeps the handlers from
                // saving, then repaints the connectors.
                this.InitializeCheckEdits();
                layout.Refresh();
                this.b_datainitializing = false;
            }
        }

        /// <summary>
        /// Background double-clicks are forwarded to the form's double-click handler.
        /// </summary>
        private void layout_DoubleClick(object sender, EventArgs e)
        {
            cAnalysisGraphicForm_DoubleClick(sender, e);
        }

        private void cAnalysisGraphicForm_DoubleClick(object sender, System.EventArgs e)
        {
            // b_canopen stops a second window from opening while one is shown. Afterwards the
            // answers are reloaded, because the window works on the same dbval_object.
            if (b_canopen)
            {
                b_canopen = false;
                // The detail window is always opened on t163rcm_analyse, with this form's category
                // and read-only setting.
                cAnalysisGraphicWindow frm = new cAnalysisGraphicWindow(formactiveconn, dbval_object, "t163rcm_analyse", s_analysekategori, this.b_readonly);
                // ShowDialog blocks until the window closes, so the reload below sees its changes.
                frm.ShowDialog();
                frm.Dispose();
                this.InitializeCheckEdits();
                layout.Refresh();
                b_canopen = true;
            }
        }
        /// <summary>
        /// Saves the data in the graphic window
        /// </summary>
        /// <returns>Boolean if succeeded</returns>
        public override bool Save()
        {
            // Starts false and becomes true only when the chosen save method returns. Any
            // exception is swallowed, and Save then returns false.
            bool b_localretval = false;
            try
            {
                // The same three-way choice of target table as in check_CheckedChanged.
                if (this.FormObjectTableName == "t163rcm_analyse")
                {
                    this.ReadAndSaveCheckEdits();
                }
                else if (this.FormObjectTableName == "kvittskjema")
                {
                    this.ReadAndSaveCheckEditsSkjema();
                }
                else
                {
                    this.ReadAndSaveCheckEditsHelpForm();
                }
                b_localretval = true;
            }
            catch (Exception)
            {
            }
            return b_localretval;

        }

        /// <summary>
        /// Save data in help object form
        /// </summary>
        public void ReadAndSaveCheckEditsHelpForm()
        {
            // Only the conclusion value is kept. It is reset first, so with no answer leading to a
            // conclusion ChosenValue stays null. When several answers lead to conclusions, the
            // last one in hashtable order wins.
            chosenvalue = null;
            foreach (string id in ElementArray.Keys)
            {
                // Stays empty when neither radio of the element is checked.
                string s_checkedvalue = "";
                // The radios come from SetButtons. Before they exist, reading Checked throws and
                // Save returns false.
                CheckEdit vertCheckEdit = ((CheckEdit)verticalChecedits[id]);
                CheckEdit horCheckEdit = ((CheckEdit)HorizontalCheckedits[id]);
                // The radio's name prefix, not its position, decides which answer it stands for.
                if (vertCheckEdit.Checked)
                {
                    if (vertCheckEdit.Name.IndexOf("NO_") > -1)
                    {
                        s_checkedvalue = "NEI";
                    }
                    else
                    {
                        s_checkedvalue = "JA";
                    }
                }
                else if (horCheckEdit.Checked)
                {
                    if (horCheckEdit.Name.IndexOf("NO_") > -1)
                    {
                        s_checkedvalue = "NEI";
                    }
                    else
                    {
                        s_checkedvalue = "JA";
                    }
                }

                // Only a conclusion reached directly from this choice sets the value. A choice
                // leading to another choice leaves it unchanged.
                cDecisionElement current = (cDecisionElement)ElementArray[id];
                if (s_checkedvalue == "JA")
                {
                    if (current.YesElement.Type == "KONK")
                    {
                        chosenvalue = current.YesElement.ValueCode;
                    }
                }
                else if (s_checkedvalue == "NEI")
                {
                    if (current.NoElement.Type == "KONK")
                    {
                        chosenvalue = current.NoElement.ValueCode;
                    }
                }
            }
        }

        /// <summary>
        /// Save data in form
        /// </summary>
        public void ReadAndSaveCheckEditsSkjema()
        {
            // The variant + "0" column holds the conclusion code and is cleared before the loop,
            // so an answer path without a conclusion leaves it empty.
            if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(this.FormObjectVariant + "0"))
            {
                // The conclusion column is cleared to DBNull, while element columns receive plain
                // strings.
                dbval_object.DSObject.Tables["kvittskjema"].Rows[0][this.FormObjectVariant + "0"] = System.DBNull.Value;
            }
            // Every element is visited, so each existing answer column is rewritten on each save.
            foreach (string id in ElementArray.Keys)
            {
                string s_checkedvalue = "";
                CheckEdit vertCheckEdit = ((CheckEdit)verticalChecedits[id]);
                CheckEdit horCheckEdit = ((CheckEdit)HorizontalCheckedits[id]);
                if (vertCheckEdit.Checked)
                {
                    if (vertCheckEdit.Name.IndexOf("NO_") > -1)
                    {
                        s_checkedvalue = "NEI";
                    }
                    else
                    {
                        s_checkedvalue = "JA";
                    }
                }
                else if (horCheckEdit.Checked)
                {
                    if (horCheckEdit.Name.IndexOf("NO_") > -1)
                    {
                        s_checkedvalue = "NEI";
                    }
                    else
                    {
                        s_checkedvalue = "JA";
                    }
                }
                // Each answer goes to the column named variant + element id, when that column
                // exists.
                if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(this.FormObjectVariant + id))
                {
                    // For example, variant "AB" and element "3" write column "AB3". An unanswered
                    // element writes an empty string, not DBNull.
                    dbval_object.DSObject.Tables["kvittskjema"].Rows[0][this.FormObjectVariant + id] = s_checkedvalue;
                }
                cDecisionElement current = (cDecisionElement)ElementArray[id];
                if (s_checkedvalue == "JA")
                {
                    // The conclusion is written only when the variant's "0" column exists. If
                    // several answers lead to conclusions, the last one in hashtable order is
                    // kept.
                    if (current.YesElement.Type == "KONK" && dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(this.FormObjectVariant + "0"))
                    {
                        dbval_object.DSObject.Tables["kvittskjema"].Rows[0][this.FormObjectVariant + "0"] = current.YesElement.ValueCode;
                    }
                }
                else if (s_checkedvalue == "NEI")
                {
                    if (current.NoElement.Type == "KONK" && dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(this.FormObjectVariant + "0"))
                    {
                        dbval_object.DSObject.Tables["kvittskjema"].Rows[0][this.FormObjectVariant + "0"] = current.NoElement.ValueCode;
                    }
                }
            }

        }

        /// <summary>
        /// Save data in analysis
        /// </summary>
        public void ReadAndSaveCheckEdits()
        {
            // Row nr 0 holds the conclusion. It is removed and rebuilt from the current answers,
            // and anb_vedltype is cleared together with it.
            DataRow[] rows = dbval_object.DSObject.Tables["t167rcm_beslutn"].Select("nr = 0");
            // Only the first match is deleted. The deleted row stays in the table in the Deleted
            // state until changes are accepted.
            if (rows.Length != 0)
            {
                rows[0].Delete();
            }

            // Cleared together with row 0, so it stays null when no answer reaches a conclusion.
            dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["anb_vedltype"] = System.DBNull.Value;

            // Each element gets one t167rcm_beslutn row keyed by nr, holding "JA" or "NEI" as
            // svar.
            foreach (string id in ElementArray.Keys)
            {
                string s_checkedvalue = "";
                CheckEdit vertCheckEdit = ((CheckEdit)verticalChecedits[id]);
                CheckEdit horCheckEdit = ((CheckEdit)HorizontalCheckedits[id]);
                if (vertCheckEdit.Checked)
                {
                    if (vertCheckEdit.Name.IndexOf("NO_") > -1)
                    {
                        s_checkedvalue = "NEI";
                    }
                    else
                    {
                        s_checkedvalue = "JA";
                    }
                }
                else if (horCheckEdit.Checked)
                {
                    if (horCheckEdit.Name.IndexOf("NO_") > -1)
                    {
                        s_checkedvalue = "NEI";
                    }
                    else
                    {
                        s_checkedvalue = "JA";
                    }
                }
                // An empty answer deletes the stored row, so unanswered elements keep no record.
                if (s_checkedvalue != "")
                {
                    // The element id goes unquoted into the filter, for example "nr = 7", so ids
                    // are expected to be numeric.
                    DataRow[] rs = dbval_object.DSObject.Tables["t167rcm_beslutn"].Select("nr = " + id);
                    if (rs.Length != 0)
                    {
                        rs[0]["svar"] = s_checkedvalue;
                    }
                    else
                    {
                        // New answer rows carry the analysis id as FormObjectID, which the answer
                        // handler requires to be non-empty.
                        DataRow newrow;
                        newrow = dbval_object.DSObject.Tables["t167rcm_beslutn"].NewRow();
                        newrow["analyse_id"] = this.FormObjectID;
                        newrow["nr"] = id;
                        newrow["svar"] = s_checkedvalue;
                        dbval_object.DSObject.Tables["t167rcm_beslutn"].Rows.Add(newrow);
                    }
                }
                else
                {
                    // A cleared answer deletes the element's stored row.
                    DataRow[] rs = dbval_object.DSObject.Tables["t167rcm_beslutn"].Select("nr = " + id);
                    if (rs.Length != 0)
                    {
                        rs[0].Delete();
                    }
                }
                cDecisionElement current = (cDecisionElement)ElementArray[id];
                if (s_checkedvalue == "JA")
                {
                    if (current.YesElement.Type == "KONK")
                    {
                        // Row 0 is reused when present, otherwise it is created. If several
                        // answered choices lead to conclusions, the last one in hashtable order is
                        // stored.
                        DataRow[] rs = dbval_object.DSObject.Tables["t167rcm_beslutn"].Select("nr = " + 0);
                        if (rs.Length != 0)
                        {
                            rs[0]["svar"] = current.YesElement.ValueCode;
                        }
                        else
                        {
                            DataRow newrow;
                            newrow = dbval_object.DSObject.Tables["t167rcm_beslutn"].NewRow();
                            newrow["analyse_id"] = this.FormObjectID;
                            newrow["nr"] = 0;
                            newrow["svar"] = current.YesElement.ValueCode;
                            dbval_object.DSObject.Tables["t167rcm_beslutn"].Rows.Add(newrow);
                        }
                        // anb_vedltype mirrors the conclusion code stored in row 0.
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["anb_vedltype"] = current.YesElement.ValueCode;
                    }
                }
                else if (s_checkedvalue == "NEI")
                {
                    if (current.NoElement.Type == "KONK")
                    {
                        DataRow[] rs = dbval_object.DSObject.Tables["t167rcm_beslutn"].Select("nr = " + 0);
                        if (rs.Length != 0)
                        {
                            rs[0]["svar"] = current.NoElement.ValueCode;
                        }
                        else
                        {
                            DataRow newrow;
                            newrow = dbval_object.DSObject.Tables["t167rcm_beslutn"].NewRow();
                            newrow["analyse_id"] = this.FormObjectID;
                            newrow["nr"] = 0;
                            newrow["svar"] = current.NoElement.ValueCode;
                            dbval_object.DSObject.Tables["t167rcm_beslutn"].Rows.Add(newrow);
                        }
                        // Same as the yes branch, using the no target's value code.
                        dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["anb_vedltype"] = current.NoElement.ValueCode;
                    }

                }
            }
            // The first save creates row vedltilt_id 0 from the analysis values. Later saves only
            // update its type, keeping any edited interval or downtime.
            if (dbval_object.DSObject.Tables["rcm_vedltilt"].Rows.Count == 0)
            {
                DataRow newrow;
                newrow = dbval_object.DSObject.Tables["rcm_vedltilt"].NewRow();
                // Row 0 starts with the conclusion as its type, copies the interval, the downtime
                // and their units from the analysis, and gets valgtype "B".
                newrow["vedltilt_id"] = 0;
                newrow["vedltype"] = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["anb_vedltype"];
                newrow["interv"] = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["interv"];
                newrow["interv_enh"] = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["interv_enh"];
                newrow["nedetid"] = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["nedetid"];
                newrow["nedetid_enh"] = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["nedetid_enh"];
                newrow["valgtype"] = "B";

                dbval_object.DSObject.Tables["rcm_vedltilt"].Rows.Add(newrow);
            }
            else
            {
                // When the table has rows but none with id 0, nothing is updated.
                DataRow[] rss = dbval_object.DSObject.Tables["rcm_vedltilt"].Select("vedltilt_id = 0");
                if (rss.Length != 0)
                {
                    rss[0]["vedltype"] = dbval_object.DSObject.Tables["t163rcm_analyse"].Rows[0]["anb_vedltype"];
                    // EndEdit closes any edit on the row after the type change.
                    rss[0].EndEdit();
                }
            }                

        }
        /// <summary>
        /// Override that sets up the graphic editor
        /// </summary>
        /// <returns>Boolean whether this succeed or not</returns>
        protected override bool SetDetPanel()
        {
            // These reference sizes are the design space for the coordinates stored in the setup
            // tables. Workflow diagrams are laid out 1200 wide, decision trees 850.
            dbl_initformHeigth = 600;
            // The height is 600 for both modes. Only the width differs.
            dbl_initformWidth = 850;
            if (s_graphictype == "WF")
            {
                dbl_initformWidth = 1200;
            }
            // The client size is set to the reference size, so the first paint starts with ratios
            // close to 1.
            this.ClientSize = new Size(Convert.ToInt32(dbl_initformWidth), Convert.ToInt32(dbl_initformHeigth));
            // Rows are added in table order, and each id must be unique.
            foreach (DataRow dr in dt_tre.Rows)
            {
                string s_id = dr["id"].ToString();
                // A duplicate id makes Hashtable.Add throw, which the constructor's general catch
                // reports before disposing the form.
                cDecisionElement item = new cDecisionElement(dr);
                // With n rows the inner loop runs n(n+1)/2 relinks in total. For example, 10 rows
                // give 55.
                ElementArray.Add(s_id, item);
                // Links are re-resolved after every added row, because a yes or no target may
                // appear later in the table than the box pointing to it. The last pass sees all
                // rows. Ids that do not match a row leave YesElement or NoElement null.
                foreach (string id in ElementArray.Keys)
                {
                    cDecisionElement current = (cDecisionElement)ElementArray[id];
                    // Hashtable indexing returns null for a missing key, so an end box without a
                    // target gets a null link rather than an exception.
                    current.YesElement = (cDecisionElement)ElementArray[current.YesID];
                    current.NoElement = (cDecisionElement)ElementArray[current.NoID];
                }
            }
            // Attached only after ClientSize is set, so that first resize does not trigger a
            // layout.
            this.SizeChanged += new System.EventHandler(this.cDecisionTree_SizeChanged);
            // Returns true in every case, so the constructor's dispose-on-false branch is not
            // taken for this form.
            return true;
        }

        private void cDecisionTree_SizeChanged(object sender, EventArgs e)
        {
            // Set on paint and true from the start, so resizes are handled whenever this handler
            // runs.
            if (b_painted)
            {
                // Re-placing the controls must not fire answer handlers, so the data-initializing
                // flag is raised for the duration.
                b_datainitializing = true;
                // All stored coordinates are in a reference space of dbl_initformWidth ×
                // dbl_initformHeigth and are scaled by the current size. For example, a form 900
                // high against 600 gives a ratio of 1.5, so a box at y = 100 is placed at 150.
                dbl_heightratio = this.Height / dbl_initformHeigth;
                dbl_widthration = this.Width / dbl_initformWidth;

                // The connectors are redrawn with the new ratios before SetButtons moves the
                // controls.
                layout.Refresh();
                SetButtons();
                // Buttons are brought to the front again after the move, so radios and labels do
                // not cover them.
                foreach (string key in ButtonBoxes.Keys)
                {
                    ((SimpleButton)ButtonBoxes[key]).BringToFront();
                }
                b_datainitializing = false;
            }

        }

        /// <summary>
        /// Connectors are recomputed from the stored coordinates and the current ratios on every
        /// repaint. Nothing is cached between paints.
        /// </summary>
        private void layout_Paint(object sender, PaintEventArgs e)
        {
            Graphics dc = e.Graphics;

            // Each element draws only its own outgoing lines, so every connector is drawn once.
            foreach (string id in ElementArray.Keys)
            {
                cDecisionElement current = (cDecisionElement)ElementArray[id];
                CalculateLine(ref dc, current);
            }

        }

        private void pan_Paint(object sender, PaintEventArgs e)
        {
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }
        /// <summary>
        /// Passes two end points in integer pixels to Graphics.DrawLine.
        /// </summary>
        private void DrawLine(ref Graphics dc, Pen pen, int p, int p_4, int p_5, int p_6)
        {
            dc.DrawLine(pen, p, p_4, p_5, p_6);
        }
        /// <summary>
        /// Choice boxes draw yes and no lines with answer emphasis. Workflow boxes draw lines with
        /// arrowheads. Conclusions and other types draw nothing, because lines are drawn from the
        /// box they start at.
        /// </summary>
        private void CalculateLine(ref Graphics dc, cDecisionElement current)
        {
            if (current.Type == "VALG")
            {
                this.CalculateLineAnswerBox(ref dc, current);
            }
            else if (current.Type == "FLOW" || current.Type == "STRT" || current.Type == "END")
            {
                this.CalculateLineWorkFlowBox(ref dc, current);
            }
        }
        /// <summary>
        /// Choice box connectors. The side exit runs horizontally and the other exit vertically.
        /// The line of the current answer uses the 3-pixel pen.
        /// </summary>
        private void CalculateLineAnswerBox(ref Graphics dc, cDecisionElement current)
        {
            // Each line picks its pen from CurrentAnswer, so only the answered side is thick.
            Pen p_draw = pen_default;
            // A horizontal no-exit means the no line leaves sideways and the yes line goes
            // downward. The else branch swaps these roles.
            if (current.NoExitDirection == "H")
            {
                if (current.CurrentAnswer == "NEI")
                {
                    p_draw = pen_emphasize;
                }
                else
                {
                    p_draw = pen_default;
                }
                // Ends at different heights are drawn as an elbow that turns 8 pixels before the
                // target. Scaling is applied before the offset, so the gap stays 8 pixels at any
                // size.
                if (current.NoStartYCoordinate == current.NoStopYCoordinate)
                {
                    // Start and stop at the same height give one straight line.
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                }
                else
                {
                    // For example, at ratio 1 a no line from (300, 100) to (400, 160) runs to
                    // (392, 100), down to (392, 160), then across to (400, 160).
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio));
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                }
                if (current.CurrentAnswer == "JA")
                {
                    p_draw = pen_emphasize;
                }
                else
                {
                    p_draw = pen_default;
                }
                // Start and stop at the same x give one straight vertical line.
                if (current.YesStartXCoordinate == current.YesStopXCoordinate)
                {
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                }
                else
                {
                    // YesElement is null when the yes id matched no row. The null test sends that
                    // case to the generic elbow below.
                    if (current.YesElement != null && current.YesElement.Type == "KONK")
                    {
                        // A yes line to a conclusion more than 20 units below goes straight down
                        // and then across. Otherwise it drops 28 pixels, crosses, and enters from
                        // the side.
                        if (current.YesStopYCoordinate > current.YesStartYCoordinate + 20)
                        {
                            // Straight down to the target's height, then across into its side.
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        }
                        else
                        {
                            // For example, at ratio 1 from (200, 100) to (300, 110) the line goes
                            // down to (200, 128), across to (292, 128), up to (292, 110), then
                            // right to (300, 110).
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio) + 28);
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio) + 28, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio) + 28);
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio) + 28, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        }
                    }
                    else
                    {
                        // Generic vertical exit: down to 8 pixels above the stop, across to the
                        // stop's x, then down into the target.
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio) - 8);
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio) - 8, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio) - 8);
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio) - 8, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                    }

                }

            }
            else
            {
                // Here the yes line leaves sideways and the no line goes downward.
                if (current.CurrentAnswer == "JA")
                {
                    p_draw = pen_emphasize;
                }
                else
                {
                    p_draw = pen_default;
                }
                // Same height: one straight horizontal line. Otherwise an elbow turns 8 pixels
                // before the target.
                if (current.YesStartYCoordinate == current.YesStopYCoordinate)
                {
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                }
                else
                {
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio));
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                }
                if (current.CurrentAnswer == "NEI")
                {
                    p_draw = pen_emphasize;
                }
                else
                {
                    p_draw = pen_default;
                }
                // Same x: one straight vertical line for the no exit.
                if (current.NoStartXCoordinate == current.NoStopXCoordinate)
                {
                    DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                }
                else
                {
                    if (current.NoElement != null && current.NoElement.Type == "KONK")
                    {
                        // The same routing as the yes side, but with a 28-unit threshold.
                        if (current.NoStopYCoordinate > current.NoStartYCoordinate + 28)
                        {
                            // Straight down to the target's height, then across into its side.
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        }
                        else
                        {
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio) + 28);
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio) + 28, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio) + 28);
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio) + 28, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                            DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        }

                    }
                    else
                    {
                        // Generic downward elbow for the no exit, ending 8 pixels above the stop
                        // before the last drop.
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio) - 8);
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio) - 8, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio) - 8);
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio) - 8, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                    }

                }
            }
        }

        /// <summary>
        /// Workflow connectors all use the thin pen. There is no answer emphasis, and an exit
        /// direction other than "V" or "H" draws nothing for that side.
        /// </summary>
        private void CalculateLineWorkFlowBox(ref Graphics dc, cDecisionElement current)
        {
            // Boxes without a yes target draw no connectors at all, including the no-exit.
            if (current.YesID.Length > 0)
            {
                Pen p_draw = pen_default;
                // Arrowheads are small filled triangles with their tip at the scaled stop point.
                // Vertical exits point down and horizontal exits point right.
                SolidBrush brush_draw = new SolidBrush(Color.Black);
                if (current.YesExitDirection == "V")
                {
                    if (current.YesStartXCoordinate == current.YesStopXCoordinate)
                    {
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        Point pt = new Point((int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        // For example, a stop at (300, 200) gives the triangle (295, 195), (305,
                        // 195), (300, 200).
                        Point[] pt_arr = { new Point(pt.X - 5, pt.Y - 5), new Point(pt.X + 5, pt.Y - 5), new Point(pt.X, pt.Y) };
                        dc.DrawPolygon(p_draw, pt_arr);
                        dc.FillPolygon(brush_draw, pt_arr);
                    }
                    else
                    {
                        // For example, at ratio 1 from (100, 50) to (200, 150): down to (100,
                        // 142), across to (200, 142), then down to (200, 150), followed by the
                        // arrowhead.
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio) - 8);
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio) - 8, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio) - 8);
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio) - 8, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        Point pt = new Point((int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        Point[] pt_arr = { new Point(pt.X - 5, pt.Y - 5), new Point(pt.X + 5, pt.Y - 5), new Point(pt.X, pt.Y) };
                        dc.DrawPolygon(p_draw, pt_arr);
                        dc.FillPolygon(brush_draw, pt_arr);
                    }
                }
                else if (current.YesExitDirection == "H")
                {
                    if (current.YesStartYCoordinate == current.YesStopYCoordinate)
                    {
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        Point pt = new Point((int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        // For example, a stop at (400, 150) gives the triangle (395, 145), (395,
                        // 155), (400, 150).
                        Point[] pt_arr = { new Point(pt.X - 5, pt.Y - 5), new Point(pt.X - 5, pt.Y + 5), new Point(pt.X, pt.Y) };
                        dc.DrawPolygon(p_draw, pt_arr);
                        dc.FillPolygon(brush_draw, pt_arr);
                    }
                    else
                    {
                        // Horizontal elbow: across to 8 pixels before the stop, vertical to the
                        // stop's height, then into the target.
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStartXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio));
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio), (int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        Point pt = new Point((int)Math.Floor(current.YesStopXCoordinate * dbl_widthration), (int)Math.Floor(current.YesStopYCoordinate * dbl_heightratio));
                        Point[] pt_arr = { new Point(pt.X - 5, pt.Y - 5), new Point(pt.X - 5, pt.Y + 5), new Point(pt.X, pt.Y) };
                        dc.DrawPolygon(p_draw, pt_arr);
                        dc.FillPolygon(brush_draw, pt_arr);
                    }
                }
                // The no exit uses the same shapes as the yes exit, with its own direction and
                // coordinates.
                if (current.NoExitDirection == "V")
                {
                    if (current.NoStartXCoordinate == current.NoStopXCoordinate)
                    {
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        Point pt = new Point((int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        Point[] pt_arr = { new Point(pt.X - 5, pt.Y - 5), new Point(pt.X + 5, pt.Y - 5), new Point(pt.X, pt.Y) };
                        dc.DrawPolygon(p_draw, pt_arr);
                        dc.FillPolygon(brush_draw, pt_arr);
                    }
                    else
                    {
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio) - 8);
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio) - 8, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio) - 8);
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio) - 8, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        Point pt = new Point((int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        Point[] pt_arr = { new Point(pt.X - 5, pt.Y - 5), new Point(pt.X + 5, pt.Y - 5), new Point(pt.X, pt.Y) };
                        dc.DrawPolygon(p_draw, pt_arr);
                        dc.FillPolygon(brush_draw, pt_arr);
                    }
                }
                else if (current.NoExitDirection == "H")
                {
                    if (current.NoStartYCoordinate == current.NoStopYCoordinate)
                    {
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        Point pt = new Point((int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        Point[] pt_arr = { new Point(pt.X - 5, pt.Y - 5), new Point(pt.X - 5, pt.Y + 5), new Point(pt.X, pt.Y) };
                        dc.DrawPolygon(p_draw, pt_arr);
                        dc.FillPolygon(brush_draw, pt_arr);
                    }
                    else
                    {
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStartXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio));
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStartYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        DrawLine(ref dc, p_draw, (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration) - 8, (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio), (int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        Point pt = new Point((int)Math.Floor(current.NoStopXCoordinate * dbl_widthration), (int)Math.Floor(current.NoStopYCoordinate * dbl_heightratio));
                        Point[] pt_arr = { new Point(pt.X - 5, pt.Y - 5), new Point(pt.X - 5, pt.Y + 5), new Point(pt.X, pt.Y) };
                        dc.DrawPolygon(p_draw, pt_arr);
                        dc.FillPolygon(brush_draw, pt_arr);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the controls on the first call and repositions them on later calls. Positions
        /// and sizes always come from stored coordinates times the current ratios, and every
        /// control is added to the layout again.
        /// </summary>
        private void SetButtons()
        {
            CheckEdit v, h;
            LabelControl l, v1;
            SimpleButton sim;
            cDecisionElement current;
            // A throwaway label supplies the default label font. Radio captions use the same
            // family, one point smaller and bold.
            Font fontlabel = new LabelControl().Font;
            Font font_label_v = new Font(fontlabel.FontFamily.Name, fontlabel.Size - 1, FontStyle.Bold);
            foreach (string id in ElementArray.Keys)
            {
                // Controls are created only on the first call. Later calls, on resize, reuse the
                // same instances from the hashtables and only move them.
                if (!b_HastablesInitialized)
                {
                    current = (cDecisionElement)ElementArray[id];

                    sim = new SimpleButton();
                    // The default button font size is remembered as the base size for workflow
                    // text below the width thresholds.
                    f_initfontsize = sim.Font.Size;
                    // The button's Tag holds its element. The double-click handler and the menu
                    // handler read it back.
                    sim.Tag = current;
                    sim.DoubleClick += new EventHandler(mem_DoubleClick);
                    // Each box gets its own menu with one "ShowHistory" item. The menu's Tag
                    // points at the button, so the click handler can reach the element.
                    ContextMenuStrip menu = new ContextMenuStrip();
                    sim.ContextMenuStrip = menu;
                    ToolStripMenuItem item = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("SHOWWFCOMMENT"));
                    item.Tag = "ShowHistory";
                    menu.Items.Add(item);
                    menu.Tag = sim;
                    menu.ItemClicked += new ToolStripItemClickedEventHandler(this.stat_con_men_ItemClicked);
                    // These fonts are overwritten for each created button, so the values from the
                    // last one remain for emphasis and reset.
                    font_default = sim.Font;
                    font_emphasize = new Font(font_default.FontFamily, font_default.Size, FontStyle.Bold);
                    ButtonBoxes.Add(id, sim);

                    l = new LabelControl();
                    HorizontalLables.Add(id, l);

                    // In read-only mode the radios get no handlers and are disabled, so stored
                    // answers are only shown.
                    h = new CheckEdit();
                    if (!this.b_readonly)
                    {
                        // EditValueChanging runs before the change and may cancel it.
                        // CheckedChanged runs after it and saves.
                        h.CheckedChanged += new EventHandler(this.check_CheckedChanged);
                        h.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.checkVertical_EditValueChanging);
                    }
                    else
                    {
                        h.Enabled = false;
                    }
                    HorizontalCheckedits.Add(id, h);

                    v = new CheckEdit();
                    if (!this.b_readonly)
                    {
                        v.CheckedChanged += new EventHandler(this.check_CheckedChanged);
                        v.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.checkVertical_EditValueChanging);
                    }
                    else
                    {
                        v.Enabled = false;
                    }
                    verticalChecedits.Add(id, v);


                    v1 = new LabelControl();
                    VerticalLables.Add(id, v1);

                    // In Default mode the controls keep the application look.
                    if (s_layoutmode == "Default")
                    {
                    }
                    else if (s_layoutmode == "FromCode")
                    {
                        // FromCode paints choice buttons with a flat SkyBlue to SteelBlue gradient
                        // and makes the radios and labels transparent.
                        sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                        sim.Appearance.BorderColor = ChoiceBoxBorderColor;
                        sim.Appearance.BackColor = ChoiceBoxLeftColor;
                        sim.Appearance.BackColor2 = ChoiceBoxRightColor;

                        l.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        l.BackColor = Color.Transparent;
                        l.Appearance.Options.UseBackColor = true;
                        l.LookAndFeel.UseDefaultLookAndFeel = false;

                        h.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        h.BackColor = Color.Transparent;
                        h.LookAndFeel.Style = LookAndFeelStyle.Style3D;
                        h.LookAndFeel.UseDefaultLookAndFeel = false;

                        v.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        v.BackColor = Color.Transparent;
                        v.LookAndFeel.Style = LookAndFeelStyle.Style3D;
                        v.LookAndFeel.UseDefaultLookAndFeel = false;

                        v1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        v1.BackColor = Color.Transparent;
                        v1.Appearance.Options.UseBackColor = true;
                        v1.LookAndFeel.UseDefaultLookAndFeel = false;
                    }
                    else
                    {
                        // In skin mode every control gets the configured skin name instead of the
                        // default look.
                        sim.LookAndFeel.UseDefaultLookAndFeel = false;
                        sim.LookAndFeel.SkinName = s_layoutmode;

                        l.LookAndFeel.UseDefaultLookAndFeel = false;
                        l.LookAndFeel.SkinName = s_layoutmode;



                        h.LookAndFeel.UseDefaultLookAndFeel = false;
                        h.LookAndFeel.SkinName = s_layoutmode;

                        v.LookAndFeel.UseDefaultLookAndFeel = false;
                        v.LookAndFeel.SkinName = s_layoutmode;

                        v1.LookAndFeel.UseDefaultLookAndFeel = false;
                        v1.LookAndFeel.SkinName = s_layoutmode;
                    }

                }
                else
                {
                    current = (cDecisionElement)ElementArray[id];

                    sim = (SimpleButton)ButtonBoxes[id];
                    l = (LabelControl)HorizontalLables[id];
                    v1 = (LabelControl)VerticalLables[id];

                    h = (CheckEdit)HorizontalCheckedits[id];
                    v = (CheckEdit)verticalChecedits[id];
                }
                // Stored values times the ratio, floored. For example, x 120 at a width ratio of
                // 1.5 gives Left 180.
                sim.Left = (int)Math.Floor(current.XCoordinate * dbl_widthration);
                sim.Top = (int)Math.Floor(current.YCoordinate * dbl_heightratio);
                sim.Width = (int)Math.Floor(current.Width * dbl_widthration);
                sim.Height = (int)Math.Floor(current.Height * dbl_heightratio);
                sim.TabStop = false;
                // The value read here is replaced at once by the base size below.
                float f_fontsize = sim.Font.Size;
                // The font grows in steps with the form width. For example, a width of 1250 passes
                // the 1000, 1100 and 1200 tests and gives 15. Only workflow diagrams apply it.
                f_fontsize = f_initfontsize;
                // Forms 1000 wide or less keep the base size.
                if (this.Width > 1000)
                {
                    f_fontsize = 13f;
                }
                if (this.Width > 1100)
                {
                    f_fontsize = 14f;
                }
                if (this.Width > 1200)
                {
                    f_fontsize = 15f;
                }
                if (this.Width > 1300)
                {
                    f_fontsize = 16f;
                }
                if (this.Width > 1400)
                {
                    f_fontsize = 17f;
                }
                if (s_graphictype == "WF")
                {
                    // The workflow font uses the label font family at the computed size, replacing
                    // the button font on each layout pass.
                    Font f_recolor = new Font(fontlabel.FontFamily.Name, f_fontsize);
                    sim.Font = f_recolor;
                }
                sim.Text = current.Text;
                // The tooltip shows the help text when there is one, otherwise the box text.
                if (current.HjelpeTekst != null && current.HjelpeTekst.Length > 0)
                {
                    sim.ToolTip = current.HjelpeTekst;
                }
                else
                {
                    sim.ToolTip = current.Text;
                }
                // Only choice boxes get radios and labels. For other types the created radios and
                // labels are never added to the layout.
                if (current.Type == "VALG")
                {
                    // i_mid is the vertical centre of the box. The side radio is centred on it by
                    // subtracting half of its 18–20 pixel height.
                    int i_mid = (int)Math.Floor((double)(sim.Top + sim.Height / 2));
                    if (current.NoExitDirection == "H")
                    {
                        // The side check edit stands for "NO" only when the no-exit leaves
                        // sideways ("H"). Otherwise the side one is "YES" and the lower one is
                        // "NO". Save and load read the answer back from the "NO_" and "YES_" name
                        // prefix, so these names carry data.
                        h.Name = "NO_" + current.ID;

                        // The side label follows the side radio's meaning, red for no and green
                        // for yes.
                        l.Text = cJTApplicationText.GetUserMessage("NO").ToUpper();
                        l.ForeColor = Color.Red;
                    }
                    else
                    {
                        h.Name = "YES_" + current.ID;
                        l.Text = cJTApplicationText.GetUserMessage("YES").ToUpper();
                        l.ForeColor = Color.Green;
                    }

                    // The caption is empty because the yes/no text is shown by the separate label
                    // controls.
                    h.Properties.Caption = "";
                    h.Properties.CheckStyle = CheckStyles.Radio;
                    // Both radios of a box share a group index equal to the element id. Checking
                    // one therefore unchecks the other, which requires numeric ids.
                    h.Properties.RadioGroupIndex = Convert.ToInt32(current.ID);
                    h.Margin = new System.Windows.Forms.Padding(0); 
                    h.Size = new System.Drawing.Size(18, 20);
                    // The side radio sits 6 pixels right of the box, and its label sits directly
                    // under it, 2 pixels further in.
                    h.Left = sim.Right + 6;
                    // For example, Top 100 and Height 40 give i_mid 120, so the side radio's top
                    // is 111.
                    h.Top = i_mid - 9;
                    h.Tag = current;

                    l.Top = h.Bottom;
                    l.Left = h.Left + 2;
                    l.Font = font_label_v;

                    // With a vertical no-exit the lower radio means no. Otherwise it means yes.
                    if (current.NoExitDirection == "V")
                    {
                        v.Name = "NO_" + current.ID;

                        v1.Text = cJTApplicationText.GetUserMessage("NO").ToUpper();
                        v1.ForeColor = Color.Red;
                    }
                    else
                    {
                        v.Name = "YES_" + current.ID;
                        v1.Text = cJTApplicationText.GetUserMessage("YES").ToUpper();
                        v1.ForeColor = Color.Green;
                    }
                    v.Properties.Caption = "";
                    v.Properties.CheckStyle = CheckStyles.Radio;
                    v.Properties.RadioGroupIndex = Convert.ToInt32(current.ID);
                    v.Margin = new System.Windows.Forms.Padding(0); 
                    v.Size = new System.Drawing.Size(18, 20);
                    // The lower radio is centred under the box midpoint, minus 8 for about half
                    // its width.
                    v.Left = (int)Math.Floor(current.MidpointWidth * dbl_widthration) - 8;
                    // The lower radio sits 6 pixels below the box, and its label sits to its
                    // right, 2 pixels lower.
                    v.Top = sim.Bottom + 6;
                    v.Tag = current;

                    v1.Top = v.Top + 2;
                    v1.Left = v.Right;
                    v1.Font = font_label_v;
                    // Re-adding controls on every resize is expected to leave them in the same
                    // container rather than create duplicates.
                    layout.Controls.Add(h);
                    layout.Controls.Add(l);

                    layout.Controls.Add(v);
                    layout.Controls.Add(v1);
                }
                else
                {
                    // Non-choice boxes are coloured only in FromCode mode at this point. Workflow
                    // types are recoloured further down.
                    if (s_layoutmode == "FromCode")
                    {
                        // A stored colour gives the box a single solid colour instead of the
                        // conclusion gradient.
                        if (current.Farge != null && current.Farge.Length > 0)
                        {
                            var converter = new System.Drawing.ColorConverter();
                            // The stored colour text must be something ColorConverter accepts,
                            // such as a known colour name. Otherwise the exception propagates out
                            // of layout.
                            Color c_recolor = (Color)converter.ConvertFromString(current.Farge);
                            sim.Appearance.BorderColor = c_recolor;
                            sim.Appearance.BackColor = c_recolor;
                            sim.Appearance.BackColor2 = c_recolor;
                        }
                        else
                        {
                            sim.Appearance.BorderColor = ConclusionBoxBorderColor;
                            sim.Appearance.BackColor = ConclusionBoxLeftColor;
                            sim.Appearance.BackColor2 = ConclusionBoxRightColor;
                        }
                    }
                }
                // Workflow box colouring. The status colour is set first, then the configured
                // colours override it. Farge replaces all three colours, Farge1 the gradient end
                // and Farge2 the border, in that order.
                if (current.Type == "FLOW")
                {
                    // CheckColorChoice runs the workflow status check. A true result paints the
                    // box as completed (green), and false paints it white.
                    if (CheckColorChoice(current))
                    {
                        sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                        sim.Appearance.BorderColor = Color.LightGreen;
                        sim.Appearance.BackColor = Color.LightGreen;
                        sim.Appearance.BackColor2 = Color.Green;
                    }
                    else
                    {
                        sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                        sim.Appearance.BorderColor = Color.White;
                        sim.Appearance.BackColor = Color.White;
                        sim.Appearance.BackColor2 = Color.LightGray;
                    }
                    // ColorConverter must accept the stored text, and a failure here propagates
                    // out of the layout pass.
                    if (current.Farge != null && current.Farge.Length > 0)
                    {
                        var converter = new System.Drawing.ColorConverter();
                        Color c_recolor = (Color)converter.ConvertFromString(current.Farge);
                        sim.Appearance.BorderColor = c_recolor;
                        sim.Appearance.BackColor = c_recolor;
                        sim.Appearance.BackColor2 = c_recolor;
                    }
                    if (current.Farge1 != null && current.Farge1.Length > 0)
                    {
                        var converter = new System.Drawing.ColorConverter();
                        Color c_recolor = (Color)converter.ConvertFromString(current.Farge1);
                        sim.Appearance.BackColor2 = c_recolor;
                    }
                    if (current.Farge2 != null && current.Farge2.Length > 0)
                    {
                        var converter = new System.Drawing.ColorConverter();
                        Color c_recolor = (Color)converter.ConvertFromString(current.Farge2);
                        sim.Appearance.BorderColor = c_recolor;
                    }
                }
                else if (current.Type == "STRT")
                {
                    // Start boxes get a green border and end boxes a red one, both on a white to
                    // light-grey gradient.
                    sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                    sim.Appearance.BorderColor = Color.Green;
                    sim.Appearance.BackColor = Color.White;
                    sim.Appearance.BackColor2 = Color.LightGray;
                }
                else if (current.Type == "END")
                {
                    sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                    sim.Appearance.BorderColor = Color.Red;
                    sim.Appearance.BackColor = Color.White;
                    sim.Appearance.BackColor2 = Color.LightGray;
                }
                // Every button is added to the layout on every pass, after its radios, so buttons
                // are added last.
                layout.Controls.Add(sim);
            }

            // Saved answers are applied once, after all controls exist, because InitOneCheckEdit
            // looks them up by id.
            if (!b_HastablesInitialized)
            {
                InitializeCheckEdits();
                b_HastablesInitialized = true;
            }
        }
        /// <summary>
        /// The clicked item's Tag is not checked, and the menu holds one item.
        /// </summary>
        private void stat_con_men_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The sender is the menu. Its Tag is the button, and the button's Tag is the element.
            cDecisionElement current = (cDecisionElement)((Control)((Control)sender).Tag).Tag;
            // Without a workflow node there is no workflow id, so the click does nothing.
            if (this.workflownode == null)
            {
                return;
            }
            string s_nodeno = current.ID;
            string s_nodecode = this.workflownode.NodeCode;
            SimpleButton sim = (SimpleButton)((Control)sender).Tag;
            // The comment dialog gets a copy of the box, so the live button is never moved into
            // it. The live button is recoloured after the dialog closes.
            SimpleButton sim1 = new SimpleButton();
            sim1.Text = sim.Text;
            sim1.BorderStyle = sim.BorderStyle; 
            sim1.Appearance.BorderColor = sim.Appearance.BorderColor;
            sim1.Appearance.BackColor = sim.Appearance.BackColor;
            sim1.Appearance.BackColor2 = sim.Appearance.BackColor2;
            sim1.Size = ((SimpleButton)((Control)sender).Tag).Size;
            // The dialog receives the workflow id, the box number, the box text and the copied
            // button.
            cJTAddWorkFlowComment frm = new cJTAddWorkFlowComment(formactiveconn, s_nodecode, s_nodeno, current.Text, sim1);
            frm.ShowDialog();
            // The recolour uses the same completed/not-completed rule as the layout, so a comment
            // that changes the status shows at once.
            if (CheckColorChoice(current))
            {
                sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                sim.Appearance.BorderColor = Color.LightGreen;
                sim.Appearance.BackColor = Color.LightGreen;
                sim.Appearance.BackColor2 = Color.Green;
            }
            else
            {
                sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                sim.Appearance.BorderColor = Color.White;
                sim.Appearance.BackColor = Color.White;
                sim.Appearance.BackColor2 = Color.LightGray;
            }
        }
        /// <summary>
        /// Every error inside is caught and shown as a message, so a failing action never escapes
        /// the event.
        /// </summary>
        private void mem_DoubleClick(object sender, System.EventArgs e)
        {
            string s_retval = "OK";
            try
            {
                // Double-click actions exist only for workflow diagrams that were opened with a
                // workflow node. In decision-tree mode a box double-click does nothing, and
                // answers are given through the radio check edits instead.
                if (s_graphictype == "WF" && ((cDecisionElement)((SimpleButton)sender).Tag) != null && workflownode != null)
                {
                    cDecisionElement current = (cDecisionElement)((SimpleButton)sender).Tag;
                    // The shared workflow rule check decides whether this box may be acted on at
                    // all. It gets the whole element table and the related object code, so the
                    // outcome can depend on other boxes. When it refuses, the user only gets the
                    // WORKFLOWNOTPROCEED message.
                    if (cWorkFlow.CheckWorkFlowBox(true, formactiveconn, workflownode.NodeCode, this.s_wfrelobject, this.ElementArray, current, null))
                    {
                        string s_nodeno = current.ID;
                        string s_nodecode = this.workflownode.NodeCode;
                        // The configured click event decides the action unless a related object on
                        // the data row overrides it.
                        string s_eventkey = current.KlikkHendelse;
                        // A click event of the form "BOXID:<id>" redirects the action to another
                        // box's stored data and clears the event key. For example, "BOXID:12"
                        // makes s_nodeno "12" and leaves no event to run unless the stored row
                        // carries a related object.
                        if (s_eventkey.StartsWith("BOXID:"))
                        {
                            s_nodeno = s_eventkey.Substring(6);
                            s_eventkey = "";
                        }

                        DataSet ds_workflowbox = new DataSet();
                        // Reads the data row for this workflow id and box number. The number may
                        // have been redirected by "BOXID:".
                        s_retval = formactiveconn.GetDataSet(ds_workflowbox, "t272workflow_data", "select status, rel_kategori, rel_objectid" + 
                            " from t272workflow_data where workflow_id = '" + SqlEscape(s_nodecode) + "' and nr = '" + SqlEscape(s_nodeno) + "'");
                        if (s_retval != "OK")
                        {
                            throw new DatabaseException(s_retval);
                        }
                        string s_objectgetcode = "";
                        cNodeType obj_node = null;
                        // Without a data row, both the action code and the node stay empty, and
                        // the click event is used below.
                        if (ds_workflowbox.Tables["t272workflow_data"].Rows.Count > 0)
                        {
                            DataRow dr = null;
                            string s_rel_cat_tmp = ds_workflowbox.Tables["t272workflow_data"].Rows[0]["rel_kategori"].ToString();
                            string s_rel_object_tmp = ds_workflowbox.Tables["t272workflow_data"].Rows[0]["rel_objectid"].ToString();
                            // A related category or object stored on the box row takes priority
                            // over the configured click event. When it resolves to a node, the
                            // action becomes "Get" on that node.
                            if (s_rel_cat_tmp.Length > 0 || s_rel_object_tmp.Length > 0)
                            {
                                // GetObjectData fills dr by ref. A null dr leaves the action code
                                // empty, so the click event is used instead.
                                FDVSQL.cObject.GetObjectData(formactiveconn, s_rel_object_tmp, ref dr, true, "", s_rel_cat_tmp);
                                if (dr != null)
                                {
                                    obj_node = new cNodeType(formactiveconn, dr, dr.Table.TableName);
                                    if (obj_node != null)
                                    {
                                        s_objectgetcode = "Get";
                                    }
                                }
                            }
                        }
                        // With no related object found, the box's own click event is run against
                        // the workflow node itself.
                        if (s_objectgetcode.Length == 0)
                        {
                            // The click event runs against the workflow node itself.
                            s_objectgetcode = s_eventkey;
                            obj_node = this.workflownode;
                        }
                        // Both keys open the comment dialog first. "CloseWF" then also updates the
                        // status after the dialog closes, whatever was done in it.
                        if (s_objectgetcode == "AddWorkFlowComment" || s_objectgetcode == "CloseWF")
                        {
                            SimpleButton sim = (SimpleButton)sender;
                            SimpleButton sim1 = new SimpleButton();
                            sim1.Text = sim.Text;
                            sim1.BorderStyle = sim.BorderStyle;
                            sim1.Appearance.BorderColor = sim.Appearance.BorderColor;
                            sim1.Appearance.BackColor = sim.Appearance.BackColor;
                            sim1.Appearance.BackColor2 = sim.Appearance.BackColor2;
                            sim1.Size = ((SimpleButton)sender).Size;
                            cJTAddWorkFlowComment frm = new cJTAddWorkFlowComment(formactiveconn, s_nodecode, s_nodeno, current.Text, sim1);
                            frm.ShowDialog();
                            if (CheckColorChoice(current))
                            {
                                sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                                sim.Appearance.BorderColor = Color.LightGreen;
                                sim.Appearance.BackColor = Color.LightGreen;
                                sim.Appearance.BackColor2 = Color.Green;
                            }
                            else
                            {
                                sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                                sim.Appearance.BorderColor = Color.White;
                                sim.Appearance.BackColor = Color.White;
                                sim.Appearance.BackColor2 = Color.LightGray;
                            }
                            // Closing writes status 'L' first on this box row and then on every
                            // t142mottak row of the same workflow. The first update is already
                            // executed if the second one fails, because the two are not wrapped
                            // together here.
                            if (s_objectgetcode == "CloseWF")
                            {
                                // Marks this box row with status 'L', the current user and the
                                // database's sysdate.
                                string s_sql = "update t272workflow_data set status = 'L', endret_av" + 
                                    " = '" + SqlEscape(FDVLib.cStartData.JTUser) + "', endret_dato" + 
                                    " = sysdate where workflow_id = '" + SqlEscape(s_nodecode) + "' and nr = '" + SqlEscape(s_nodeno) + "'";
                                // NewNonQueryCommand prepares the statement, and
                                // ExecuteNonQuerySQL runs it and returns "OK" or an error text.
                                // antall is passed by ref.
                                formactiveconn.NewNonQueryCommand(s_sql);
                                Int32 antall = -1;
                                s_retval = formactiveconn.ExecuteNonQuerySQL(ref antall);
                                if (s_retval != "OK")
                                {
                                    throw new DatabaseException(s_retval);
                                }

                                // Every t142mottak row of the same workflow gets status 'L' and
                                // the same change stamp.
                                s_sql = "update t142mottak set status = 'L', endret_av = '" + 
                                    SqlEscape(FDVLib.cStartData.JTUser) + "', endret_dato = sysdate where workflow_id = '" + SqlEscape(s_nodecode) + "'";
                                formactiveconn.NewNonQueryCommand(s_sql);
                                antall = -1;
                                s_retval = formactiveconn.ExecuteNonQuerySQL(ref antall);
                                if (s_retval != "OK")
                                {
                                    throw new DatabaseException(s_retval);
                                }
                            }
                        }
                        else if (s_objectgetcode.StartsWith("ShowRelatedTask"))
                        {
                            // The length test only requires text after the 14-character prefix
                            // check. The related-task list is always looked up by workflow id,
                            // whatever follows the prefix.
                            if (s_objectgetcode.Length > 14)
                            {
                                // The event's finished callback recolours this box through its
                                // EventTag.
                                cJTEvent evnt_showlist = new cJTEvent(formactiveconn);
                                evnt_showlist.EventTag = current;
                                evnt_showlist.jteventfinished += newev_jteventfinished;
                                System.Collections.ArrayList ar_tmp_shw = new System.Collections.ArrayList();
                                System.Data.DataSet ds_tmp_shw = new System.Data.DataSet();
                                // This query goes through ActiveDatabase.DatabaseHandler, not
                                // formactiveconn.
                                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_tmp_shw, "t142mottak", "select * " + 
                                    "from t142mottak where workflow_id = '" + SqlEscape(s_nodecode) + "'");
                                if (ds_tmp_shw.Tables.Count > 0 && ds_tmp_shw.Tables[0].Rows.Count > 0)
                                {
                                    System.Data.DataRow dr = ds_tmp_shw.Tables[0].Rows[0];
                                    cNodeType tmp_node = new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, dr, dr.Table.TableName);
                                    ar_tmp_shw.Add(tmp_node);
                                    // Only the first t142mottak row of the workflow becomes a
                                    // node, and "Get" runs on that single node.
                                    evnt_showlist.PerformEvent("Get", ar_tmp_shw);
                                }
                            }
                        }
                        else if (s_objectgetcode.StartsWith("ShowUserQuery"))
                        {
                            // "ShowUserQuery_" is 14 characters, so Substring(14) yields the query
                            // index. For example, "ShowUserQuery_7" gives "7". A key of exactly
                            // the prefix length is ignored.
                            if (s_objectgetcode.Length > 14)
                            {
                                string s_indeks = s_objectgetcode.Substring(14);
                                cJTEvent evnt_showlist = new cJTEvent(formactiveconn);
                                evnt_showlist.EventTag = current;
                                evnt_showlist.jteventfinished += newev_jteventfinished;
                                System.Collections.ArrayList ar_tmp_shw = new System.Collections.ArrayList();
                                System.Data.DataSet ds_tmp_shw = new System.Data.DataSet();
                                // The suffix is matched as text against the indeks column of
                                // brukersporringer.
                                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(ds_tmp_shw, "brukersporringer", "select * from brukersporringer" + 
                                    " where indeks = '" + SqlEscape(s_indeks) + "'");
                                if (ds_tmp_shw.Tables.Count > 0 && ds_tmp_shw.Tables[0].Rows.Count > 0)
                                {
                                    System.Data.DataRow dr = ds_tmp_shw.Tables[0].Rows[0];
                                    cNodeType tmp_node = new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, dr, dr.Table.TableName);
                                    ar_tmp_shw.Add(tmp_node);
                                    // "ShowList" runs with the query row as a node. Nothing
                                    // happens when no row matches.
                                    evnt_showlist.PerformEvent("ShowList", ar_tmp_shw);
                                }
                            }

                        }
                        else if (s_objectgetcode.StartsWith("RelateToObject"))
                        {
                            string s_optimize = s_objectgetcode;
                            // Only the equipment variant is handled. Any other "RelateToObject..."
                            // key falls through this branch without action.
                            if (s_optimize == "RelateToObject_Equip")
                            {
                                cNodeType node_equip = null;

                                // ShowLOV with "FOLDER_U" returns a list, and only its first entry
                                // is used.
                                System.Collections.ArrayList arr_tmp = cWinFunctions.ShowLOV(
                                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler,
                                    "",
                                    "FOLDER_U");
                                if (arr_tmp != null && arr_tmp.Count > 0)
                                {
                                    node_equip = (cNodeType)arr_tmp[0];
                                }
                                // Only a node of category "U" is accepted. Cancelling the list or
                                // picking another category leaves the box unchanged.
                                if (node_equip != null && node_equip.ObjectCategory == "U")
                                {
                                    s_retval = "OK";
                                    try
                                    {
                                        Int32 ant = -1;
                                        // The chosen node's code and category "U" are stored on
                                        // the box's data row with a change stamp.
                                        string s_sql = "update t272workflow_data set rel_objectid = '" +
                                            SqlEscape(node_equip.NodeCode) + "', rel_kategori = 'U', " + 
                                            "endret_av = '" + SqlEscape(cStartData.JTUser) + "', " + 
                                            "endret_dato" + 
                                            " = sysdate where workflow_id = '" + SqlEscape(s_nodecode) + "' and nr = '" + SqlEscape(s_nodeno) + "'";
                                        // NewUpdateCommand prepares the statement and
                                        // ExecuteUpdateSQL runs it, returning "OK" or an error
                                        // text.
                                        CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewUpdateCommand(s_sql);
                                        s_retval = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref ant);
                                        if (s_retval != "OK")
                                        {
                                            throw new DatabaseException(s_retval);
                                        }

                                        // The box colour is recomputed after the link is stored,
                                        // since the colour condition may depend on the related
                                        // object.
                                        SimpleButton sim = (SimpleButton)sender;
                                        if (CheckColorChoice(current))
                                        {
                                            sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                                            sim.Appearance.BorderColor = Color.LightGreen;
                                            sim.Appearance.BackColor = Color.LightGreen;
                                            sim.Appearance.BackColor2 = Color.Green;
                                        }
                                        else
                                        {
                                            sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                                            sim.Appearance.BorderColor = Color.White;
                                            sim.Appearance.BackColor = Color.White;
                                            sim.Appearance.BackColor2 = Color.LightGray;
                                        }
                                    }
                                    catch (DatabaseException dbe)
                                    {
                                        // The inner catch shows its own message, so this failure
                                        // does not reach the outer handlers.
                                        cUserMessage.ShowMessage(dbe.DatabaseMessage);
                                    }
                                    catch (Exception ex)
                                    {
                                        cUserMessage.ShowMessage(ex.Message);
                                    }
                                }
                            }

                        }
                        else if (s_objectgetcode.Length > 0)
                        {
                            // Any other non-empty key is passed to cJTEvent as the event name,
                            // with the chosen node as its only argument.
                            cJTEvent evnt = new cJTEvent(formactiveconn);
                            evnt.EventTag = current;
                            evnt.jteventfinished += newev_jteventfinished;
                            System.Collections.ArrayList ar_tmp = new System.Collections.ArrayList();
                            // Tagging the node and the event with the box lets
                            // newev_jteventfinished find the box again and recolour it when the
                            // event reports that a node was added or updated.
                            obj_node.NodeTag = current;
                            ar_tmp.Add(obj_node);
                            // An empty key, for example after a "BOXID:" redirect without a
                            // related object, reaches no branch and does nothing.
                            evnt.PerformEvent(s_objectgetcode, ar_tmp);
                        }
                    }
                    else
                    {
                        // Refused boxes only get this message, and no data is read.
                        cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("WORKFLOWNOTPROCEED"));
                    }
                }

            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Called by cJTEvent when an event completes. Listeners of jtworkflowitemchanged receive
        /// the same sender and arguments.
        /// </summary>
        private void newev_jteventfinished(object sender, EventArgs e)
        {
            if (jtworkflowitemchanged != null)
            {
                jtworkflowitemchanged(sender, e);
            }
            // Listeners are told about every finished event. Recolouring is limited to add and
            // update events that carry a decision element as tag.
            if (((cJTEventArgs)e).EventType == "NodeAdded" || ((cJTEventArgs)e).EventType == "NodeUpdated")
            {
                // The exact type test means a subclass of cDecisionElement as tag is not
                // recoloured.
                if (((cJTEventArgs)e).EventTag != null && ((cJTEventArgs)e).EventTag.GetType() == typeof(cDecisionElement))
                {
                    cDecisionElement current = (cDecisionElement)((cJTEventArgs)e).EventTag;
                    if (current != null)
                    {
                        // The button is found again by element id, which is the key shared by all
                        // hashtables.
                        SimpleButton sim = (SimpleButton)ButtonBoxes[current.ID];
                        if (CheckColorChoice(current))
                        {
                            sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                            sim.Appearance.BorderColor = Color.LightGreen;
                            sim.Appearance.BackColor = Color.LightGreen;
                            sim.Appearance.BackColor2 = Color.Green;
                        }
                        else
                        {
                            sim.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                            sim.Appearance.BorderColor = Color.White;
                            sim.Appearance.BackColor = Color.White;
                            sim.Appearance.BackColor2 = Color.LightGray;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when the box counts as completed. The result drives the green or white
        /// colouring in every recolour path.
        /// </summary>
        private bool CheckColorChoice(cDecisionElement current)
        {
            bool retval = false;
            try
            {
                // A box without a colour condition is never shown as completed. Any database or
                // other error also counts as not completed, so a failing lookup paints the box
                // white.
                if (current.FargeBetingelse.Length > 0)
                {
                    string s_btn = current.ID;
                    // The status is read for the box named in a "BOXID:" redirect, so two boxes
                    // sharing one data row show the same state.
                    if (current.KlikkHendelse.StartsWith("BOXID:"))
                    {
                        s_btn = current.KlikkHendelse.Substring(6);
                    }
                    // A missing workflow node throws here and ends in the catch, so the result is
                    // false.
                    retval = FDVSQL.cWorkFlow.CheckBoxStatus(formactiveconn, this.workflownode.NodeCode, current.FargeBetingelse, s_btn, this.s_wfrelobject);
                }
            }
            catch (DatabaseException)
            {
                retval = false;

            }
            catch (Exception)
            {
                retval = false;

            }
            return retval;
        }
        /// <summary>
        /// Applies one stored answer. sid is an element id and ssvar is "JA", "NEI" or, for id "0",
        /// a conclusion value code.
        /// </summary>
        private void InitOneCheckEdit(string sid, string ssvar)
        {
            // Id "0" is the conclusion pseudo-row. Its answer is a value code, and every
            // conclusion box with that code is emphasised instead of a radio being checked.
            if (sid != "0")
            {
                CheckEdit h = (CheckEdit)HorizontalCheckedits[sid];
                CheckEdit v = (CheckEdit)verticalChecedits[sid];

                cDecisionElement current = (cDecisionElement)ElementArray[sid];
                // A stored answer whose id is not in the current tree is ignored.
                if (current != null)
                {
                    // Setting an answer also unlocks the element it leads to. This is how loading
                    // stored answers re-enables the chosen path step by step.
                    current.IsEditable = true;

                    // For example, "JA" for element 4 sets its answer, unlocks its yes target and
                    // checks whichever radio is named "YES_4".
                    if (ssvar == "JA")
                    {
                        current.CurrentAnswer = ssvar;
                        current.YesElement.IsEditable = true;
                        // The radio to check is chosen by its name prefix, since which of the two
                        // radios means "YES" depends on the exit direction.
                        if (h.Name.IndexOf("YES_") > -1)
                        {
                            h.Checked = true;
                        }
                        else
                        {
                            v.Checked = true;
                        }
                    }
                    else if (ssvar == "NEI")
                    {
                        current.CurrentAnswer = ssvar;
                        current.NoElement.IsEditable = true;
                        if (v.Name.IndexOf("NO_") > -1)
                        {
                            v.Checked = true;
                        }
                        else
                        {
                            h.Checked = true;
                        }
                    }
                }
            }
            else
            {
                // Every conclusion whose value code equals the stored code is emphasised, so two
                // conclusions with the same code are both marked.
                foreach (string id in this.ElementArray.Keys)
                {

                    cDecisionElement current = (cDecisionElement)ElementArray[id];
                    if ((current != null) && (current.Type == "KONK") && (current.ValueCode == ssvar))
                    {
                        SimpleButton sim = (SimpleButton)ButtonBoxes[id];
                        // Emphasis is the bold font and a black border. RemoveLaterChecks and
                        // InitializeCheckEdits undo it.
                        sim.Appearance.Font = font_emphasize;
                        sim.Appearance.BorderColor = Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// Resets every element and then replays the stored answers for the current table type.
        /// Other table types only get the reset.
        /// </summary>
        private void InitializeCheckEdits()
        {
            try
            {
                // All boxes are reset to unanswered and locked before stored answers are replayed.
                // Only elements reached by a stored answer, or start boxes, become editable.
                this.b_datainitializing = true;
                foreach (string id in this.ElementArray.Keys)
                {
                    CheckEdit h = (CheckEdit)HorizontalCheckedits[id];
                    CheckEdit v = (CheckEdit)verticalChecedits[id];
                    SimpleButton sim = (SimpleButton)ButtonBoxes[id];

                    cDecisionElement current = (cDecisionElement)ElementArray[id];
                    current.IsEditable = false;
                    current.CurrentAnswer = "";
                    h.Checked = false;
                    v.Checked = false;
                    // In read-only mode the disabled state from SetButtons is left as it is.
                    if (!b_readonly)
                    {
                        sim.Enabled = true;
                        h.Enabled = true;
                        v.Enabled = true;
                    }
                    // Conclusions lose their emphasis: default font and the conclusion border
                    // colour.
                    if (current.Type == "KONK")
                    {
                        sim.Appearance.BorderColor = ConclusionBoxBorderColor;
                        sim.Appearance.Font = font_default;
                    }
                }
                if (this.FormObjectTableName == "t163rcm_analyse")
                {
                    // Answers are replayed in table order. Each replay unlocks the next element,
                    // so an answer to a still-locked element is set anyway.
                    foreach (DataRow dr in dbval_object.DSObject.Tables["t167rcm_beslutn"].Rows)
                    {
                        // Rows deleted earlier in this session are still in the table with the
                        // Deleted state, and reading their fields would throw.
                        if (dr.RowState != DataRowState.Deleted)
                        {
                            string id = dr["nr"].ToString();
                            string ssvar = dr["svar"].ToString();
                            this.InitOneCheckEdit(id, ssvar);
                        }
                    }
                }
                else if (this.FormObjectTableName == "kvittskjema")
                {
                    // Every element is replayed, with an empty answer when its column is missing,
                    // which leaves that element unanswered.
                    foreach (string id in this.ElementArray.Keys)
                    {
                        string ssvar = "";
                        if (dbval_object.DSObject.Tables["kvittskjema"].Columns.Contains(this.FormObjectVariant + id))
                        {
                            ssvar = dbval_object.DSObject.Tables["kvittskjema"].Rows[0][this.FormObjectVariant + id].ToString();
                        }
                        this.InitOneCheckEdit(id, ssvar);
                    }
                    // For kvittskjema the conclusion is taken from the "godkjent" flag, "J"
                    // mapping to the "JA" code. It is not taken from the variant's "0" column.
                    if (dbval_object.DSObject.Tables["kvittskjema"].Rows[0]["godkjent"].ToString() == "J")
                    {
                        this.InitOneCheckEdit("0", "JA");
                    }
                    else
                    {
                        this.InitOneCheckEdit("0", "NEI");
                    }
                }
                // In FromCode mode the buttons are brought above the re-checked radios again.
                if (s_layoutmode == "FromCode")
                {
                    foreach (string key in ButtonBoxes.Keys)
                    {
                        ((SimpleButton)ButtonBoxes[key]).BringToFront();
                    }
                }
                b_datainitializing = false;
            }
            catch
            {
                b_datainitializing = false;
            }
        }

        /// <summary>
        /// Runs before a radio changes and decides whether the change may happen. It also updates
        /// the element's answer and the unlock state.
        /// </summary>
        private void checkVertical_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (!this.b_datainitializing)
            {
                CheckEdit chk = (CheckEdit)sender;

                cDecisionElement current = (cDecisionElement)chk.Tag;
                // Only a start box (Startboks "J") or an element reached by an earlier answer may
                // be answered. Cancelling keeps the radio unchanged.
                if (current.IsEditable == false && current.Startboks != "J")
                {
                    e.Cancel = true;
                    return;
                }
                // Only the analysis table needs a saved id. Other forms accept answers without
                // one.
                if (this.FormObjectTableName == "t163rcm_analyse")
                {
                    // Decision rows need the analysis id as a foreign key, so an unsaved analysis
                    // cannot take answers.
                    if (this.FormObjectID == null || FormObjectID.ToString() == "")
                    {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MUSTSAVEANALYSIS"));
                        e.Cancel = true;
                        return;
                    }
                }
                bool b_refresh = false;
                // For an element that already has an answer, only a switch to the other side acts.
                // Unchecking, or re-checking the same side, changes nothing.
                if (current.CurrentAnswer.Length > 0)
                {
                    bool b_removeworkelemnt = false;
                    string s_tmp = "";
                    // NewValue is the radio's new checked state, so an unchecking radio sets
                    // nothing here.
                    if ((bool)e.NewValue == true && chk.Name.IndexOf("NO_") > -1)
                    {
                        s_tmp = "NEI";
                        if (current.CurrentAnswer == "JA")
                        {
                            b_removeworkelemnt = true;
                        }
                    }
                    else if ((bool)e.NewValue == true && chk.Name.IndexOf("YES_") > -1)
                    {
                        s_tmp = "JA";
                        if (current.CurrentAnswer == "NEI")
                        {
                            b_removeworkelemnt = true;
                        }
                    }
                    // Switching an existing answer to the other branch invalidates everything
                    // below the old branch. After confirmation, that subtree is cleared
                    // recursively before the new branch is unlocked.
                    if (b_removeworkelemnt == true)
                    {
                        // The user must confirm in a yes/no question. Any answer other than "Yes"
                        // cancels the change.
                        if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("CHANGEDECLOGIC"), FDVLib.cStartData.JTAppMainName) == "Yes")
                        {
                            b_refresh = true;
                            // The flag stops the unchecking in RemoveLaterChecks from re-entering
                            // this handler and the save handler for each cleared radio.
                            this.b_datainitializing = true;
                            if (current.CurrentAnswer == "JA")
                            {
                                // The old branch is cleared from its target downward, before the
                                // new answer is stored.
                                this.RemoveLaterChecks(current.YesElement);
                            }
                            else
                            {
                                this.RemoveLaterChecks(current.NoElement);
                            }
                            this.b_datainitializing = false;
                            // The new side's target is unlocked only after the old subtree has
                            // been cleared.
                            current.CurrentAnswer = s_tmp;
                            if (current.CurrentAnswer == "JA")
                            {
                                current.YesElement.IsEditable = true;
                            }
                            else
                            {
                                current.NoElement.IsEditable = true;
                            }
                        }
                        else
                        {
                            // Declining cancels the radio change, and the old answer stays.
                            e.Cancel = true;
                        }
                    }
                }
                else if ((bool)e.NewValue == true && chk.Name.IndexOf("NO_") > -1)
                {
                    // A first answer sets the side and unlocks the target on that side.
                    current.CurrentAnswer = "NEI";
                    current.NoElement.IsEditable = true;
                    b_refresh = true;
                }
                else if ((bool)e.NewValue == true && chk.Name.IndexOf("YES_") > -1)
                {
                    current.CurrentAnswer = "JA";
                    current.YesElement.IsEditable = true;
                    b_refresh = true;
                }
                // The redraw thickens the chosen connector, and the conclusion box reached
                // directly is emphasised.
                if (b_refresh)
                {
                    // The layout is repainted first so the new connector is thick, then the
                    // conclusion emphasis is set.
                    this.layout.Refresh();
                    this.UpdateConclusionBox(current);
                }
            }


        }

        /// <summary>
        /// Emphasises the conclusion box directly reached by the current answer. A box reached
        /// through further choices is not touched.
        /// </summary>
        private void UpdateConclusionBox(cDecisionElement current)
        {
            switch (current.CurrentAnswer)
            {
                case "JA":

                    if (current.YesElement.Type == "KONK")
                    {
                        // The button is found by the target id, the same key that holds the target
                        // element.
                        SimpleButton sim = (SimpleButton)ButtonBoxes[current.YesID];
                        sim.Appearance.BorderColor = Color.Black;
                        sim.Appearance.Font = font_emphasize;
                    }
                    break;
                case "NEI":
                    if (current.NoElement.Type == "KONK")
                    {
                        SimpleButton sim = (SimpleButton)ButtonBoxes[current.NoID];
                        sim.Appearance.BorderColor = Color.Black;
                        sim.Appearance.Font = font_emphasize;
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears answers from the given element downward and locks each choice on the way.
        /// Workflow types are not touched.
        /// </summary>
        private void RemoveLaterChecks(cDecisionElement current)
        {
            // Recursion follows only the answered branch, so unanswered parts of the tree stay
            // untouched. It ends at a conclusion or at an unanswered choice.
            if (current.Type == "VALG")
            {
                string ssvar = current.CurrentAnswer;
                // The starting element is locked too, so it must be reached by a new answer before
                // it can be answered again.
                current.IsEditable = false;
                current.CurrentAnswer = "";
                // An unanswered choice has no further checks to clear below it.
                if (ssvar.Length > 0)
                {
                    CheckEdit v = (CheckEdit)verticalChecedits[current.ID];
                    CheckEdit h = (CheckEdit)HorizontalCheckedits[current.ID];
                    // Unchecking both radios clears whichever one was checked.
                    v.Checked = false;
                    h.Checked = false;
                    if (ssvar == "JA")
                    {
                        this.RemoveLaterChecks(current.YesElement);
                    }
                    else if (ssvar == "NEI")
                    {
                        this.RemoveLaterChecks(current.NoElement);
                    }
                }
            }
            else if (current.Type == "KONK")
            {
                // A conclusion reached by the cleared branch loses its emphasis and gets the
                // normal border back.
                SimpleButton sim = (SimpleButton)ButtonBoxes[current.ID];
                sim.Appearance.Font = font_default;
                sim.Appearance.BorderColor = ConclusionBoxBorderColor;
            }
        }
        /// <summary>
        /// Every user answer is written to the data at once. While controls are being set up or
        /// loaded, nothing is written.
        /// </summary>
        private void check_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.b_datainitializing)
            {
                // Each change rewrites the whole answer set for the table, not only the changed
                // element.
                if (this.FormObjectTableName == "t163rcm_analyse")
                {
                    this.ReadAndSaveCheckEdits();
                }
                else if (this.FormObjectTableName == "kvittskjema")
                {
                    this.ReadAndSaveCheckEditsSkjema();
                }
                else
                {
                    this.ReadAndSaveCheckEditsHelpForm();
                }
            }

        }
        protected override void Dispose(bool disposing)
        {
            // Event handlers are detached before disposal. b_reusedbval is set so that the shared
            // dbval_object is kept for its other users.
            this.ReleaseForm();
            this.b_reusedbval = true;
            base.Dispose(disposing);
        }
        /// <summary>
        /// Removing a new delegate instance works because delegates compare equal by target and
        /// method.
        /// </summary>
        private void ReleaseForm()
        {
            if (this.layout != null)
            {
                layout.Paint -= new PaintEventHandler(this.layout_Paint);
                // The double-click handler is detached only in the modes where InitializeLayout
                // attached it.
                if (this.s_mode != "Modalt")
                {
                    layout.DoubleClick -= new System.EventHandler(this.layout_DoubleClick);
                }
            }
        }
        /// <summary>
        /// Workflow node given to the constructor. Its NodeCode is the workflow id in every
        /// workflow query and status check.
        /// </summary>
        private cNodeType workflownode;
        /// <summary>
        /// Element id to cDecisionElement, filled by SetDetPanel. Its keys drive every loop over
        /// boxes.
        /// </summary>
        private Hashtable ElementArray;
        private string s_analysekategori;
        private string s_mode;
        /// <summary>
        /// Related object code from a calling "J" object. It is passed to the workflow rule and
        /// colour checks.
        /// </summary>
        private string s_wfrelobject;
        /// <summary>
        /// Element id to the box button. Its Tag holds the element.
        /// </summary>
        private Hashtable ButtonBoxes;
        private Hashtable HorizontalLables;
        /// <summary>
        /// Element id to the side radio. Its name prefix "YES_" or "NO_" says which answer it
        /// stands for.
        /// </summary>
        private Hashtable HorizontalCheckedits;
        private Hashtable VerticalLables;
        /// <summary>
        /// Element id to the radio under the box, named the same way as the side radio.
        /// </summary>
        private Hashtable verticalChecedits;
        /// <summary>
        /// Set after the first SetButtons call. From then on SetButtons reuses the controls instead
        /// of creating them.
        /// </summary>
        private bool b_HastablesInitialized = false;
        /// <summary>
        /// While true, the answer handlers neither validate nor save.
        /// </summary>
        private bool b_datainitializing;
        /// <summary>
        /// Setup rows loaded by the constructor, one row per box.
        /// </summary>
        private System.Data.DataTable dt_tre;
        private LayoutControl layout;
        private Color ChoiceBoxRightColor;
        private Color ChoiceBoxLeftColor;
        private Color ChoiceBoxBorderColor;
        private Color ConclusionBoxRightColor;
        private Color ConclusionBoxLeftColor;
        private Color ConclusionBoxBorderColor;
        private Font font_default;
        private Font font_emphasize;
        /// <summary>
        /// Conclusion value from ReadAndSaveCheckEditsHelpForm. It stays null until that runs, or
        /// when no conclusion is reached.
        /// </summary>
        private string chosenvalue;
        private string s_objectid;
        public string Objectid
        {
            get
            {
                return s_objectid;
            }
            set
            {
                s_objectid = value;
            }
        }
        public string ChosenValue
        {
            get
            {
                return chosenvalue;
            }
        }
        /// <summary>
        /// Current size divided by the reference size. Both are 0 until the paint or resize handler
        /// sets them.
        /// </summary>
        double dbl_heightratio;
        double dbl_widthration;
        /// <summary>
        /// Raised once for each finished cJTEvent started from a box action.
        /// </summary>
        public event EventHandler jtworkflowitemchanged;
        /// <summary>
        /// Context menu that shows a help text in a separate window.
        /// </summary>
        private class HelpTextMenu : ContextMenuStrip
        {
            private string s_helptext;
            public HelpTextMenu(string s_text)
            {
                this.s_helptext = s_text;

                ToolStripMenuItem item3 = null;

                // The item caption comes from the user message table. Its Tag is set but not read
                // by the click handler.
                item3 = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("OTHERFORTHISCODE"));
                item3.Tag = "ShowOtherForCode";
                item3.Click += new System.EventHandler(this.mnu_item_Click);
                Items.Add(item3);
            }
            private void mnu_item_Click(object sender, EventArgs e)
            {
                // The dialog shows the stored text and blocks until it is closed.
                ShowText frm = new ShowText(s_helptext);
                frm.ShowDialog();
            }
            private class ShowText : DevExpress.XtraEditors.XtraForm
            {
                /// <summary>
                /// The text sits in a 300 × 500 memo at (10, 10) inside a 320 × 520 client area.
                /// </summary>
                public ShowText(string s_text)
                {
                    cJTMemoEdit txt = new cJTMemoEdit();
                    txt.Location = new Point(10, 10);
                    txt.Size = new Size(300, 500);
                    txt.EditValue = s_text;
                    this.Controls.Add(txt);
                    this.ClientSize = new Size(320, 520);
                }
            }

        }
    }
}
