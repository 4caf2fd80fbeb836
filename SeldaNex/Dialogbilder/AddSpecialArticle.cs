/*
 * A borderless dialog that opens next to the mouse pointer and collects an article, a quantity and
 * one or more persons for the job whose id is passed to the constructor. It builds its input
 * controls from the SPARTICLE rows of objektledetekster and picks the three editors out by control
 * name. On OK it inserts one t135ressurser row per chosen person. Whether the job has been
 * executed decides the row's date, base price and status. Callers check DialogResult and can read
 * the Chosen* properties afterwards, since the same values feed the insert.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using JTLib;
using WELDEBEX;
using JTDBConn;
using QuadaNix;

namespace SeldaNex.Dialogbilder
{
    public class AddSpecialArticle : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.GroupControl grp_reg;
        private cJTLookUpEdit com_art;
        private cJTTextEdit txb_ant;
        private cJTCheckedComboBoxEdit chb_pers;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Job object id from the caller; btnok_Click both loads the job with it and writes it,
        /// reparsed as an integer, into objectid.
        /// </summary>
        private string s_object;

        public AddSpecialArticle(string s_obj)
        {
            s_object = s_obj;
            InitializeComponent();

            StartPosition = FormStartPosition.Manual;
            // Places the form relative to the pointer: with the cursor at (1000, 500) the 400-wide
            // form spans x 620–1020 and starts at y 460, so it opens just left of and above the
            // click.
            Location = new Point(Cursor.Position.X - 380, Cursor.Position.Y - 40);

            // knappe panel
            cJTPanelControl pnl_btn = new cJTPanelControl();
            pnl_btn.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Skin;
            pnl_btn.Dock = DockStyle.Bottom;
            pnl_btn.Height = 45;

            // Ok
            DevExpress.XtraEditors.SimpleButton Btn_Ok = new DevExpress.XtraEditors.SimpleButton();
            Btn_Ok.Size = new Size(60, 25);
            Btn_Ok.Location = new Point(175, 10);
            Btn_Ok.Text = cJTApplicationText.GetUserMessage("OK");
            Btn_Ok.Click += new System.EventHandler(this.btnok_Click);
            pnl_btn.Controls.Add(Btn_Ok);

            //cannel
            DevExpress.XtraEditors.SimpleButton Btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            Btn_cancel.Size = new Size(60, 25);
            Btn_cancel.Location = new Point(255, 10);
            Btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
            Btn_cancel.Click += new System.EventHandler(this.btncancel_Click);
            pnl_btn.Controls.Add(Btn_cancel);


            //styring av dialogboksen
            Size = new Size(400, 120);
            ClientSize = new Size(400, 120);
            ShowIcon = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ControlBox = false;
            CloseBox = false;
            FormBorderStyle = FormBorderStyle.None;

            //grp_res
            grp_reg = new DevExpress.XtraEditors.GroupControl();
            grp_reg.Dock = DockStyle.Fill;
            grp_reg.Size = new Size(400, 90);
            grp_reg.Location = new Point(0, 0);
            Controls.Add(grp_reg);

            //Lag kontrollene
            cDetPanel det = new cDetPanel(cActiveConn.ActiveConn);
            System.Data.DataSet ds_objfields = new System.Data.DataSet();
            // Only visible rows (vis = 'J') of category SPARTICLE on GRP_MAIN are loaded, ordered
            // by sortering; AddFieldsForGroup then creates the matching editors inside grp_reg and
            // registers them in det's control lists.
            cActiveConn.ActiveConn.GetDataSet(ref ds_objfields, "objektledetekster", 
                "select * from objektledetekster where vis = 'J' and kategori = 'SPARTICLE' and tabpage = 'GRP_MAIN' order by sortering");
            det.AddFieldsForGroup(grp_reg, ref ds_objfields);

            // Editors are found by a case-insensitive compare of Name; when none matches, the
            // field stays null and its property falls back to null, 0 or an empty list, and if
            // several match the last one wins.
            for (int i = 0; i < det.LookupEdits.Count; i++)
            {
                if (((Control)det.LookupEdits[i]).Name.ToUpper() == "RESDEL_K")
                {
                    com_art = (cJTLookUpEdit)det.LookupEdits[i];
                }
            }
            for (int i = 0; i < det.CheckedComboBoxes.Count; i++)
            {
                if (((Control)det.CheckedComboBoxes[i]).Name.ToUpper() == "PERSON")
                {
                    chb_pers = (cJTCheckedComboBoxEdit)det.CheckedComboBoxes[i];
                }
            }
            for (int i = 0; i < det.TextControlsVal.Count; i++)
            {
                if (((Control)det.TextControlsVal[i]).Name.ToUpper() == "ANTALL")
                {
                    txb_ant = (cJTTextEdit)det.TextControlsVal[i];
                }
            }
            // The bottom-docked panel is added after the Fill-docked group, so WinForms docks it
            // first and the group fills only the area above its 45 px strip.
            Controls.Add(pnl_btn);
        }
        #region properties
        /// <summary>
        /// Returns the lookup's EditValue as text, or null when the lookup was not created or
        /// nothing is selected.
        /// </summary>
        public string ChosenArticle
        {
            get
            {
                if (com_art != null && com_art.EditValue != null)
                {
                    return com_art.EditValue.ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Convert.ToInt32 takes the raw EditValue, so "3" gives 3, an empty editor gives 0, and
        /// text that is not a number throws FormatException.
        /// </summary>
        public int ChosenAmount
        {
            get
            {
                if (txb_ant != null && txb_ant.EditValue != null)
                {
                    return Convert.ToInt32(txb_ant.EditValue);
                }
                return 0;
            }
        }
        /// <summary>
        /// Splits the checked combo's text at each comma and trims leading spaces from what
        /// follows; "A, B" gives ["A", "B"], "A, " gives ["A"], and no control or no value gives an
        /// empty list.
        /// </summary>
        public List<string> ChosenPersons
        {
            get
            {
                List<string> li = new List<string>();
                string strpers = chb_pers == null || chb_pers.EditValue == null ? "" : chb_pers.EditValue.ToString();

                bool done = false;
                while (!done)
                {
                    // An empty remainder ends the loop, which covers both no input and a trailing
                    // comma.
                    if (strpers.Length > 0)
                    {
                        int pos = strpers.IndexOf(String.Concat(","));
                        if (pos > -1)
                        {
                            li.Add(strpers.Substring(0,pos));
                            if (strpers.Length > pos)
                            {
                                strpers = strpers.Substring(pos+1).TrimStart();
                            }
                            else
                            {
                                strpers = "";
                            }
                        }
                        else
                        {
                            li.Add(strpers);
                            done = true;
                        }
                    }
                    else
                    {
                        done = true;
                    }
                }
                return li;
            }
        }

        #endregion


        /// <summary>
        /// Setting DialogResult on a modally shown form closes it.
        /// </summary>
        private void btncancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Builds each value as an SQL literal before looping over the persons, so every inserted
        /// row shares the same article, amounts, price and timestamps and differs only in ressnr
        /// and person_k.
        /// </summary>
        private void btnok_Click(object sender, System.EventArgs e)
        {
            cJob job = new cJob(cActiveConn.ActiveConn, s_object);
            if (job.ObjectFound)
            {
                // Reformats the id as a plain invariant integer, for example " 0042 " becomes
                // "42"; text that is not an integer throws FormatException before anything is
                // inserted.
                string  objid = long.Parse(s_object.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                string  restype = "'R'";
                // Doubling single quotes keeps an apostrophe inside the article code from ending
                // the quoted SQL string.
                string  kode = "'" + (ChosenArticle == null ? null : ChosenArticle.Replace("'", "''")) + "'";
                string dato = "null";
                string antall = ChosenAmount.ToString();
                string antall_est = ChosenAmount.ToString();
                // en-US formatting gives a point as decimal separator, so 12.5 is written as 12.5
                // and not as "12,5", which would split into two values in the insert list.
                string pris = cCommonSQL.GetArticlePrice(cActiveConn.ActiveConn, ChosenArticle.ToString()).ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                // Registration time is the local clock, passed to the database through to_date
                // with an explicit format mask.
                string reg_dato = "to_date('" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', 'YYYY-MM-DD HH24:MI:SS')";
                string reg_av = "'" + (cStartData.JTUser == null ? null : cStartData.JTUser.Replace("'", "''")) + "'";
                string basval_pris = "null";
                string firma_k = "'INTERN'";
                string status = "'A'";
                string timestamp = "'" + cFunctions.JTTicks().ToString() + "'";
                // An executed job takes its date from pabegynt_dato in the first t24jobb_historikk
                // row, copies the price into basval_pris and gets status 'U'; otherwise dato and
                // basval_pris stay null and status stays 'A'.
                if (job.IsExecuted())
                {
                    DateTime dt = Convert.ToDateTime(job.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"]); 
                    dato = "to_date('" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "', 'YYYY-MM-DD HH24:MI:SS')";
                    basval_pris = pris;
                    status = "'U'";
                }
                int ressnr = -1;
                // Fetches the starting resource number for this job into ressnr by reference.
                cCommonSQL.GetResourceIndex(cActiveConn.ActiveConn, s_object, "J", ref ressnr);
                foreach (string person in ChosenPersons)
                {
                    
                    // Maps the person text shown in the combo to its person_k through
                    // t146person.person_t.
                    string person_k = HelpClasses.GetDBText("select person_k from t146person where person_t = '" + person.Replace("'", "''") + "'").ToString();
                    person_k = "'" + person_k.Replace("'", "''") + "'";
                    string ressnr_string = ressnr.ToString();
                    string insertsql = "insert into t135ressurser (objectid, ressnr, restype, kode, dato, antall, antall_est, pris, reg_dato, reg_av, basval_pris, firma_k, person_k, status, timestamp) values (" + objid + ", " + ressnr_string + ", " + restype + ", " + kode + ", " + dato + ", " + antall + ", " + antall_est + ", " + pris + "," + reg_dato + ", " + reg_av + ", " + basval_pris + ", " + firma_k + "," + person_k + ", " + status + ", " + timestamp + ")";
                    HelpClasses.RunInsertCommand(insertsql);
                    // Each person gets the next number, so a start of 5 with two persons gives
                    // rows 5 and 6.
                    ressnr+=1;
                }
            }
            // The result is OK even when the job is not found, in which case no rows are inserted.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // The base class is disposed in both cases, releasing the form's window resources.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "AddSpecialArticle";
        }
        #endregion
    }
}
