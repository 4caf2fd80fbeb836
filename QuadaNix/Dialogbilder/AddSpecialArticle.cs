/*
 * Adds an article as resource rows on a job: the user picks an article, an amount and one or more
 * persons, and OK inserts one row per person for the job keyed by the object string. The
 * constructor builds the input fields from label-table rows through cDetPanel, then finds the
 * article lookup, person list and amount field by control name. The three Chosen properties read
 * those controls, and btnok_Click combines them with the article price and the next resource index
 * into the inserted rows. If the job is already executed, rows carry its start date, a base price
 * and status U instead of A.
 */
using System;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using FDVLib;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix.Dialogbilder
{
    public class AddSpecialArticle : XtraForm
    {
        private DevExpress.XtraEditors.GroupControl grp_reg;

        private cJTLookUpEdit com_art;
        private cJTTextEdit txb_ant;
        private cJTCheckedComboBoxEdit chb_pers;
        private String s_object;
        private System.ComponentModel.IContainer components;

        public AddSpecialArticle(String s_obj)
        {
            this.s_object = s_obj;
            this.InitializeComponent();

            this.StartPosition = FormStartPosition.Manual;
            // Opens the dialog up and to the left of the mouse pointer, 380 pixels left and 40 up.
            this.Location = new System.Drawing.Point(Cursor.Position.X - 380, Cursor.Position.Y - 40);

            cJTPanelControl panel_bot = new cJTPanelControl();
            panel_bot.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            panel_bot.Dock = DockStyle.Bottom;
            panel_bot.Height = 45;

            SimpleButton simpleButton1 = new SimpleButton();
            simpleButton1.Size = new Size(60, 25);
            simpleButton1.Location = new Point(175, 10);
            simpleButton1.Text = cJTApplicationText.GetUserMessage("OK");
            simpleButton1.Click += new EventHandler(btnok_Click);
            panel_bot.Controls.Add(simpleButton1);

            SimpleButton simpleButton2 = new SimpleButton();
            simpleButton2.Size = new Size(60, 25);
            simpleButton2.Location = new Point(255, 10);
            simpleButton2.Text = cJTApplicationText.GetUserMessage("CANCEL");
            simpleButton2.Click += new EventHandler(btncancel_Click);
            panel_bot.Controls.Add(simpleButton2);

            this.Size = new Size(400, 120);
            this.ClientSize = new Size(400, 120);
            this.ShowIcon = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
            this.CloseBox = false;
            // With no border or control box, the OK and Cancel buttons are the only way to close
            // the dialog.
            this.FormBorderStyle = FormBorderStyle.None;

            grp_reg = new GroupControl();
            grp_reg.Dock = DockStyle.Fill;
            grp_reg.Size = new Size(400, 90);
            grp_reg.Location = new Point(0,0);
            this.Controls.Add(grp_reg);

            cDetPanel detpanel = new cDetPanel(ActiveDatabase.DatabaseHandler);
            DataSet ds_det = new DataSet();
            // The fields come from label rows with category SPARTICLE, so their names there must
            // match RESDEL_K, PERSON and ANTALL for the loops below to find the controls.
            ActiveDatabase.DatabaseHandler.GetDataSet(ds_det, "objektledetekster", "select * from objektledetekster" + cStartData.KonfTableSuffix + " where vis = 'J' and kategori = 'SPARTICLE' and tabpage = 'GRP_MAIN' order by sortering");
            detpanel.AddFieldsForGroup(grp_reg, ref ds_det);

            // If no control has the expected name, the field stays null and the matching property
            // returns null, 0 or an empty list.
            for (int i = 0; i < detpanel.LookupEdits.Count; i++)
            {
                if (((Control)detpanel.LookupEdits[i]).Name.ToUpper() == "RESDEL_K")
                {
                    this.com_art = (cJTLookUpEdit)detpanel.LookupEdits[i];
                }
            }

            for (int i = 0; i < detpanel.CheckedComboBoxes.Count; i++)
            {
                if (((Control)detpanel.CheckedComboBoxes[i]).Name.ToUpper() == "PERSON")
                {
                    this.chb_pers = (cJTCheckedComboBoxEdit)detpanel.CheckedComboBoxes[i];
                }
            }

            for (int i = 0; i < detpanel.TextControlsVal.Count; i++)
            {
                if (((Control)detpanel.TextControlsVal[i]).Name.ToUpper() == "ANTALL")
                {
                    this.txb_ant = (cJTTextEdit)detpanel.TextControlsVal[i];
                }
            }
            // Added after the group so the bottom panel is docked first and the fill group takes
            // only the space left above it.
            this.Controls.Add(panel_bot);
        }

        public string ChosenArticle
        {
            get { return this.com_art == null || this.com_art.EditValue == null ? null : this.com_art.EditValue.ToString(); }
        }

        public Int32 ChosenAmount
        {
            // Any edit value present goes through Convert.ToInt32, so the amount field must hold a
            // value that converts to an integer.
            get { return this.txb_ant == null || this.txb_ant.EditValue == null ? 0 : Convert.ToInt32(this.txb_ant.EditValue); }
        }

        public List<String> ChosenPersons
        {
            get
            {
                // Splits the comma-separated edit value and trims leading spaces from each later
                // item, so "Ann, Bob" gives "Ann" and "Bob", "Ann," gives only "Ann", and an empty
                // value gives an empty list.
                List<String> list = new List<String>();

                String s = this.chb_pers == null || this.chb_pers.EditValue == null ? "" : this.chb_pers.EditValue.ToString();
                Boolean done = false;
                while (!done)
                {
                    if (s.Length > 0)
                    {
                        // Only leading spaces are trimmed, so "Ann ,Bob" keeps the trailing space
                        // in "Ann ".
                        Int32 kommaPos = s.IndexOf(",");
                        if (kommaPos > -1)
                        {
                            list.Add(s.Substring(0, kommaPos));
                            if (s.Length > kommaPos)
                            {
                                s = s.Substring(kommaPos + 1).TrimStart();
                            }
                            else
                            {
                                s = "";
                            }
                        }
                        else
                        {
                            list.Add(s);
                            done = true;
                        }
                    }
                    else
                    {
                        done = true;
                    }
                }
                return list;
            }
        }
        
        private void btncancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal dialog also closes it.
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnok_Click(object sender, EventArgs e)
        {

            cJob arbeidsordre = new cJob(ActiveDatabase.DatabaseHandler, this.s_object);
            // When the job is not found nothing is inserted, yet the dialog still returns OK
            // below.
            if (arbeidsordre.ObjectFound)
            {
                String objectid = s_object;
                String restype = "'R'";
                // A null article concatenates as empty, giving the literal ''; doubled quotes keep
                // any quote inside the code part of the literal.
                String kode = "'" + (this.ChosenArticle == null ? null : this.ChosenArticle.Replace("'", "''")) + "'";
                String nullDato = "null";
                String antall = this.ChosenAmount.ToString();
                String antall_est = this.ChosenAmount.ToString();
                // Formatted with the en-US culture so the decimal separator is a point, e.g. 12.5
                // rather than "12,5", which would split into two values in the insert list.
                String pris = cCommonSQL.GetArticlePrice(ActiveDatabase.DatabaseHandler, this.ChosenArticle.ToString()).ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                String reg_dato = "to_date('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', 'YYYY-MM-DD HH24:MI:SS')";
                String reg_av = "'" + (cStartData.JTUser == null ? null : cStartData.JTUser.Replace("'", "''")) + "'";
                String basval_pris = "null";
                String firma_k = "'INTERN'";
                String status = "'A'";
                String timestamp = "'" + cFunctions.JTTicks().ToString() + "'";


                // For an executed job the date is the pabegynt_dato of the first history row, and
                // basval_pris gets the same price as pris.
                if (arbeidsordre.IsExecuted())
                {
                    DateTime myTime = Convert.ToDateTime(arbeidsordre.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"]);
                    nullDato = "to_date('" + myTime.ToString("yyyy-MM-dd HH:mm:ss") + "', 'YYYY-MM-DD HH24:MI:SS')";
                    basval_pris = pris;
                    status = "'U'";
                }

                Int32 resnr = -1;
                // resnr starts at -1 and is filled by reference with the resource index for this
                // object.
                cCommonSQL.GetResourceIndex(ActiveDatabase.DatabaseHandler, s_object, "J", ref resnr);

                // Each person gets its own row, and resnr is stepped after each insert, so three
                // persons starting at index 5 give rows 5, 6 and 7.
                foreach (String person_t in this.ChosenPersons)
                {
                    // Turns the person name from the list into its key; the name's quotes are
                    // doubled for the literal.
                    String person_k = HelpClasses.GetDBText("select person_k from t146person where person_t = '" + person_t.Replace("'", "''") + "'").ToString();
                    person_k = "'" + person_k.Replace("'", "''") + "'";

                    String resnr_str = resnr.ToString();

                    // objectid and the numeric values go in unquoted, while the code, person, user
                    // and type values carry their own quotes from above.
                    HelpClasses.RunInsertCommand("insert into t135ressurser (objectid, ressnr, restype, kode, dato, antall, antall_est, pris, reg_dato, reg_av, basval_pris, firma_k, person_k, status, " 
                            + cStartData.timestampfieldname + ") values (" + objectid + "," + resnr_str + "," + restype + "," + kode + "," + nullDato + "," + antall + "," + antall_est + "," + pris + "," 
                                + reg_dato + "," + reg_av + "," + basval_pris + "," + firma_k + "," + person_k + "," + status + "," + timestamp + ")");

                    resnr += 1;

                }
            }
            // Returns OK whether or not any row was inserted.
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        /// <summary>
        /// Sets only the container, scaling and title; the constructor builds the whole layout
        /// itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "AddSpecialArticle";
        }
    }
}
