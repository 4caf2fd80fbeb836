/*
 * Shows a dialog that lists the saved grid layouts cUserQuery loads for one grid name. From it the
 * user can pick a layout, delete one, mark one as the default or clear the default. Every button
 * works on the same DataTable "brukersporringer". That table is the list box's data source and
 * also what Save writes back. The default is the row whose parent_category is "STD", and the label
 * under the list shows its name, or the ISYSTD text when no row is marked.
 */
namespace QuadaNix
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using CommonLibraries.DatabaseManager;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using FDVLib;
    using FDVSQL;

    public class cJTChooseGridViewLayout : cJTRibbonFormWindow
    {
        private DatabaseHandler activeconn;
        private cUserQuery usr_qry;
        /// <summary>
        /// Stays 0 until Choose is clicked, then holds the selected row's xml_id converted to int.
        /// </summary>
        private int i_chosenid;
        private ListBoxControl listbox;
        private LabelControl lab_stdtext;

        public int ChosenId
        {
            get
            {
                return this.i_chosenid;
            }
        }

        /// <summary>
        /// Clears the default marker on every row and saves, so no layout is marked "STD"
        /// afterwards. The label falls back to the ISYSTD text, the same text the constructor shows
        /// when no row is marked.
        /// </summary>
        private void btn_stdreset_Click(object sender, EventArgs e)
        {
            foreach (DataRow wowRow in this.usr_qry.DSObject.Tables["brukersporringer"].Rows)
            {
                wowRow["parent_category"] = DBNull.Value;
            }

            this.lab_stdtext.Text = cJTApplicationText.GetUserMessage("ISYSTD");
            this.usr_qry.Save();
        }

        private void btn_std_Click(object sender, EventArgs e)
        {
            // Nothing is done if no item is selected, because SelectedValue is then null.
            if (this.listbox.SelectedValue == null) return;
            string s_id = this.listbox.SelectedValue.ToString();
            // The matching row gets "STD" and every other row is cleared in the same pass, so only
            // one row is left marked. Both sides are compared as strings, and Save then writes
            // both kinds of change.
            foreach (DataRow dr in this.usr_qry.DSObject.Tables["brukersporringer"].Rows)
            {
                if (dr["xml_id"].ToString() == s_id)
                {
                    dr["parent_category"] = "STD";
                    this.lab_stdtext.Text = dr["navn"].ToString();
                }
                else
                {
                    dr["parent_category"] = DBNull.Value;
                }
            }

            this.usr_qry.Save();
        }

        private void btn_delete_Click(object sender, EventArgs e)
        {
            if (this.listbox.SelectedValue == null) return;
            string s_id = this.listbox.SelectedValue.ToString();
            // Every row whose xml_id matches is marked deleted, and Save writes the deletions.
            // Refresh then repaints the list box from its bound table.
            foreach (DataRow dr in this.usr_qry.DSObject.Tables["brukersporringer"].Rows)
            {
                if (dr["xml_id"].ToString() == s_id)
                {
                    dr.Delete();
                }
            }

            this.usr_qry.Save();
            this.listbox.Refresh();
        }

        private void btn_choose_Click(object sender, EventArgs e)
        {
            // Convert.ToInt32 turns a null SelectedValue into 0, so with no selection ChosenId
            // becomes 0. Setting DialogResult closes a form shown with ShowDialog.
            this.i_chosenid = Convert.ToInt32(this.listbox.SelectedValue);
            this.DialogResult = DialogResult.OK;
        }

        public cJTChooseGridViewLayout(DatabaseHandler conn, string s_gridname)
        {
            this.activeconn = conn;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.InitializeRibbonForm("LOVSTD");

            PanelControl panel = new PanelControl();
            panel.Dock = DockStyle.Fill;
            this.listbox = new ListBoxControl();

            // query
            this.usr_qry = new cUserQuery(this.activeconn);
            // Fills DSObject's "brukersporringer" table. The list box binding and the default scan
            // below both read that table, so this call has to come first.
            this.usr_qry.GetGridViewSetup(s_gridname, false);
            this.listbox.DataSource = this.usr_qry.DSObject.Tables["brukersporringer"];
            this.listbox.DisplayMember = "navn";
            this.listbox.ValueMember = "xml_id";
            // The list box sits on the left. The four buttons are stacked at x 230, 30 pixels
            // apart from y 10 to y 100, and both labels share the row at y 150.
            this.listbox.Location = new Point(10, 10);
            this.listbox.Size = new Size(200, 120);

            SimpleButton btn_sok = new SimpleButton();
            btn_sok.Text = cJTApplicationText.GetUserMessage("BtnChoose");
            btn_sok.Click += new EventHandler(this.btn_choose_Click);
            btn_sok.Location = new Point(230, 10);
            btn_sok.Size = new Size(150, 20);
            panel.Controls.Add(btn_sok);

            SimpleButton btn_delete = new SimpleButton();
            btn_delete.Text = cJTApplicationText.GetUserMessage("MDelete");
            btn_delete.Click += new EventHandler(this.btn_delete_Click);
            btn_delete.Location = new Point(230, 40);
            btn_delete.Size = new Size(150, 20);
            panel.Controls.Add(btn_delete);

            SimpleButton btn_std = new SimpleButton();
            btn_std.Text = cJTApplicationText.GetUserMessage("SetDefaultGridLayout");
            btn_std.Click += new EventHandler(this.btn_std_Click);
            btn_std.Location = new Point(230, 70);
            btn_std.Size = new Size(150, 20);
            panel.Controls.Add(btn_std);

            SimpleButton btn_stdreset = new SimpleButton();
            btn_stdreset.Text = cJTApplicationText.GetUserMessage("ResetToStdLayout");
            btn_stdreset.Click += new EventHandler(this.btn_stdreset_Click);
            btn_stdreset.Location = new Point(230, 100);
            btn_stdreset.Size = new Size(150, 20);
            panel.Controls.Add(btn_stdreset);

            LabelControl lab_std = new LabelControl();
            lab_std.Location = new Point(10, 150);
            lab_std.Size = new Size(160, 20);
            lab_std.AutoSizeMode = LabelAutoSizeMode.None;
            lab_std.Text = cJTApplicationText.GetUserMessage("LabLayoutStd") + ":";
            panel.Controls.Add(lab_std);

            string s_std = cJTApplicationText.GetUserMessage("ISYSTD");
            // A DBNull cell gives an empty string from ToString and never matches "STD". If
            // several rows carry "STD", the last one in table order wins.
            foreach (DataRow dr in this.usr_qry.DSObject.Tables["brukersporringer"].Rows)
            {
                if (dr["parent_category"].ToString() == "STD")
                {
                    s_std = dr["navn"].ToString();
                }
            }

            this.lab_stdtext = new LabelControl();
            this.lab_stdtext.Location = new Point(175, 150);
            this.lab_stdtext.Text = s_std;
            this.lab_stdtext.Size = new Size(200, 20);
            this.lab_stdtext.AutoSizeMode = LabelAutoSizeMode.None;
            panel.Controls.Add(this.lab_stdtext);

            panel.Controls.Add(this.listbox);

            this.Controls.Add(panel);
            this.ClientSize = new System.Drawing.Size(400, 270);
            this.AddRibbon();
        }
    }
}
