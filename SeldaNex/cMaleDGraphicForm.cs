/*
 * Shows a picture form with buttons whose places come from rows of t254skjemaknapper, scaled to
 * the form's current size, and writes moved buttons' places back to the database. The constructor
 * sets cButtonArray's DesignMode from the node type, checks rights on "maledata", and creates or
 * loads data according to the first three letters of the event. It then calls SetDetPanel, which
 * sizes the form to the record's design height and width, sets the background image and hooks
 * SizeChanged. Each resize runs SetButtons, which rebuilds the buttons and recomputes dbl_forholdW
 * and dbl_forholdH. A button Tag containing "UPDATE" marks a moved button: SaveChanges looks for
 * such marks, and SaveFormGraphics divides by the ratios to store design-scale places and then
 * clears the mark.
 */
using System;

using System.Windows.Forms;
using System.Data;
using System.Drawing;



using DevExpress.XtraBars;

namespace SeldaNex
{
    public class cMaleDGraphicForm : cForm
    {//Private VAriables

        //Klassevariabler
        cButtonArray buttonArray;
        JTDBConn.cDBConn activeconn;

        string s_objectid;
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

        /// <summary>
        /// Set through the array's SelectedButton event; it holds a new, unattached Button until
        /// then.
        /// </summary>
        Button btnSelected = new Button ();
        /// <summary>
        /// Design size of the form. It is 150 only until SetDetPanel or resetGraphicForm reads
        /// HOYDE and BREDDE.
        /// </summary>
        double dbl_initformHeigth = 150;
        double dbl_initformWidth = 150;

        /// <summary>
        /// Current size divided by design size, written only by SetButtons. Saving, and the start
        /// of SetButtons, divide by these ratios to get design coordinates. They stay at 1 until
        /// the first rebuild, so positions are taken unchanged until then.
        /// </summary>
        double dbl_forholdW = 1;
        double dbl_forholdH = 1;

        public cMaleDGraphicForm(JTDBConn.cDBConn conn, WELDEBEX.cNodeType jtnode, string s_cat, string s_event)
            :
            base(conn, jtnode, s_cat, s_event)
        {
            try
            {

                activeconn = conn; //Brukes ved lagring og henting av koordinater for å posisjonere knapper

                buttonArray = new cButtonArray(this, activeconn);
                buttonArray.SelectedButton += new QuadaNix.SendSelectedButton(buttonArray_SelectedButton);
                //Tegnemodus
                if (jtnode.ObjectCatType2 == "MDGRAPHIC_DESIGN")
                {
                    buttonArray.DesignMode = true;
                }
                else
                {
                    buttonArray.DesignMode = false;
                }

                s_db_event = s_event;

                // Substring(0, 3) throws on an event shorter than three letters; that falls to the
                // general catch, which shows the message and disposes the form. An event starting
                // with neither "New" nor "Get" loads nothing here.
                if (s_db_event.Substring(0, 3) == "New")
                {
                    if (JTLib.cStartData.CheckUpdatePriv("maledata"))
                    {
                        NewData(FormCategory, FormObjectID);
                    }
                    else
                    {
                        throw new Exception(JTLib.cJTApplicationText.GetUserMessage ("NOTPRIV"));
                    }
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    if (JTLib.cStartData.CheckSelectPriv("maledata"))
                    {
                        // A null or empty object id is handled the same way as a failed load.
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
                            if (!GetData(FormObjectID))
                            {
                                throw new Exception("DataNotFound");
                            }
                        }
                        else
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (JTDBConn.cDBException e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                // Messages are matched by exact text. "FileNotFound" also rolls back
                // formactiveconn, the other named cases dispose quietly, and any other message is
                // shown first.
                if (e.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else if (e.Message == "NotValidEvent")
                {
                    this.Dispose();
                }
                else
                {
                    JTUserMessage.cUserMessage.ShowMessage(e.Message);
                    this.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns "OK" when marked buttons were saved, "NotSaved" when saving failed, "NotChanged"
        /// when nothing is marked or the user declines, or the text of an exception. With b_ask
        /// false, marked buttons are saved without asking.
        /// </summary>
        public override string SaveChanges(bool b_ask)
        {
            string s_rstat = "OK";
            Button btn;
            string s_tag;
            bool b_btnchg = false;

            try
            {
                // Scans every button; a single marked button is enough to require a save.
                foreach (Object key in buttonArray.Keys)
                {
                    btn = (Button)buttonArray[key];

                    s_tag = btn.Tag.ToString();

                    if (s_tag.IndexOf("UPDATE") > -1)
                    {
                        //Har den vært endret forrige utlagring?
                        b_btnchg = true;
                    }
                }
                if (b_btnchg)
                {
                    string dummy = "Yes";

                    if (b_ask)
                    {
                        dummy = JTUserMessage.cUserMessage.AskMessageYesNo(JTLib.cJTApplicationText.GetUserMessage("ASKSAVE"), JTLib.cStartData.JTFormTitle);
                    }
                    if (dummy == "Yes")
                    {
                        if (!this.SaveFormGraphics(true))
                        {
                            s_rstat = "NotSaved";
                        }
                    }
                    else
                    {
                        s_rstat = "NotChanged";
                    }
                }
                else
                {
                    s_rstat = "NotChanged";
                };
                 
            }
            catch (Exception e)
            {
                s_rstat = e.Message;
            }
            return s_rstat;
        }

        /// <summary>
        /// Writes x_pos, y_pos, hoyde and bredde for each marked button, one update per button. A
        /// failure stops the loop, shows the message and returns false; buttons handled before it
        /// have already been sent.
        /// </summary>
        protected override bool SaveFormGraphics(bool b_commit)
        {
            bool b_ok = true;
            Int32 i_top = 0;
            Int32 i_left = 0;
            Int32 i_width = 0;
            Int32 i_height = 0;
            double dbl_left;
            double dbl_top;
            Int32 i_ID = 0;
            int pos = 0;
            Button btn;
            string s_tag = string.Empty;
            string s_rstat = "OK";
            string s_sql = string.Empty;
            Int32 i_affrows;
            try
            {

                foreach (Object key in buttonArray.Keys)
                {
                    btn = (Button)buttonArray[key];
                    s_tag = btn.Tag.ToString(); ;

                    if (s_tag.IndexOf("UPDATE") > -1)
                    {

                        // Converts back to design scale: with the form at twice its design width,
                        // a Left of 200 is stored as 100. Convert.ToInt32 rounds halves to the
                        // even number.
                        dbl_left = Convert.ToDouble(btn.Left) / dbl_forholdW;
                        dbl_top = Convert.ToDouble(btn.Top) / dbl_forholdH;

                        i_top = Convert.ToInt32(dbl_top);
                        i_left = Convert.ToInt32(dbl_left);

                        // Size is stored unscaled, matching SetButtons, which builds buttons from
                        // HOYDE and BREDDE without applying the ratios.
                        i_height = btn.Height;
                        i_width = btn.Width;

                        // The row id is the number before the first underscore of the tag, for
                        // example 17 for a tag starting "17_". A tag without an underscore aborts
                        // the save.
                        pos = s_tag.IndexOf("_");

                        if ((pos > -1))
                        {
                            i_ID = Convert.ToInt32(s_tag.Substring(0, pos));
                        }
                        else
                        {
                            throw new Exception("Feil ved lagring av knapp. Kunne ikke finne knappens identikasjonsnummer!");
                        }
                        // Parameters are added below in the same order as the ? markers, which
                        // positional markers depend on.
                        s_sql = "update t254skjemaknapper set x_pos = ?, y_pos = ?, hoyde = ?, bredde = ? where objectid = ? ";

                        activeconn.NewUpdateCommand(s_sql);
                        activeconn.NewParameterValue("Update", "x_pos", "int", 0, i_left);
                        activeconn.NewParameterValue("Update", "y_pos", "int", 0, i_top);
                        activeconn.NewParameterValue("Update", "hoyde", "int", 0, i_height);
                        activeconn.NewParameterValue("Update", "bredde", "int", 0, i_width);
                        activeconn.NewParameterValue("Update", "objectid", "int", 0, i_ID);

                        i_affrows = 0;

                        s_rstat = activeconn.ExecuteUpdateSQL(ref i_affrows);

                        // Any result other than "OK" becomes an exception, so the catch below ends
                        // the save.
                        if (s_rstat != "OK")
                        {
                            throw new Exception(s_rstat);
                        }

                        // The button's row takes the saved place too, so a rebuild on resize keeps it.
                        foreach (DataRow row in FormDataSet.Tables["t254skjemaknapper"].Select("objectid = " + i_ID))
                        {
                            row["X_POS"] = i_left;
                            row["Y_POS"] = i_top;
                            // Clearing the Modified state stops SetButtons from marking this
                            // button as moved again on the next rebuild.
                            row.AcceptChanges();
                        }

                        //Denne tag skal ikke være med i den aktive butts tag. Den skal funke etter hensikten også ved senere lagringer til scramet:
                        btn.Tag = s_tag.Substring (0, s_tag.IndexOf("UPDATE"));
                    }
                }
            }
            catch (JTDBConn.cDBException e)
            {
                b_ok = false;
                JTUserMessage.cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                b_ok = false;
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
            }
            return b_ok;
        }

        /// <summary>
        /// Form size and image come from the rows of FormObjectTableName, and with several rows the
        /// last one wins. With no rows the 150 defaults stay and the empty image path makes new
        /// Bitmap throw, which the constructor's catch handles.
        /// </summary>
        protected override bool SetDetPanel()
        {
            string s_bildepath = string.Empty;
            string s_strekkbilde = string.Empty;

            foreach (DataRow row in FormDataSet.Tables[FormObjectTableName].Rows)
            {

                // A non-numeric HOYDE or BREDDE throws a FormatException here.
                dbl_initformHeigth = Convert.ToInt32(row["HOYDE"].ToString());
                dbl_initformWidth = Convert.ToInt32(row["BREDDE"].ToString());

                s_bildepath = row["BILDE"].ToString();
                s_strekkbilde = row["strekk_bilde"].ToString();
                
            }

            // The size is set before SizeChanged is hooked, so this change builds no buttons; they
            // first appear on a later resize.
            this.Height = Convert.ToInt32(dbl_initformHeigth);
            this.Width = Convert.ToInt32(dbl_initformWidth);
            iformheight = this.Height;
            iformwidth = this.Width;


            this.BackgroundImage = new Bitmap(s_bildepath);
            // Only "J" stretches the image; any other value keeps the current layout.
            if (s_strekkbilde == "J")
            {
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }

            this.SizeChanged += cMaleDGraphicForm_SizeChanged;

            return true;
        }

        private void cMaleDGraphicForm_SizeChanged(System.Object sender, System.EventArgs e)
        {
            // With no button rows, the existing buttons are left in place.
            if (FormDataSet.Tables["t254skjemaknapper"].Rows.Count > 0)
            {
                SetButtons();
            }

        }

        private void SetButtons()
        {
            // Buttons are rebuilt from the table on every call, so positions always derive from
            // the rows. A moved, unsaved button first puts its place (at design scale) in its
            // row, and is marked as moved again when rebuilt.
            foreach (Object key in buttonArray.Keys)
            {
                Button btn = (Button)buttonArray[key];
                if (btn.Tag.ToString().IndexOf("UPDATE") > -1)
                {
                    // Keys have the form id_style, so the part before the underscore finds the
                    // button's row.
                    foreach (DataRow row in FormDataSet.Tables["t254skjemaknapper"].Select("objectid = " + key.ToString().Substring(0, key.ToString().IndexOf("_"))))
                    {
                        // Uses the ratios from the previous rebuild, which placed these buttons,
                        // so this must run before they are recomputed below. For example, a button
                        // at Left 300 on a form scaled by 1.5 stores 200.
                        row["X_POS"] = Convert.ToInt32(btn.Left / dbl_forholdW);
                        row["Y_POS"] = Convert.ToInt32(btn.Top / dbl_forholdH);
                    }
                }
            }
            buttonArray.RemoveAllButtons();

            double dbl_x_Val, dbl_y_Val;
            Int32 x, y, height, width, ButtonID;
            string hendelse = string.Empty;
            string beskrivelse = string.Empty;
            string btnstyle = "K";
            string s_tooltip = string.Empty ;

            // Both ratios are double divisions. For example, a 900-wide form designed at 600 gives
            // 1.5, so an X_POS of 100 lands at 150.
            dbl_forholdW = this.Width / dbl_initformWidth;
            dbl_forholdH = this.Height / dbl_initformHeigth;

            foreach (DataRow row in FormDataSet.Tables["t254skjemaknapper"].Rows)
            {
                dbl_x_Val = Convert.ToDouble(row["X_POS"]);
                
                dbl_x_Val = dbl_x_Val * dbl_forholdW;
                
                dbl_y_Val = Convert.ToDouble(row["Y_POS"]);

                dbl_y_Val = dbl_y_Val * dbl_forholdH;

                x = Convert.ToInt32(dbl_x_Val);
                y = Convert.ToInt32(dbl_y_Val);

                height = Convert.ToInt32(row["HOYDE"].ToString());
                width = Convert.ToInt32(row["BREDDE"].ToString());

                hendelse = row["HENDELSE"].ToString();
                beskrivelse = row["BESKRIVELSE_" + JTLib.cStartData.LangSuffix].ToString();
                btnstyle = row["TYPE"].ToString();
                ButtonID = Convert.ToInt32(row["OBJECTID"]);

                s_tooltip = row["tooltiponly"].ToString();

                // "T" and "O" give flat transparent buttons and "K" a standard one. Rows of any
                // other type get no button, and the ContainsKey test below skips them.
                if (btnstyle == "T" || btnstyle == "O")
                {
                    buttonArray.AddButton(ButtonID, x, y, beskrivelse, btnstyle, height, width, FlatStyle.Flat, Color.Transparent, 0, s_tooltip);
                }
                else if (btnstyle == "K")
                {
                    buttonArray.AddButton(ButtonID, x, y, beskrivelse, btnstyle, height, width, FlatStyle.Standard, Color.Transparent, 1, s_tooltip);
                }
                // A Modified row holds an unsaved place written before the rebuild, so the new
                // button is marked again and stays due for saving.
                if (row.RowState == DataRowState.Modified && buttonArray.ContainsKey(ButtonID + "_" + btnstyle))
                {
                    ((Button)buttonArray[ButtonID + "_" + btnstyle]).Tag += "UPDATE";
                }
            }
        }

        /// <summary>
        /// Keeps the last button the array reported as selected.
        /// </summary>
        private void buttonArray_SelectedButton(object sender)
        {
            btnSelected = sender as Button;
        }

        /// <summary>
        /// Reloads the design size and image from t253skjema. The old image is dropped first, and
        /// the new one is loaded after the buttons are rebuilt. Setting Height and Width can raise
        /// SizeChanged as well, so the buttons may be rebuilt more than once.
        /// </summary>
        public override void resetGraphicForm(string s_nodecode)
        {
            string s_bildepath = string.Empty;
            string s_strekkbilde = string.Empty;

            this.BackgroundImage = null;

            foreach (DataRow row in FormDataSet.Tables["t253skjema"].Rows)
            {

                dbl_initformHeigth = Convert.ToInt32(row["HOYDE"].ToString());
                dbl_initformWidth = Convert.ToInt32(row["BREDDE"].ToString());

                s_bildepath = row["BILDE"].ToString();
                s_strekkbilde = row["strekk_bilde"].ToString();
            }

            this.Height = Convert.ToInt32(dbl_initformHeigth);
            this.Width = Convert.ToInt32(dbl_initformWidth);
            if (FormDataSet.Tables["t254skjemaknapper"].Rows.Count > 0)
            {
                SetButtons();
            }

            this.BackgroundImage = new Bitmap(s_bildepath);
            if (s_strekkbilde == "J")
            {
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }
        }

    }
}
