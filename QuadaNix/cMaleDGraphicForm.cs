/*
 * Shows a form background image with buttons laid over it. Each button is built from a row of
 * t254skjemaknapper, and its place is scaled by the ratio of the current window size to the stored
 * form size. The constructor loads or creates data by the event prefix and the user's privileges,
 * then SetDetPanel sizes the form and hooks SizeChanged, which runs SetButtons on each resize. A
 * button moved by the user carries "UPDATE" in its Tag. SaveChanges looks for that flag, and
 * SaveFormGraphics writes the unscaled place to the database and to the data row, then clears the
 * flag.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;

using CalvetixClientApp;
using ElneRel;
using FDVSQL;

using QuadaNix;
using FDVLib;
using DevExpress.XtraReports.UI;

namespace QuadaNix
{
    public class cMaleDGraphicForm : cForm
    {
        #region declarations
        /// <summary>
        /// Buttons are keyed by "objectid_type". A button's Tag holds text with its objectid before
        /// the first "_", and "UPDATE" is appended to the Tag once the button is moved.
        /// </summary>
        cButtonArray buttonArray;
        DatabaseHandler activeconn;
        string s_objectid;
        public string Objectid
        {
            get { return s_objectid; }
            set { s_objectid = value; }
        }
        /// <summary>
        /// Holds the last button reported by the SelectedButton event, or null if the sender was
        /// not a Button.
        /// </summary>
        Button btnSelected = new Button();
        /// <summary>
        /// Form layout sizes and scale factors
        /// </summary>
        double dbl_initformHeigth = 150;
        /// <summary>
        /// These defaults are replaced by HOYDE and BREDDE in SetDetPanel. The ratios start at 1,
        /// so a save made before any rebuild writes positions unchanged.
        /// </summary>
        double dbl_initformWidth = 150;
        double dbl_forholdW = 1;
        double dbl_forholdH = 1;
        #endregion declarations

        #region contructors
        public cMaleDGraphicForm(DatabaseHandler conn, cNodeType jtnode, string s_cat, string s_event)
            : base(conn, jtnode, s_cat, s_event)
        {
            try
            {
                activeconn = conn;
                buttonArray = new cButtonArray(this, activeconn);
                buttonArray.SelectedButton += new SendSelectedButton(buttonArray_SelectedButton);

                // The node's ObjectCatType2 decides whether the buttons can be edited in design
                // mode.
                if (jtnode.ObjectCatType2 == "MDGRAPHIC_DESIGN")
                {
                    buttonArray.DesignMode = true;
                }
                else
                {
                    buttonArray.DesignMode = false;
                }

                s_db_event = s_event;

                // Substring(0, 3) needs an event of at least three characters. A shorter one
                // throws, and the general catch below shows the error and disposes the form.
                // Events starting with neither "New" nor "Get" load nothing and go straight to
                // SetDetPanel.
                if (s_db_event.Substring(0, 3) == "New")
                {
                    if (cStartData.CheckUpdatePriv("maledata"))
                    {
                        this.NewData(this.FormCategory, this.FormObjectID);
                    }
                    else
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("maledata"))
                    {
                        // An empty object id, or GetData returning false, both end in
                        // "DataNotFound", which disposes the form without a message.
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
                            if (!this.GetData(FormObjectID))
                            {
                                throw new System.Exception("DataNotFound");
                            }
                        }
                        else
                            throw new System.Exception("DataNotFound");
                    }
                    else
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));

                }

                // In this class SetDetPanel either returns true or throws, so its failures reach
                // the catch blocks.
                if (!SetDetPanel())
                {
                    base.Dispose();
                }
            }

            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }

            catch (System.Exception exc)
            {
                // Exceptions are sorted by message text. The known markers dispose the form
                // silently, and "FileNotFound" also rolls back the connection. Privilege failures
                // throw the user message text, so they reach the last branch, which shows the text
                // and then disposes.
                if (exc.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    base.Dispose();
                }
                else if (exc.Message == "DataNotFound")
                {
                    base.Dispose();
                }
                else if (exc.Message == "NoPrivilegies")
                {
                    base.Dispose();
                }
                else if (exc.Message == "NotValidEvent")
                {
                    base.Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(exc.Message);
                    base.Dispose();
                }
            }
        }
        #endregion contructors
        #region database
        /// <summary>
        /// Returns "OK" after a save, "NotSaved" when the save failed, "NotChanged" when nothing is
        /// flagged or the user declines, or an exception message.
        /// </summary>
        public override string SaveChanges(bool b_ask)
        {
            string returnstring = "OK";
            bool b_update = false;


            try
            {
                // Any button whose Tag contains "UPDATE" has a move that is not yet saved.
                foreach (string s_obhectid in buttonArray.Keys)
                {
                    if (((Button)buttonArray[s_obhectid as string]).Tag.ToString().IndexOf("UPDATE") > -1)
                    {
                        b_update = true;
                    }
                }

                if (b_update)
                {
                    string s_answer = "Yes";
                    // With b_ask false the save runs without asking the user.
                    if (b_ask)
                    {
                        s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
                    }
                    if (s_answer == "Yes")
                    {
                        // SaveFormGraphics has already shown its own error by the time it returns
                        // false.
                        if (!SaveFormGraphics(true))
                        {
                            returnstring = "NotSaved";
                        }
                    }
                    else
                    {
                        returnstring = "NotChanged";
                    }
                }
                else
                {
                    returnstring = "NotChanged";
                }
            }

            catch (System.Exception exc)
            {
                // An unexpected error is returned as its message text instead of one of the status
                // words.
                returnstring = exc.Message;
            }

            return returnstring;
        }

        protected override bool SaveFormGraphics(bool b_commit)
        {
            bool b_ok = true;

            int Top = 0;
            int left = 0;
            int height = 0;
            int width = 0;
            double left_d;
            int i_objectid = 0;
            int i_commitpoint;

            string s_tooltip = string.Empty;
            string s_res = "OK";

            try
            {
                Button btn_temp;
                foreach (string s_objectid in buttonArray.Keys)
                {
                    btn_temp = (Button)(buttonArray[s_objectid]);
                    s_tooltip = btn_temp.Tag.ToString();
                    if (s_tooltip.IndexOf("UPDATE") > -1)
                    {
                        // Dividing by the current ratio turns the screen place back into form
                        // coordinates. With a ratio of 1.5, a Left of 150 is stored as 100. Height
                        // and width are stored as shown, since buttons are built at their unscaled
                        // HOYDE and BREDDE.
                        left_d = Convert.ToDouble(btn_temp.Left)/dbl_forholdW;
                        Top = Convert.ToInt32(Convert.ToDouble(btn_temp.Top) / dbl_forholdH);
                        left = Convert.ToInt32(left_d);
                        height = btn_temp.Height;
                        width = btn_temp.Width;

                        // The objectid is the Tag text before the first "_". A Tag without "_"
                        // throws and stops the loop.
                        int i_indexOf = s_tooltip.IndexOf("_");
                        if (i_indexOf > -1)
                        {
                            i_objectid = Convert.ToInt32(s_tooltip.Substring(0, i_indexOf));
                        }
                        else
                            throw new System.Exception("Feil ved lagring av knapp. Kunne ikke finne knappens identikasjonsnummer!");

                        string sql_update = "update t254skjemaknapper set x_pos = ?, y_pos = ?, hoyde = ?, bredde = ? where objectid = ? ";
                        activeconn.NewUpdateCommand(sql_update);
                        activeconn.NewParameterValue("Update", "x_pos", "int", 0, left);
                        activeconn.NewParameterValue("Update", "y_pos", "int", 0, Top);
                        activeconn.NewParameterValue("Update", "hoyde", "int", 0, height);
                        activeconn.NewParameterValue("Update", "bredde", "int", 0, width);
                        activeconn.NewParameterValue("Update", "objectid", "int", 0, i_objectid);

                        // Any result other than "OK" is thrown. Buttons already written in this
                        // loop stay saved and unflagged, and later buttons keep their flag.
                        i_commitpoint = 0;
                        s_res = activeconn.ExecuteUpdateSQL(ref i_commitpoint);
 
                        if (s_res != "OK")
                        {
                            throw new System.Exception(s_res);
                        }
                        // The button's row takes the saved place too, so a rebuild on resize keeps it.
                        foreach (DataRow dr in this.FormDataSet.Tables["t254skjemaknapper"].Select("objectid = " + i_objectid))
                        {
                            dr["X_POS"] = left;
                            dr["Y_POS"] = Top;
                            // AcceptChanges returns the row to Unchanged, so SetButtons no longer
                            // marks it as moved after a save.
                            dr.AcceptChanges();
                        }
                        // Cutting the Tag at "UPDATE" clears the moved flag and keeps the id part
                        // intact.
                        btn_temp.Tag = s_tooltip.Substring(0, s_tooltip.IndexOf("UPDATE"));
                    }
                }
            }
            
            catch (DatabaseException dbe)
            {
                // Errors are shown here and reported to the caller only as false.
                b_ok = false;
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }

            catch (System.Exception exc)
            {
                b_ok = false;
                cUserMessage.ShowMessage(exc.Message);
            }


            return b_ok;
        }
        #endregion database
        #region form functions
        protected override bool SetDetPanel()
        {
            string s_filename = string.Empty;
            string s_degree = string.Empty;
            // If the table holds several rows, the last one wins. With no rows, the 150 defaults
            // stay in place.
            foreach (DataRow dr in this.FormDataSet.Tables[FormObjectTableName].Rows)
            {
                dbl_initformHeigth = Convert.ToInt32(dr["HOYDE"].ToString());
                dbl_initformWidth = Convert.ToInt32(dr["BREDDE"].ToString());
                s_filename = dr["BILDE"].ToString();
                s_degree = dr["strekk_bilde"].ToString();

            }
            base.Height = Convert.ToInt32(dbl_initformHeigth);
            base.Width = Convert.ToInt32(dbl_initformWidth);

            iformheight = base.Height;
            iformwidth = base.Width;

            base.BackgroundImage = new Bitmap(s_filename);

            // Only "J" stretches the image. Any other value leaves the layout as it was.
            if (s_degree == "J")
            {
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }

            // The handler is hooked after Height and Width are set, so that initial sizing does
            // not rebuild the buttons.
            this.SizeChanged += new EventHandler(cMaleDGraphicForm_SizeChanged);

            return true;
        }

        private void cMaleDGraphicForm_SizeChanged(object sender, EventArgs e)
        {
            // With no button rows there is nothing to rebuild.
            if (this.FormDataSet.Tables["t254skjemaknapper"].Rows.Count > 0)
            {
                SetButtons();
            }
        }

        /// <summary>
        /// Removes all buttons and rebuilds them from the data rows, scaled by the current
        /// window-to-form ratio. Example: a 1200 wide window over an 800 wide form gives a ratio of
        /// 1.5, so X_POS 100 becomes Left 150. A moved, unsaved button first puts its place (at
        /// form size) in its row, and is marked as moved again when rebuilt.
        /// </summary>
        private void SetButtons()
        {
            // This must run before the ratios are recomputed and the buttons removed. A moved,
            // unsaved button's place is unscaled with the old ratio, so it is not lost in the
            // rebuild. The objectid is the key text before "_".
            foreach (string s_key in buttonArray.Keys)
            {
                Button btn_moved = (Button)buttonArray[s_key];
                if (btn_moved.Tag.ToString().IndexOf("UPDATE") > -1)
                {
                    foreach (DataRow dr in this.FormDataSet.Tables["t254skjemaknapper"].Select("objectid = " + s_key.Substring(0, s_key.IndexOf("_"))))
                    {
                        dr["X_POS"] = Convert.ToInt32(btn_moved.Left / dbl_forholdW);
                        dr["Y_POS"] = Convert.ToInt32(btn_moved.Top / dbl_forholdH);
                    }
                }
            }
            buttonArray.RemoveAllButtons();
        string s_event = string.Empty;
            double dbl_left;
            int i_left;
            int i_top;
            int i_height;
            int i_width;
            string s_catx;
            string s_text = string.Empty;
            string s_buttontype ="K";
            int i_myobjectid;
            string s_tooltiponly = string.Empty;
            
            dbl_forholdW = this.Width / dbl_initformWidth;
            dbl_forholdH = this.Height / dbl_initformHeigth;
            foreach (DataRow dr in this.FormDataSet.Tables["t254skjemaknapper"].Rows)
            {
                dbl_left = Convert.ToDouble(dr["X_POS"]);
                dbl_left = dbl_left*dbl_forholdW;
                double dbl_top = Convert.ToDouble(dr["Y_POS"])*dbl_forholdH;
                i_left = Convert.ToInt32(dbl_left);
                i_top =  Convert.ToInt32(dbl_top);
                i_height = Convert.ToInt32(dr["HOYDE"].ToString());
                i_width = Convert.ToInt32(dr["BREDDE"].ToString());
                s_event = dr["HENDELSE"].ToString();
                s_catx = dr["BESKRIVELSE_" + cStartData.LangSuffix].ToString();
                s_buttontype = dr["TYPE"].ToString();
                i_myobjectid = Convert.ToInt32(dr["OBJECTID"]);
                s_tooltiponly = dr["tooltiponly"].ToString();
                // Types "T" and "O" get flat buttons, "K" gets standard ones, and any other type
                // gets no button. The ContainsKey check below covers that case.
                if (s_buttontype == "T" || s_buttontype == "O")
                    buttonArray.AddButton(i_myobjectid, i_left, i_top, s_catx, s_buttontype, i_height, i_width, FlatStyle.Flat, Color.Transparent, 0, s_tooltiponly);
                else if (s_buttontype == "K")
                    buttonArray.AddButton(i_myobjectid, i_left, i_top, s_catx, s_buttontype, i_height, i_width, FlatStyle.Standard, Color.Transparent, 1, s_tooltiponly);
                // A row still in the Modified state holds a move that was never saved, so the
                // rebuilt button is flagged again for the next save.
                if (dr.RowState == DataRowState.Modified && buttonArray.ContainsKey(i_myobjectid + "_" + s_buttontype))
                    ((Button)buttonArray[i_myobjectid + "_" + s_buttontype]).Tag += "UPDATE";

            }
        }

        void buttonArray_SelectedButton(object sender)
        {
            btnSelected = sender as Button;
        }
        #endregion form functions
        #region Events
        /// <summary>
        /// Reloads size and image from t253skjema. Setting Height and Width can fire SizeChanged,
        /// which rebuilds the buttons before the explicit SetButtons call below does it again. The
        /// image is cleared first and set again only after the buttons are rebuilt.
        /// </summary>
        public override void resetGraphicForm(string s_nodecode)
        {
            string s_filename = string.Empty;
            string s_degree = string.Empty;
            
            base.BackgroundImage = null;
            foreach (DataRow dr in this.FormDataSet.Tables["t253skjema"].Rows)
            {
                dbl_initformHeigth = Convert.ToInt32(dr["HOYDE"].ToString());
                dbl_initformWidth = Convert.ToInt32(dr["BREDDE"].ToString());
                s_filename = dr["BILDE"].ToString();
                s_degree = dr["strekk_bilde"].ToString();
                
            }
            base.Height = Convert.ToInt32(dbl_initformHeigth);
            base.Width = Convert.ToInt32(dbl_initformWidth);

            if (this.FormDataSet.Tables["t254skjemaknapper"].Rows.Count > 0)
            {
                SetButtons();
            }
            base.BackgroundImage = new Bitmap(s_filename);
            if (s_degree == "J")
            {
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }            
        }
        #endregion Events
    }
}
