/*
 * Edits the external setup and the e-mail notification settings in one user control. GetData loads
 * the single jtexternalsetup row and three category slices of emailnotifications (WO, DE, NC) into
 * one DataSet. The settings row is bound to editors on several tabs, and each slice appears in its
 * own detail grid on the last tab, where toolbar events add rows with ids from a counter shared by
 * all three. Save commits pending edits and writes the settings row by update or insert. It then
 * writes each slice's modified, added and deleted rows through positional parameter commands, and
 * finally calls cJTMailMessage.ResetSetup.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DevExpress.XtraGrid;
using DevExpress.Utils;

using WELDEBEX;
using JTLib;
using JTDBConn;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
	/// <summary>
	/// Summary description for cJTMailSetup.
	/// </summary>
    public class cJTMailSetup : DevExpress.XtraEditors.XtraUserControl
	{
        /// <summary>
        /// Column list of emailnotifications in the same order as the tables built by
        /// CreateDataSetEmailNotifications and the parameters of its insert and update commands.
        /// GetData repeats this list, adding a category filter.
        /// </summary>
        public const string sel_emailnotifications = "select id, category, auto, status, approval, to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr, body_no, body_en, body_se, body_es, body_dk, body_de, body_fr from emailnotifications";
        /// <summary>
        /// GetData fills the jtexternalsetup table with this query. Its 44 columns match
        /// CreateDataSet and the insert and update parameter lists, in the same order.
        /// </summary>
        public const string sel_jtexternalsetup = "select inst_type, clickonceurl, rdpfile, mail_sendtype, mail_fromaddresstype, mail_fromaddress, mail_fromname, mail_linkurl, subjecttext_exec_no, subjecttext_exec_en, subjecttext_exec_se, subjecttext_exec_de, subjecttext_exec_es, subjecttext_exec_fr, bodytext_exec_no, bodytext_exec_en, bodytext_exec_se, bodytext_exec_de, bodytext_exec_es, bodytext_exec_fr, subjecttext_info_no, subjecttext_info_en, subjecttext_info_se, subjecttext_info_de, subjecttext_info_es, subjecttext_info_fr, bodytext_info_no, bodytext_info_en, bodytext_info_se, bodytext_info_de, bodytext_info_es, bodytext_info_fr, subjecttext_docalert_no, subjecttext_docalert_en, subjecttext_docalert_se, subjecttext_docalert_de, subjecttext_docalert_es, subjecttext_docalert_fr, bodytext_docalert_no, bodytext_docalert_en, bodytext_docalert_se, bodytext_docalert_de, bodytext_docalert_es, bodytext_docalert_fr from jtexternalsetup";
        /// <summary>
        /// Connection given to the constructor. Every load, every save and every command builder in
        /// this control uses it.
        /// </summary>
        private cDBConn activeconn;
        /// <summary>
        /// Holds jtexternalsetup plus the three emailnotifications_* tables. It is shared by the
        /// grids, the editor bindings and SaveData.
        /// </summary>
        private DataSet ds_mailsetup = null;
        /// <summary>
        /// Created in CreateGripControls, so it is null until then. SetupGridControls checks for
        /// that before wiring the grid.
        /// </summary>
        private cJTDetailGridControl gridWOemails;
        /// <summary>
        /// Shows emailnotifications_de and is created and wired the same way as gridWOemails.
        /// </summary>
        private cJTDetailGridControl gridDEemails;
        /// <summary>
        /// Shows emailnotifications_nc and is created and wired the same way as gridWOemails.
        /// </summary>
        private cJTDetailGridControl gridNCemails;
        /// <summary>
        /// Next id to give a new notification row in any category. GetData sets it and each NewRel
        /// toolbar event advances it by one.
        /// </summary>
        int i_maxID = 0;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraEditors.GroupControl group_inst;
        /// <summary>
        /// Wired to simpleButton1_Click in InitializeComponent. It loads a chosen .rdp file into
        /// memo_rdpfile.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btn_fetchrdp;
        private DevExpress.XtraEditors.TextEdit text_clickurl;
        private DevExpress.XtraEditors.LabelControl lab_clickoncepath;
        private DevExpress.XtraEditors.LabelControl lab_rdpfile;
        private DevExpress.XtraEditors.MemoEdit memo_rdpfile;
        private DevExpress.XtraEditors.LabelControl lab_insttype;
        /// <summary>
        /// Its item values CLIENT, CLICKONCE and TERMSERV are what is stored in inst_type.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radio_insttype;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl lab_emailtype;
        /// <summary>
        /// Its item values MAILTO and AUTOSEND are what is stored in mail_sendtype.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radio_emailtype;
        /// <summary>
        /// Its item values PERSONAL and MUTUAL are what is stored in mail_fromaddresstype.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radio_fromaddresstype;
        private DevExpress.XtraEditors.LabelControl lab_mailfromname;
        private DevExpress.XtraEditors.TextEdit txb_mail_fromname;
        private DevExpress.XtraEditors.LabelControl lab_maillinkurl;
        private DevExpress.XtraEditors.TextEdit txb_mail_linkurl;
        private DevExpress.XtraEditors.LabelControl lab_fromaddresstype;
        private DevExpress.XtraEditors.LabelControl lab_mailfromaddress;
        private DevExpress.XtraEditors.TextEdit txb_mail_fromaddress;
        /// <summary>
        /// Wired to btn_save_Click, which calls the public Save.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton btn_save;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage5;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage6;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage7;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage8;
        private DevExpress.XtraEditors.GroupControl group_exec_no;
        private DevExpress.XtraEditors.MemoEdit memo_bodyexec_no;
        private DevExpress.XtraEditors.LabelControl lab_subexec_no;
        private DevExpress.XtraEditors.TextEdit txb_subexec_no;
        private DevExpress.XtraEditors.LabelControl lab_bodyexec_no;
        private DevExpress.XtraEditors.GroupControl group_docalert;
        private DevExpress.XtraEditors.LabelControl lab_docalertbody;
        private DevExpress.XtraEditors.LabelControl lab_docalertsub;
        private DevExpress.XtraEditors.TextEdit txb_docalertsub;
        private DevExpress.XtraEditors.MemoEdit memo_docalertbody;
        private DevExpress.XtraEditors.GroupControl group_docalert_en;
        private DevExpress.XtraEditors.LabelControl lab_docalertbody_en;
        private DevExpress.XtraEditors.LabelControl lab_docalertsub_en;
        private DevExpress.XtraEditors.TextEdit txb_docalertsub_en;
        private DevExpress.XtraEditors.MemoEdit memo_docalertbody_en;
        private DevExpress.XtraEditors.GroupControl group_exec_en;
        private DevExpress.XtraEditors.LabelControl lab_bodyexec_en;
        private DevExpress.XtraEditors.LabelControl lab_subexec_en;
        private DevExpress.XtraEditors.TextEdit txb_subexec_en;
        private DevExpress.XtraEditors.MemoEdit memo_bodyexec_en;
        private DevExpress.XtraEditors.GroupControl group_docalert_es;
        private DevExpress.XtraEditors.LabelControl lab_docalertbody_es;
        private DevExpress.XtraEditors.LabelControl lab_docalertsub_es;
        private DevExpress.XtraEditors.TextEdit txb_docalertsub_es;
        private DevExpress.XtraEditors.MemoEdit memo_docalertbody_es;
        private DevExpress.XtraEditors.GroupControl group_exec_es;
        private DevExpress.XtraEditors.LabelControl lab_bodyexec_es;
        private DevExpress.XtraEditors.LabelControl lab_subexec_es;
        private DevExpress.XtraEditors.TextEdit txb_subexec_es;
        private DevExpress.XtraEditors.MemoEdit memo_bodyexec_es;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraEditors.MemoEdit memoEdit1;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit textEdit2;
        private DevExpress.XtraEditors.MemoEdit memoEdit2;
        /// <summary>
        /// Empty in the designer. CreateGripControls adds the three grid panels to it at run time.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage xtraTabPage9;
        /// <summary>
        /// False when jtexternalsetup had no row at load time. It turns true after SaveData inserts
        /// the row, so a second save in the same session updates it.
        /// </summary>
        bool b_setupdataexists = false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Order matters: GetData builds and fills ds_mailsetup before InitializeComponent, so the
        /// data set exists before the grids and bindings that use it. CreateGripControls must
        /// follow InitializeComponent because it adds panels to xtraTabPage9, and SetDataBinding
        /// comes last so every bound editor already exists.
        /// </summary>
        public cJTMailSetup(cDBConn conn)
        {
            activeconn = conn;
            // If loading fails, GetData only shows a message, and construction goes on with the
            // tables it managed to create.
            GetData();
            InitializeComponent();
            CreateGripControls();
            // Must come after CreateGripControls, because the three grid fields are assigned there
            // and are null before it.
            SetupGridControls();
            // Replaces the designer's fixed texts with localized ones, so the controls from
            // InitializeComponent must already exist.
            SetPromptTexts();
            SetDataBinding();
        }
        #region Database updates
        /// <summary>
        /// Deletes one notification row by id. The single parameter fills the only placeholder.
        /// </summary>
        private void Set_emailnotifications_DeleteCommand(cDBConn conn)
        {
            // Any exception while building the command is discarded here. The caller sees only the
            // result of the table call that follows.
            try
            {
                string s_sql = "Delete from emailnotifications where id = ?";
                // The "Delete" tag in the parameter call below matches this command kind, just as
                // "Insert" and "Update" do in the other builders.
                conn.NewDeleteCommand(s_sql);
                conn.NewParameter("Delete", "id", "int", 0);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Parameters are positional. They must be added in the same order as the columns and
        /// placeholders in the statement, with lengths that match the columns. For example, auto
        /// and attachment hold one character, and the body columns hold 4000.
        /// </summary>
        private void Set_emailnotifications_InsertCommand(cDBConn conn)
        {
            try
            {
                // Lists one placeholder per column, in the same column order as
                // sel_emailnotifications.
                string s_sql = "Insert into emailnotifications (id, category, auto, status, approval, to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr, body_no, body_en, body_se, body_es, body_dk, body_de, body_fr)values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                conn.NewInsertCommand(s_sql);
                conn.NewParameter("Insert", "id", "int", 0);
                // category allows 10 characters. The values written by the toolbar handlers, WO,
                // DE and NC, use two.
                conn.NewParameter("Insert", "category", "varchar2", 10);
                // auto is a single character, and new rows start it at N.
                conn.NewParameter("Insert", "auto", "varchar2", 1);
                conn.NewParameter("Insert", "status", "varchar2", 10);
                conn.NewParameter("Insert", "approval", "varchar2", 10);
                // Recipients come in to and cc sets: person and department fields allow 60
                // characters, arbeidsgruppe fields allow 10.
                conn.NewParameter("Insert", "to_person", "varchar2", 60);
                conn.NewParameter("Insert", "to_department", "varchar2", 60);
                conn.NewParameter("Insert", "to_arbeidsgruppe", "varchar2", 10);
                conn.NewParameter("Insert", "cc_person", "varchar2", 60);
                conn.NewParameter("Insert", "cc_department", "varchar2", 60);
                conn.NewParameter("Insert", "cc_arbeidsgruppe", "varchar2", 10);
                conn.NewParameter("Insert", "attachment", "varchar2", 1);
                // Language order here is no, en, se, es, dk, de, fr, which differs from
                // jtexternalsetup, where there is no dk and de comes before es.
                conn.NewParameter("Insert", "subject_no", "varchar2", 255);
                conn.NewParameter("Insert", "subject_en", "varchar2", 255);
                conn.NewParameter("Insert", "subject_se", "varchar2", 255);
                conn.NewParameter("Insert", "subject_es", "varchar2", 255);
                conn.NewParameter("Insert", "subject_dk", "varchar2", 255);
                conn.NewParameter("Insert", "subject_de", "varchar2", 255);
                conn.NewParameter("Insert", "subject_fr", "varchar2", 255);
                // Each body allows 4000 characters and each subject allows 255, for all seven
                // languages.
                conn.NewParameter("Insert", "body_no", "varchar2", 4000);
                conn.NewParameter("Insert", "body_en", "varchar2", 4000);
                conn.NewParameter("Insert", "body_se", "varchar2", 4000);
                conn.NewParameter("Insert", "body_es", "varchar2", 4000);
                conn.NewParameter("Insert", "body_dk", "varchar2", 4000);
                conn.NewParameter("Insert", "body_de", "varchar2", 4000);
                conn.NewParameter("Insert", "body_fr", "varchar2", 4000);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// id appears twice. NewParameterNew binds the id being written, and NewParameterOld binds
        /// the row's original id for the where clause, so a changed id still finds its row. The
        /// order of calls must follow the placeholder order, with the old id last.
        /// </summary>
        private void Set_emailnotifications_UpdateCommand(cDBConn conn)
        {
            try
            {
                // Has one more placeholder than the insert: the 26 set values plus the id in the
                // where clause.
                string s_sql = "Update emailnotifications set id = ?, category = ?, auto = ?, status = ?, approval = ?, to_person = ?, to_department = ?, to_arbeidsgruppe = ?, cc_person = ?, cc_department = ?, cc_arbeidsgruppe = ?, attachment = ?, subject_no = ?, subject_en = ?, subject_se = ?, subject_es = ?, subject_dk = ?, subject_de = ?, subject_fr = ?, body_no = ?, body_en = ?, body_se = ?, body_es = ?, body_dk = ?, body_de = ?, body_fr = ? where id = ?";
                conn.NewUpdateCommand(s_sql);
                conn.NewParameterNew("Update", "id", "int", 0);
                conn.NewParameter("Update", "category", "varchar2", 10);
                conn.NewParameter("Update", "auto", "varchar2", 1);
                conn.NewParameter("Update", "status", "varchar2", 10);
                conn.NewParameter("Update", "approval", "varchar2", 10);
                conn.NewParameter("Update", "to_person", "varchar2", 60);
                conn.NewParameter("Update", "to_department", "varchar2", 60);
                conn.NewParameter("Update", "to_arbeidsgruppe", "varchar2", 10);
                conn.NewParameter("Update", "cc_person", "varchar2", 60);
                conn.NewParameter("Update", "cc_department", "varchar2", 60);
                conn.NewParameter("Update", "cc_arbeidsgruppe", "varchar2", 10);
                conn.NewParameter("Update", "attachment", "varchar2", 1);
                conn.NewParameter("Update", "subject_no", "varchar2", 255);
                conn.NewParameter("Update", "subject_en", "varchar2", 255);
                conn.NewParameter("Update", "subject_se", "varchar2", 255);
                conn.NewParameter("Update", "subject_es", "varchar2", 255);
                conn.NewParameter("Update", "subject_dk", "varchar2", 255);
                conn.NewParameter("Update", "subject_de", "varchar2", 255);
                conn.NewParameter("Update", "subject_fr", "varchar2", 255);
                conn.NewParameter("Update", "body_no", "varchar2", 4000);
                conn.NewParameter("Update", "body_en", "varchar2", 4000);
                conn.NewParameter("Update", "body_se", "varchar2", 4000);
                conn.NewParameter("Update", "body_es", "varchar2", 4000);
                conn.NewParameter("Update", "body_dk", "varchar2", 4000);
                conn.NewParameter("Update", "body_de", "varchar2", 4000);
                conn.NewParameter("Update", "body_fr", "varchar2", 4000);
                conn.NewParameterOld("Update", "id", "int", 0);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds an empty table with the emailnotifications columns under the given name, so that
        /// rows for each category are kept in a separate table. The column names must match both
        /// the select lists and the parameter names, because binding goes by name.
        /// </summary>
        private void CreateDataSetEmailNotifications(string s_tablename)
        {
            try
            {
                // No primary key is set on this table, so the DataTable itself accepts duplicate
                // ids. New ids come from i_maxID.
                DataTable vTable = new DataTable(s_tablename);
                // id is typed int so the toolbar handlers can assign i_maxID directly. Every other
                // column, including the one-character flags, is a string.
                DataColumn vColumn = new DataColumn("id", typeof(int));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("category", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("auto", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("status", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("approval", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("to_person", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("to_department", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("to_arbeidsgruppe", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("cc_person", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("cc_department", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("cc_arbeidsgruppe", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("attachment", typeof(string));
                vTable.Columns.Add(vColumn);
                // Subjects and then bodies follow the language order of the select list and the
                // parameter lists.
                vColumn = new DataColumn("subject_no", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subject_en", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subject_se", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subject_es", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subject_dk", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subject_de", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subject_fr", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("body_no", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("body_en", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("body_se", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("body_es", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("body_dk", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("body_de", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("body_fr", typeof(string));
                vTable.Columns.Add(vColumn);

                // DataSet.Tables.Add throws when a table of that name already exists. The catch
                // swallows it and the first table stays.
                ds_mailsetup.Tables.Add(vTable);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// No where clause, so this statement empties the whole jtexternalsetup table.
        /// </summary>
        private void Set_jtexternalsetup_DeleteCommand(cDBConn conn)
        {
            try
            {
                string s_sql = "Delete from jtexternalsetup";
                conn.NewDeleteCommand(s_sql);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The 44 parameters must follow the column order of the statement. inst_type and
        /// mail_sendtype allow 10 characters, which fits stored values such as CLICKONCE (9) and
        /// AUTOSEND (8).
        /// </summary>
        private void Set_jtexternalsetup_InsertCommand(cDBConn conn)
        {
            try
            {
                // The 44 placeholders follow the same column order as sel_jtexternalsetup and
                // CreateDataSet, so one table feeds both the load and this insert.
                string s_sql = "Insert into jtexternalsetup (inst_type, clickonceurl, rdpfile, mail_sendtype, mail_fromaddresstype, mail_fromaddress, mail_fromname, mail_linkurl, subjecttext_exec_no, subjecttext_exec_en, subjecttext_exec_se, subjecttext_exec_de, subjecttext_exec_es, subjecttext_exec_fr, bodytext_exec_no, bodytext_exec_en, bodytext_exec_se, bodytext_exec_de, bodytext_exec_es, bodytext_exec_fr, subjecttext_info_no, subjecttext_info_en, subjecttext_info_se, subjecttext_info_de, subjecttext_info_es, subjecttext_info_fr, bodytext_info_no, bodytext_info_en, bodytext_info_se, bodytext_info_de, bodytext_info_es, bodytext_info_fr, subjecttext_docalert_no, subjecttext_docalert_en, subjecttext_docalert_se, subjecttext_docalert_de, subjecttext_docalert_es, subjecttext_docalert_fr, bodytext_docalert_no, bodytext_docalert_en, bodytext_docalert_se, bodytext_docalert_de, bodytext_docalert_es, bodytext_docalert_fr)values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                conn.NewInsertCommand(s_sql);
                conn.NewParameter("Insert", "inst_type", "varchar2", 10);
                conn.NewParameter("Insert", "clickonceurl", "varchar2", 2000);
                // rdpfile allows 4000 characters. simpleButton1_Click fills it with the joined
                // lines of the chosen file.
                conn.NewParameter("Insert", "rdpfile", "varchar2", 4000);
                conn.NewParameter("Insert", "mail_sendtype", "varchar2", 10);
                conn.NewParameter("Insert", "mail_fromaddresstype", "varchar2", 255);
                conn.NewParameter("Insert", "mail_fromaddress", "varchar2", 255);
                conn.NewParameter("Insert", "mail_fromname", "varchar2", 255);
                conn.NewParameter("Insert", "mail_linkurl", "varchar2", 2000);
                // The texts come in three groups, exec, info and docalert. Each group has a
                // subject of 255 and a body of 4000 characters for no, en, se, de, es and fr.
                conn.NewParameter("Insert", "subjecttext_exec_no", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_exec_en", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_exec_se", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_exec_de", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_exec_es", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_exec_fr", "varchar2", 255);
                conn.NewParameter("Insert", "bodytext_exec_no", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_exec_en", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_exec_se", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_exec_de", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_exec_es", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_exec_fr", "varchar2", 4000);
                conn.NewParameter("Insert", "subjecttext_info_no", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_info_en", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_info_se", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_info_de", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_info_es", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_info_fr", "varchar2", 255);
                conn.NewParameter("Insert", "bodytext_info_no", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_info_en", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_info_se", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_info_de", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_info_es", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_info_fr", "varchar2", 4000);
                conn.NewParameter("Insert", "subjecttext_docalert_no", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_docalert_en", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_docalert_se", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_docalert_de", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_docalert_es", "varchar2", 255);
                conn.NewParameter("Insert", "subjecttext_docalert_fr", "varchar2", 255);
                conn.NewParameter("Insert", "bodytext_docalert_no", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_docalert_en", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_docalert_se", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_docalert_de", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_docalert_es", "varchar2", 4000);
                conn.NewParameter("Insert", "bodytext_docalert_fr", "varchar2", 4000);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The parameter list mirrors the insert command, and the order must stay aligned with the
        /// placeholders.
        /// </summary>
        private void Set_jtexternalsetup_UpdateCommand(cDBConn conn)
        {
            try
            {
                // Has no where clause, unlike the emailnotifications update, so there is no
                // old-value parameter. The 44 parameters map one to one onto the set list.
                string s_sql = "Update jtexternalsetup set inst_type = ?, clickonceurl = ?, rdpfile = ?, mail_sendtype = ?, mail_fromaddresstype = ?, mail_fromaddress = ?, mail_fromname = ?, mail_linkurl = ?, subjecttext_exec_no = ?, subjecttext_exec_en = ?, subjecttext_exec_se = ?, subjecttext_exec_de = ?, subjecttext_exec_es = ?, subjecttext_exec_fr = ?, bodytext_exec_no = ?, bodytext_exec_en = ?, bodytext_exec_se = ?, bodytext_exec_de = ?, bodytext_exec_es = ?, bodytext_exec_fr = ?, subjecttext_info_no = ?, subjecttext_info_en = ?, subjecttext_info_se = ?, subjecttext_info_de = ?, subjecttext_info_es = ?, subjecttext_info_fr = ?, bodytext_info_no = ?, bodytext_info_en = ?, bodytext_info_se = ?, bodytext_info_de = ?, bodytext_info_es = ?, bodytext_info_fr = ?, subjecttext_docalert_no = ?, subjecttext_docalert_en = ?, subjecttext_docalert_se = ?, subjecttext_docalert_de = ?, subjecttext_docalert_es = ?, subjecttext_docalert_fr = ?, bodytext_docalert_no = ?, bodytext_docalert_en = ?, bodytext_docalert_se = ?, bodytext_docalert_de = ?, bodytext_docalert_es = ?, bodytext_docalert_fr = ?";

                conn.NewUpdateCommand(s_sql);
                conn.NewParameter("Update", "inst_type", "varchar2", 10);
                conn.NewParameter("Update", "clickonceurl", "varchar2", 2000);
                conn.NewParameter("Update", "rdpfile", "varchar2", 4000);
                conn.NewParameter("Update", "mail_sendtype", "varchar2", 10);
                conn.NewParameter("Update", "mail_fromaddresstype", "varchar2", 255);
                conn.NewParameter("Update", "mail_fromaddress", "varchar2", 255);
                conn.NewParameter("Update", "mail_fromname", "varchar2", 255);
                conn.NewParameter("Update", "mail_linkurl", "varchar2", 2000);
                conn.NewParameter("Update", "subjecttext_exec_no", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_exec_en", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_exec_se", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_exec_de", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_exec_es", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_exec_fr", "varchar2", 255);
                conn.NewParameter("Update", "bodytext_exec_no", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_exec_en", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_exec_se", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_exec_de", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_exec_es", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_exec_fr", "varchar2", 4000);
                conn.NewParameter("Update", "subjecttext_info_no", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_info_en", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_info_se", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_info_de", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_info_es", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_info_fr", "varchar2", 255);
                conn.NewParameter("Update", "bodytext_info_no", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_info_en", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_info_se", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_info_de", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_info_es", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_info_fr", "varchar2", 4000);
                conn.NewParameter("Update", "subjecttext_docalert_no", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_docalert_en", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_docalert_se", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_docalert_de", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_docalert_es", "varchar2", 255);
                conn.NewParameter("Update", "subjecttext_docalert_fr", "varchar2", 255);
                conn.NewParameter("Update", "bodytext_docalert_no", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_docalert_en", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_docalert_se", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_docalert_de", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_docalert_es", "varchar2", 4000);
                conn.NewParameter("Update", "bodytext_docalert_fr", "varchar2", 4000);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Creates ds_mailsetup and a typed jtexternalsetup table. The table is added first so that
        /// it is Tables[0]. Column names must match sel_jtexternalsetup and the binding paths in
        /// SetDataBinding.
        /// </summary>
        private void CreateDataSet()
        {
            try
            {
                // A new DataSet is made on every call, so calling this again would drop every
                // table loaded into the old one.
                ds_mailsetup = new DataSet();

                DataTable vTable = new DataTable("jtexternalsetup");
                // All 44 columns are strings, including the three fields that hold radio item
                // values.
                DataColumn vColumn = new DataColumn("inst_type", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("clickonceurl", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("rdpfile", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("mail_sendtype", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("mail_fromaddresstype", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("mail_fromaddress", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("mail_fromname", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("mail_linkurl", typeof(string));
                vTable.Columns.Add(vColumn);
                // Every text group uses the language order no, en, se, de, es, fr, in line with
                // the select, insert and update lists.
                vColumn = new DataColumn("subjecttext_exec_no", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_exec_en", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_exec_se", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_exec_de", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_exec_es", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_exec_fr", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_exec_no", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_exec_en", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_exec_se", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_exec_de", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_exec_es", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_exec_fr", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_info_no", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_info_en", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_info_se", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_info_de", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_info_es", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_info_fr", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_info_no", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_info_en", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_info_se", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_info_de", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_info_es", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_info_fr", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_docalert_no", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_docalert_en", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_docalert_se", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_docalert_de", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_docalert_es", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("subjecttext_docalert_fr", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_docalert_no", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_docalert_en", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_docalert_se", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_docalert_de", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_docalert_es", typeof(string));
                vTable.Columns.Add(vColumn);
                vColumn = new DataColumn("bodytext_docalert_fr", typeof(string));
                vTable.Columns.Add(vColumn);
                ds_mailsetup.Tables.Add(vTable);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds the empty typed tables first, then fills them from the database. Table names
        /// given to GetDataSet must match the names created here. Database errors are shown to the
        /// user and not rethrown, so the control still opens with whatever was loaded.
        /// </summary>
        private void GetData()
        {
            string s_result = "OK";
            try
            {
                // CreateDataSet runs first and is the only call that creates ds_mailsetup, so
                // jtexternalsetup is always Tables[0] when the check further down runs.
                CreateDataSet();
                // These three names must match the strings used by GetData's selects, by
                // SaveData's table lookups and by the toolbar handlers.
                CreateDataSetEmailNotifications("emailnotifications_wo");
                CreateDataSetEmailNotifications("emailnotifications_de");
                CreateDataSetEmailNotifications("emailnotifications_nc");
                // Each call returns a status text. Anything other than OK is wrapped in
                // cDBException, so the catch shows it and the remaining loads are skipped.
                s_result = activeconn.GetDataSet(ref ds_mailsetup, "jtexternalsetup", sel_jtexternalsetup);
                if (s_result != "OK")
                {
                    throw (new cDBException(s_result));
                }
                // With no settings row in the database, a blank row is added so the bound editors
                // have a current row to edit. b_setupdataexists stays false, which makes SaveData
                // insert that row instead of updating.
                if (ds_mailsetup.Tables.Count > 0)
                {
                    if (ds_mailsetup.Tables[0].Rows.Count > 0)
                    {
                        b_setupdataexists = true;
                    }
                    else
                    {
                        b_setupdataexists = false;
                        // NewRow leaves every column DBNull, so the bound editors start empty on a
                        // first-time setup.
                        DataRow dr_newinstsetup = ds_mailsetup.Tables[0].NewRow();
                        ds_mailsetup.Tables[0].Rows.Add(dr_newinstsetup);
                    }
                }
                // Each category is loaded into its own table. The category literal here must match
                // the value the matching toolbar handler writes into new rows, or saved rows will
                // not reappear under the same grid on the next load.
                s_result = activeconn.GetDataSet(ref ds_mailsetup, "emailnotifications_wo", "select id, category, auto, status, approval, to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr, body_no, body_en, body_se, body_es, body_dk, body_de, body_fr from emailnotifications where category = 'WO' order by id");
                if (s_result != "OK")
                {
                    throw (new cDBException(s_result));
                }
                // Rows are ordered by id. Rows added in a session take higher ids, so they are
                // listed after the older rows on the next load.
                s_result = activeconn.GetDataSet(ref ds_mailsetup, "emailnotifications_de", "select id, category, auto, status, approval, to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr, body_no, body_en, body_se, body_es, body_dk, body_de, body_fr from emailnotifications where category = 'DE' order by id");
                if (s_result != "OK")
                {
                    throw (new cDBException(s_result));
                }
                s_result = activeconn.GetDataSet(ref ds_mailsetup, "emailnotifications_nc", "select id, category, auto, status, approval, to_person, to_department, to_arbeidsgruppe, cc_person, cc_department, cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr, body_no, body_en, body_se, body_es, body_dk, body_de, body_fr from emailnotifications where category = 'NC' order by id");
                if (s_result != "OK")
                {
                    throw (new cDBException(s_result));
                }
                // i_maxID becomes the next free id shared by all three categories, because they
                // live in one table. For example, a max(id) of 41 gives 42 for the next new row of
                // any category. A negative value is left as it is.
                s_result = activeconn.GetInteger("select max(id) from emailnotifications", ref i_maxID);
                if (s_result != "OK")
                {
                    throw (new cDBException(s_result));
                }
                // Example: with the table empty or max(id) at 0, i_maxID starts at 1 after the
                // increment.
                if (i_maxID >= 0)
                {
                    i_maxID++;
                }
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }
        /// <summary>
        /// Saves the settings row first, then each notification table in turn. The first failing
        /// call throws, so later tables are not saved. Errors are only shown to the user, and
        /// callers cannot tell whether the save succeeded.
        /// </summary>
        private void SaveData()
        {
            string s_result = "OK";
            try
            {
                // Tables are looked up by name, so a missing table is skipped instead of throwing.
                DataTable dt_jtsetup = ds_mailsetup.Tables["jtexternalsetup"];
                if (dt_jtsetup != null)
                {
                    // EndCurrentEdit pushes pending values from the bound editors into the row, so
                    // RowState reflects them before the adapter call.
                    this.BindingContext[ds_mailsetup, "jtexternalsetup"].EndCurrentEdit();
                    foreach (DataRow dr_rec in dt_jtsetup.Rows)
                    {
                        dr_rec.EndEdit();
                    }
                    // b_setupdataexists is set by GetData and after a successful insert here, so it
                    // decides between update and insert.
                    if (b_setupdataexists)
                    {
                        for (int i = 0; i < dt_jtsetup.Rows.Count; i++)
                        {
                            DataRow dr_rec = dt_jtsetup.Rows[i];
                            if (dr_rec.RowState == DataRowState.Modified)
                            {
                                dr_rec.EndEdit();
                            }
                        }
                        // The update statement has no where clause, so it rewrites every row in
                        // jtexternalsetup. This screen treats that table as holding a single
                        // settings row.
                        Set_jtexternalsetup_UpdateCommand(activeconn);
                        // Each Set_* builder prepares its command on activeconn just before the
                        // table call that uses it. That is why the builders are called again for
                        // every table rather than once.
                        s_result = activeconn.UpdateTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                    else
                    {
                        // The blank row that GetData added when no settings existed is in the
                        // Added state, so this branch writes it.
                        for (int i = 0; i < dt_jtsetup.Rows.Count; i++)
                        {
                            DataRow dr_rec = dt_jtsetup.Rows[i];
                            if (dr_rec.RowState == DataRowState.Added)
                            {
                                dr_rec.EndEdit();
                            }
                        }
                        Set_jtexternalsetup_InsertCommand(activeconn);
                        s_result = activeconn.InsertIntoTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                        // Example: on a first-time setup the first Save inserts the row. A second
                        // Save in the same session takes the update branch.
                        b_setupdataexists = true;
                    }
                }
                bool b_modified_record = false;
                bool b_added_record = false;
                bool b_deleted_record = false;

                // dt_jtsetup is reused for each notification table in turn, WO, then DE, then NC.
                dt_jtsetup = ds_mailsetup.Tables["emailnotifications_wo"];
                if (dt_jtsetup != null)
                {
                    // Ending the grid edit first makes sure a row still being typed in counts as
                    // Modified or Added in the scan below. Deleted rows are only flagged, because
                    // EndEdit is not called on them.
                    this.BindingContext[ds_mailsetup, "emailnotifications_wo"].EndCurrentEdit();
                    foreach (DataRow dr_rec in dt_jtsetup.Rows)
                    {
                        if (dr_rec.RowState == DataRowState.Modified)
                        {
                            b_modified_record = true;
                            dr_rec.EndEdit();
                        }
                        else if (dr_rec.RowState == DataRowState.Added)
                        {
                            b_added_record = true;
                            dr_rec.EndEdit();
                        }
                        else if (dr_rec.RowState == DataRowState.Deleted)
                        {
                            // A row that was added and then deleted in the same session is removed
                            // from the table instead of being marked Deleted, so it never reaches
                            // the delete command.
                            b_deleted_record = true;
                        }
                    }
                    // Updates run before inserts and deletes. Each call receives the whole table
                    // and is expected to act only on rows in the matching state.
                    if (b_modified_record)
                    {
                        Set_emailnotifications_UpdateCommand(activeconn);
                        s_result = activeconn.UpdateTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                    if (b_added_record)
                    {
                        Set_emailnotifications_InsertCommand(activeconn);
                        s_result = activeconn.InsertIntoTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                    // Deletes run after updates and inserts. The delete command binds only the
                    // row's id.
                    if (b_deleted_record)
                    {
                        Set_emailnotifications_DeleteCommand(activeconn);
                        s_result = activeconn.DeleteFromTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                }
                // Same scan and write sequence as for WO, against the DE table.
                dt_jtsetup = ds_mailsetup.Tables["emailnotifications_de"];
                if (dt_jtsetup != null)
                {
                    this.BindingContext[ds_mailsetup, "emailnotifications_de"].EndCurrentEdit();
                    foreach (DataRow dr_rec in dt_jtsetup.Rows)
                    {
                        if (dr_rec.RowState == DataRowState.Modified)
                        {
                            b_modified_record = true;
                            dr_rec.EndEdit();
                        }
                        else if (dr_rec.RowState == DataRowState.Added)
                        {
                            b_added_record = true;
                            dr_rec.EndEdit();
                        }
                        else if (dr_rec.RowState == DataRowState.Deleted)
                        {
                            b_deleted_record = true;
                        }
                    }
                    if (b_modified_record)
                    {
                        Set_emailnotifications_UpdateCommand(activeconn);
                        s_result = activeconn.UpdateTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                    if (b_added_record)
                    {
                        Set_emailnotifications_InsertCommand(activeconn);
                        s_result = activeconn.InsertIntoTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                    if (b_deleted_record)
                    {
                        Set_emailnotifications_DeleteCommand(activeconn);
                        s_result = activeconn.DeleteFromTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                }
                // Same sequence for the NC table, which is written last, so an earlier failure
                // leaves it unsaved.
                dt_jtsetup = ds_mailsetup.Tables["emailnotifications_nc"];
                if (dt_jtsetup != null)
                {
                    this.BindingContext[ds_mailsetup, "emailnotifications_nc"].EndCurrentEdit();
                    foreach (DataRow dr_rec in dt_jtsetup.Rows)
                    {
                        if (dr_rec.RowState == DataRowState.Modified)
                        {
                            b_modified_record = true;
                            dr_rec.EndEdit();
                        }
                        else if (dr_rec.RowState == DataRowState.Added)
                        {
                            b_added_record = true;
                            dr_rec.EndEdit();
                        }
                        else if (dr_rec.RowState == DataRowState.Deleted)
                        {
                            b_deleted_record = true;
                        }
                    }
                    if (b_modified_record)
                    {
                        Set_emailnotifications_UpdateCommand(activeconn);
                        s_result = activeconn.UpdateTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                    if (b_added_record)
                    {
                        Set_emailnotifications_InsertCommand(activeconn);
                        s_result = activeconn.InsertIntoTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                    if (b_deleted_record)
                    {
                        Set_emailnotifications_DeleteCommand(activeconn);
                        s_result = activeconn.DeleteFromTable(ref dt_jtsetup);
                        if (s_result != "OK")
                        {
                            throw (new cDBException(s_result));
                        }
                    }
                }
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }
        #endregion
        #region Create grid controls
        /// <summary>
        /// HandleToolbarEvent is false, so the grids raise jttoolbarclicked and the handlers below
        /// create and delete rows themselves.
        /// </summary>
        void SetupGridControls()
        {
            // Each grid is set up only if it exists. The names set here replace the grid's default
            // names.
            if (gridWOemails != null)
            {
                gridWOemails.Name = "gridWOemails";
                gridWOemails.ShowGridGroupPanel = false;
                gridWOemails.ShowGridFooter = false;
                gridWOemails.HandleToolbarEvent = false;
                // Handlers are attached once here. Calling this method a second time would attach
                // them twice, and each NewRel click would then add two rows.
                gridWOemails.jttoolbarclicked += new EventHandler(gridWOemails_jttoolbarclicked);
            }
            if (gridDEemails != null)
            {
                gridDEemails.Name = "gridDEemails";
                gridDEemails.ShowGridGroupPanel = false;
                gridDEemails.ShowGridFooter = false;
                gridDEemails.HandleToolbarEvent = false;
                gridDEemails.jttoolbarclicked += new EventHandler(gridDEemails_jttoolbarclicked);
            }
            if (gridNCemails != null)
            {
                gridNCemails.Name = "gridNCemails";
                gridNCemails.ShowGridGroupPanel = false;
                gridNCemails.ShowGridFooter = false;
                gridNCemails.HandleToolbarEvent = false;
                gridNCemails.jttoolbarclicked += new EventHandler(gridNCemails_jttoolbarclicked);
            }
        }
        /// <summary>
        /// A new row takes the next shared id and then advances the counter, so ids stay unique
        /// across all three categories in this session. The category is fixed to match the load
        /// filter, and auto starts as N.
        /// </summary>
        private void gridWOemails_jttoolbarclicked(object sender, EventArgs e)
        {
            // The cast expects the grid to raise its toolbar event with FDVSQL.cJTEventArgs. Any
            // other EventArgs type throws InvalidCastException.
            FDVSQL.cJTEventArgs ev = (FDVSQL.cJTEventArgs)e;
            // Delete only marks the selected rows. They are removed from the database when
            // SaveData finds rows in the Deleted state.
            if (ev.EventType == "NewRel")
            {
                DataRow dr_rec = ds_mailsetup.Tables["emailnotifications_wo"].NewRow();
                // Example: with i_maxID at 42, the new row gets id 42 and the counter moves to 43,
                // whichever grid asks next.
                dr_rec["id"] = i_maxID;
                i_maxID++;
                dr_rec["category"] = "WO";
                dr_rec["auto"] = "N";
                // Adding the row to the bound table shows it in the grid and gives it the Added
                // state, so SaveData inserts it.
                ds_mailsetup.Tables["emailnotifications_wo"].Rows.Add(dr_rec);
            }
            else if (ev.EventType == "Delete")
            {
                ((DevExpress.XtraGrid.Views.Base.ColumnView)gridWOemails.MainView).DeleteSelectedRows();
            }
        }
        /// <summary>
        /// Same as the work order handler, but for the DE category.
        /// </summary>
        private void gridDEemails_jttoolbarclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs ev = (FDVSQL.cJTEventArgs)e;
            // NewRel adds a row and Delete removes the selected grid rows. Any other event type is
            // ignored.
            if (ev.EventType == "NewRel")
            {
                DataRow dr_rec = ds_mailsetup.Tables["emailnotifications_de"].NewRow();
                // Draws from the same counter as the WO handler, so ids do not collide across
                // categories.
                dr_rec["id"] = i_maxID;
                i_maxID++;
                dr_rec["category"] = "DE";
                dr_rec["auto"] = "N";
                ds_mailsetup.Tables["emailnotifications_de"].Rows.Add(dr_rec);
            }
            else if (ev.EventType == "Delete")
            {
                ((DevExpress.XtraGrid.Views.Base.ColumnView)gridDEemails.MainView).DeleteSelectedRows();
            }
        }
        /// <summary>
        /// Same as the work order handler, but for the NC category.
        /// </summary>
        private void gridNCemails_jttoolbarclicked(object sender, EventArgs e)
        {
            FDVSQL.cJTEventArgs ev = (FDVSQL.cJTEventArgs)e;
            // New rows are tagged NC, the value the NC select in GetData filters on.
            if (ev.EventType == "NewRel")
            {
                DataRow dr_rec = ds_mailsetup.Tables["emailnotifications_nc"].NewRow();
                // Uses the shared counter in the same way as the other two handlers.
                dr_rec["id"] = i_maxID;
                i_maxID++;
                dr_rec["category"] = "NC";
                dr_rec["auto"] = "N";
                ds_mailsetup.Tables["emailnotifications_nc"].Rows.Add(dr_rec);
            }
            else if (ev.EventType == "Delete")
            {
                ((DevExpress.XtraGrid.Views.Base.ColumnView)gridNCemails.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Each grid is hosted in a user control that fills a group panel on xtraTabPage9. The
        /// panels are stacked with 10 pixel gaps: 10 + 260 + 10 = 280 and 280 + 190 + 10 = 480.
        /// Changing one height means moving the panels below it.
        /// </summary>
        private void CreateGripControls()
        {
            // The grid constructors take the data set by ref, so a local copy of the field is
            // passed.
            DataSet dataset = ds_mailsetup;
            DevExpress.XtraEditors.XtraUserControl ctlWO = new DevExpress.XtraEditors.XtraUserControl();
            // All three grids get false for this argument, and their toolbar actions are handled
            // by the handlers above.
            bool b_showdefaultbuttons = false;
            ctlWO.Name = "gridctlWO";
            // The string argument (EMAILWO, EMAILDE, EMAILNC) and the host control are the only
            // differences between the three grid constructor calls.
            gridWOemails = new cJTDetailGridControl(ref dataset, "EMAILWO", ref ctlWO, null, b_showdefaultbuttons, true);
            // Fill docking makes the host take up the whole group panel it is added to below.
            ctlWO.Dock = DockStyle.Fill;

            DevExpress.XtraEditors.GroupControl panelgrid_wo = new DevExpress.XtraEditors.GroupControl();
            panelgrid_wo.Name = "grp_emailWO";
            // Width 970 at x 10 ends at 980, inside the tab page width of 994.
            panelgrid_wo.Size = new System.Drawing.Size(970, 260);
            panelgrid_wo.Location = new System.Drawing.Point(10, 10);
            // Panel captions come from the localized message table, as the prompts in
            // SetPromptTexts do.
            panelgrid_wo.Text = cJTApplicationText.GetUserMessage("MWorkOrder");
            panelgrid_wo.Controls.Add(ctlWO);
            xtraTabPage9.Controls.Add(panelgrid_wo);

            DevExpress.XtraEditors.XtraUserControl ctlDE = new DevExpress.XtraEditors.XtraUserControl();
            ctlDE.Name = "gridctlWO";
            gridDEemails = new cJTDetailGridControl(ref dataset, "EMAILDE", ref ctlDE, null, b_showdefaultbuttons, true);
            ctlDE.Dock = DockStyle.Fill;

            DevExpress.XtraEditors.GroupControl panelgrid_de = new DevExpress.XtraEditors.GroupControl();
            panelgrid_de.Name = "grp_emailDE";
            panelgrid_de.Size = new System.Drawing.Size(970, 190);
            panelgrid_de.Location = new System.Drawing.Point(10, 280);
            panelgrid_de.Text = cJTApplicationText.GetUserMessage("GetDEFECT");
            panelgrid_de.Controls.Add(ctlDE);
            xtraTabPage9.Controls.Add(panelgrid_de);

            DevExpress.XtraEditors.XtraUserControl ctlNC = new DevExpress.XtraEditors.XtraUserControl();
            ctlNC.Name = "gridctlNC";
            gridNCemails = new cJTDetailGridControl(ref dataset, "EMAILNC", ref ctlNC, null, b_showdefaultbuttons, true);
            ctlNC.Dock = DockStyle.Fill;

            DevExpress.XtraEditors.GroupControl panelgrid_nc = new DevExpress.XtraEditors.GroupControl();
            panelgrid_nc.Name = "grp_emailNC";
            // The last panel ends at 480 + 190 = 670, inside the tab page height of 682.
            panelgrid_nc.Size = new System.Drawing.Size(970, 190);
            panelgrid_nc.Location = new System.Drawing.Point(10, 480);
            panelgrid_nc.Text = cJTApplicationText.GetUserMessage("MNonConf");
            panelgrid_nc.Controls.Add(ctlNC);
            xtraTabPage9.Controls.Add(panelgrid_nc);
        }
        #endregion
        #region Initialization code
        /// <summary>
        /// Radio items are addressed by index, so these texts rely on the item order set in
        /// InitializeComponent. Reordering the items there would mislabel them. Only the
        /// descriptions change here; the stored values stay the same.
        /// </summary>
        private void SetPromptTexts()
        {
            lab_clickoncepath.Text = cJTApplicationText.GetUserMessage("LAB_CLICKONCEPATH");
            lab_emailtype.Text = cJTApplicationText.GetUserMessage("LAB_EMAILTYPE");
            lab_insttype.Text = cJTApplicationText.GetUserMessage("LAB_INSTTYPE");
            lab_mailfromaddress.Text = cJTApplicationText.GetUserMessage("LAB_MAILFROMADDRESS");
            lab_mailfromname.Text = cJTApplicationText.GetUserMessage("LAB_MAILFROMNAME");
            lab_maillinkurl.Text = cJTApplicationText.GetUserMessage("LAB_MAILLINKURL");
            lab_rdpfile.Text = cJTApplicationText.GetUserMessage("LAB_RDPFILE");
            lab_fromaddresstype.Text = cJTApplicationText.GetUserMessage("LAB_FROMADDRESSTYPE");
            // Indexes 0, 1 and 2 map to CLIENT, CLICKONCE and TERMSERV, as added in
            // InitializeComponent.
            radio_insttype.Properties.Items[0].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_CLIENTINST");
            radio_insttype.Properties.Items[1].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_CLICKONCE");
            radio_insttype.Properties.Items[2].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_TERMSERV");
            // Index 0 is MAILTO and index 1 is AUTOSEND.
            radio_emailtype.Properties.Items[0].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_MAILTO");
            radio_emailtype.Properties.Items[1].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_AUTO");
            // Index 0 is PERSONAL and index 1 is MUTUAL.
            radio_fromaddresstype.Properties.Items[0].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_PERSONAL");
            radio_fromaddresstype.Properties.Items[1].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_MUTUAL");

            btn_fetchrdp.Text = cJTApplicationText.GetUserMessage("BTN_FETCHRDP");
            btn_save.Text = cJTApplicationText.GetUserMessage("MSave");

            // Pages 5 to 8 also get texts, although the designer sets them not visible.
            xtraTabPage1.Text = cJTApplicationText.GetUserMessage("TAB_INSTJT");
            xtraTabPage2.Text = cJTApplicationText.GetUserMessage("TAB_EMAIL");
            xtraTabPage3.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_NO");
            xtraTabPage4.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_EN");
            xtraTabPage5.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_SE");
            xtraTabPage6.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_DE");
            xtraTabPage7.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_ES");
            xtraTabPage8.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_FR");
            xtraTabPage9.Text = cJTApplicationText.GetUserMessage("EMAIL_CONFIGSETUP");

            // The no page uses the WO-specific keys for its exec labels, while the en labels use
            // the shared LAB_BODYEXEC and LAB_SUBEXEC keys.
            lab_bodyexec_no.Text = cJTApplicationText.GetUserMessage("LAB_BODYEXECWO");
            lab_subexec_no.Text = cJTApplicationText.GetUserMessage("LAB_SUBEXECWO");
            group_exec_no.Text = cJTApplicationText.GetUserMessage("GRP_EXECEMAIL");
            lab_docalertbody.Text = cJTApplicationText.GetUserMessage("LAB_BODYEXEC");
            lab_docalertsub.Text = cJTApplicationText.GetUserMessage("LAB_SUBEXEC");
            group_docalert.Text = cJTApplicationText.GetUserMessage("GRP_DOCALERT");
            lab_bodyexec_en.Text = cJTApplicationText.GetUserMessage("LAB_BODYEXEC");
            lab_subexec_en.Text = cJTApplicationText.GetUserMessage("LAB_SUBEXEC");
            group_exec_en.Text = cJTApplicationText.GetUserMessage("GRP_EXECEMAIL");
            lab_docalertbody_en.Text = cJTApplicationText.GetUserMessage("LAB_BODYEXEC");
            lab_docalertsub_en.Text = cJTApplicationText.GetUserMessage("LAB_SUBEXEC");
            group_docalert_en.Text = cJTApplicationText.GetUserMessage("GRP_DOCALERT");
        }
        /// <summary>
        /// Radio groups bind EditValue to the stored item values, such as CLIENT, CLICKONCE and
        /// TERMSERV for inst_type. Those strings are what is saved in the database. All bindings
        /// point at the single row of jtexternalsetup.
        /// </summary>
        private void SetDataBinding()
        {
            // Binding through the data set with a table.column path makes these editors share the
            // binding manager that SaveData ends with BindingContext[ds_mailsetup,
            // "jtexternalsetup"].
            radio_insttype.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.inst_type");
            text_clickurl.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.clickonceurl");
            // simpleButton1_Click writes into memo_rdpfile, and through this binding the text
            // reaches rdpfile when SaveData ends the current edit.
            memo_rdpfile.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.rdpfile");
            radio_emailtype.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_sendtype");
            radio_fromaddresstype.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_fromaddresstype");
            txb_mail_fromaddress.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_fromaddress");
            txb_mail_fromname.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_fromname");
            txb_mail_linkurl.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_linkurl");
            // Only the no and en exec and docalert texts have editors. The other language columns
            // and all info columns are loaded and saved with whatever values they already hold.
            txb_subexec_no.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.subjecttext_exec_no");
            memo_bodyexec_no.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.bodytext_exec_no");
            txb_docalertsub.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.subjecttext_docalert_no");
            memo_docalertbody.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.bodytext_docalert_no");
            txb_subexec_en.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.subjecttext_exec_en");
            memo_bodyexec_en.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.bodytext_exec_en");
            txb_docalertsub_en.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.subjecttext_docalert_en");
            memo_docalertbody_en.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.bodytext_docalert_en");
        }
        #endregion
        #region Event handling
        /// <summary>
        /// Returns the chosen path, or the word cancel when the dialog is dismissed. The caller
        /// screens the result with File.Exists.
        /// </summary>
        private string OpenRDPFile()
        {
            OpenFileDialog fileDialogemail = new System.Windows.Forms.OpenFileDialog();
            // The filter shows only files with the .rdp extension.
            fileDialogemail.Filter = "RDP files (*.rdp)|*.rdp";
            fileDialogemail.Multiselect = false;
            if (fileDialogemail.ShowDialog() == DialogResult.OK)
            {
                string s_attachfile = fileDialogemail.FileName;
                return s_attachfile;
            }
            else
            {
                fileDialogemail.Dispose();
                fileDialogemail = null;
                // The caller passes this word to File.Exists, which is false unless a file named
                // cancel exists in the current directory.
                string s_attachfile = "cancel";
                return s_attachfile;
            }
        }
        /// <summary>
        /// Reads the file line by line and joins the lines with CRLF, so line endings come out
        /// uniform and any trailing newline is dropped. For example, a file with "a\nb\n" becomes
        /// "a\r\nb". The result goes into the bound memo and is saved with the settings row.
        /// </summary>
        private void simpleButton1_Click(object sender, System.EventArgs e)
        {
            string s_filename = OpenRDPFile();
            if (File.Exists(s_filename))
            {
                string s_filecontent = "";
                // using closes the reader even when a read throws.
                using (StreamReader sr = File.OpenText(s_filename))
                {
                    string s = "";
                    while ((s = sr.ReadLine()) != null)
                    {
                        // Leading empty lines are lost because no separator is added while the
                        // result is still empty: a file holding "\nx" becomes "x".
                        if (s_filecontent.Length > 0)
                        {
                            s_filecontent = s_filecontent + "\r\n" + s;
                        }
                        else
                        {
                            s_filecontent = s;
                        }
                    }
                }
                memo_rdpfile.EditValue = s_filecontent;
            }
        }
        /// <summary>
        /// SaveData catches its own errors, so ResetSetup runs even when saving has shown an error
        /// message.
        /// </summary>
        public void Save()
        {
            SaveData();
            cJTMailMessage.ResetSetup();
        }
        private void btn_save_Click(object sender, System.EventArgs e)
        {
            // The button and outside callers share the same Save path, so both reset the mail
            // setup afterwards.
            Save();
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so the null check skips it.
			// base.Dispose still disposes the child controls, including the grid panels.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.group_inst = new DevExpress.XtraEditors.GroupControl();
            this.btn_fetchrdp = new DevExpress.XtraEditors.SimpleButton();
            this.text_clickurl = new DevExpress.XtraEditors.TextEdit();
            this.lab_clickoncepath = new DevExpress.XtraEditors.LabelControl();
            this.lab_rdpfile = new DevExpress.XtraEditors.LabelControl();
            this.memo_rdpfile = new DevExpress.XtraEditors.MemoEdit();
            this.lab_insttype = new DevExpress.XtraEditors.LabelControl();
            this.radio_insttype = new DevExpress.XtraEditors.RadioGroup();
            this.xtraTabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.lab_mailfromname = new DevExpress.XtraEditors.LabelControl();
            this.txb_mail_fromname = new DevExpress.XtraEditors.TextEdit();
            this.lab_maillinkurl = new DevExpress.XtraEditors.LabelControl();
            this.txb_mail_linkurl = new DevExpress.XtraEditors.TextEdit();
            this.lab_fromaddresstype = new DevExpress.XtraEditors.LabelControl();
            this.lab_mailfromaddress = new DevExpress.XtraEditors.LabelControl();
            this.txb_mail_fromaddress = new DevExpress.XtraEditors.TextEdit();
            this.radio_fromaddresstype = new DevExpress.XtraEditors.RadioGroup();           
            this.lab_emailtype = new DevExpress.XtraEditors.LabelControl();
            this.radio_emailtype = new DevExpress.XtraEditors.RadioGroup();
            this.xtraTabPage3 = new DevExpress.XtraTab.XtraTabPage();
            this.group_docalert = new DevExpress.XtraEditors.GroupControl();
            this.lab_docalertbody = new DevExpress.XtraEditors.LabelControl();
            this.lab_docalertsub = new DevExpress.XtraEditors.LabelControl();
            this.txb_docalertsub = new DevExpress.XtraEditors.TextEdit();
            this.memo_docalertbody = new DevExpress.XtraEditors.MemoEdit();
            this.group_exec_no = new DevExpress.XtraEditors.GroupControl();
            this.lab_bodyexec_no = new DevExpress.XtraEditors.LabelControl();
            this.lab_subexec_no = new DevExpress.XtraEditors.LabelControl();
            this.txb_subexec_no = new DevExpress.XtraEditors.TextEdit();
            this.memo_bodyexec_no = new DevExpress.XtraEditors.MemoEdit();
            this.xtraTabPage4 = new DevExpress.XtraTab.XtraTabPage();
            this.group_docalert_en = new DevExpress.XtraEditors.GroupControl();
            this.lab_docalertbody_en = new DevExpress.XtraEditors.LabelControl();
            this.lab_docalertsub_en = new DevExpress.XtraEditors.LabelControl();
            this.txb_docalertsub_en = new DevExpress.XtraEditors.TextEdit();
            this.memo_docalertbody_en = new DevExpress.XtraEditors.MemoEdit();
            this.group_exec_en = new DevExpress.XtraEditors.GroupControl();
            this.lab_bodyexec_en = new DevExpress.XtraEditors.LabelControl();
            this.lab_subexec_en = new DevExpress.XtraEditors.LabelControl();
            this.txb_subexec_en = new DevExpress.XtraEditors.TextEdit();
            this.memo_bodyexec_en = new DevExpress.XtraEditors.MemoEdit();
            this.xtraTabPage5 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage6 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage7 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage8 = new DevExpress.XtraTab.XtraTabPage();
            this.xtraTabPage9 = new DevExpress.XtraTab.XtraTabPage();
            this.group_docalert_es = new DevExpress.XtraEditors.GroupControl();
            this.lab_docalertbody_es = new DevExpress.XtraEditors.LabelControl();
            this.lab_docalertsub_es = new DevExpress.XtraEditors.LabelControl();
            this.txb_docalertsub_es = new DevExpress.XtraEditors.TextEdit();
            this.memo_docalertbody_es = new DevExpress.XtraEditors.MemoEdit();
            this.group_exec_es = new DevExpress.XtraEditors.GroupControl();
            this.lab_bodyexec_es = new DevExpress.XtraEditors.LabelControl();
            this.lab_subexec_es = new DevExpress.XtraEditors.LabelControl();
            this.txb_subexec_es = new DevExpress.XtraEditors.TextEdit();
            this.memo_bodyexec_es = new DevExpress.XtraEditors.MemoEdit();
            this.btn_save = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.textEdit2 = new DevExpress.XtraEditors.TextEdit();
            this.memoEdit2 = new DevExpress.XtraEditors.MemoEdit();            
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.group_inst)).BeginInit();
            this.group_inst.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.text_clickurl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_rdpfile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_insttype.Properties)).BeginInit();
            this.xtraTabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_mail_fromname.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_mail_linkurl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_mail_fromaddress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_fromaddresstype.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_emailtype.Properties)).BeginInit();
            this.xtraTabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.group_docalert)).BeginInit();
            this.group_docalert.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_docalertsub.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_docalertbody.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.group_exec_no)).BeginInit();
            this.group_exec_no.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_subexec_no.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_bodyexec_no.Properties)).BeginInit();
            this.xtraTabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.group_docalert_en)).BeginInit();
            this.group_docalert_en.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_docalertsub_en.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_docalertbody_en.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.group_exec_en)).BeginInit();
            this.group_exec_en.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_subexec_en.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_bodyexec_en.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.group_docalert_es)).BeginInit();
            this.group_docalert_es.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_docalertsub_es.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_docalertbody_es.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.group_exec_es)).BeginInit();
            this.group_exec_es.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_subexec_es.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_bodyexec_es.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.Size = new System.Drawing.Size(1000, 710);
            this.xtraTabControl1.TabIndex = 2;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.xtraTabPage2,
            this.xtraTabPage3,
            this.xtraTabPage4,
            this.xtraTabPage5,
            this.xtraTabPage6,
            this.xtraTabPage7,
            this.xtraTabPage8,
            this.xtraTabPage9});
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.group_inst);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(994, 682);
            this.xtraTabPage1.Text = "Installasjon og oppstart av ISY DravoRia";
            // 
            // group_inst
            // 
            this.group_inst.Controls.Add(this.btn_fetchrdp);
            this.group_inst.Controls.Add(this.text_clickurl);
            this.group_inst.Controls.Add(this.lab_clickoncepath);
            this.group_inst.Controls.Add(this.lab_rdpfile);
            this.group_inst.Controls.Add(this.memo_rdpfile);
            this.group_inst.Controls.Add(this.lab_insttype);
            this.group_inst.Controls.Add(this.radio_insttype);
            this.group_inst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.group_inst.Location = new System.Drawing.Point(0, 0);
            this.group_inst.Name = "group_inst";
            this.group_inst.Size = new System.Drawing.Size(994, 682);
            this.group_inst.TabIndex = 2;
            // 
            // btn_fetchrdp
            // 
            this.btn_fetchrdp.Location = new System.Drawing.Point(450, 630);
            this.btn_fetchrdp.Name = "btn_fetchrdp";
            this.btn_fetchrdp.Size = new System.Drawing.Size(300, 30);
            this.btn_fetchrdp.TabIndex = 7;
            this.btn_fetchrdp.Text = "Hent rdp-fil";
            this.btn_fetchrdp.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // text_clickurl
            // 
            this.text_clickurl.Location = new System.Drawing.Point(250, 50);
            this.text_clickurl.Name = "text_clickurl";
            this.text_clickurl.Size = new System.Drawing.Size(700, 20);
            this.text_clickurl.TabIndex = 6;
            // 
            // lab_clickoncepath
            // 
            this.lab_clickoncepath.Location = new System.Drawing.Point(250, 30);
            this.lab_clickoncepath.Name = "lab_clickoncepath";
            this.lab_clickoncepath.Size = new System.Drawing.Size(245, 13);
            this.lab_clickoncepath.TabIndex = 5;
            this.lab_clickoncepath.Text = "URL for oppstart av ISY DravoRia ved bruk av ClickOnce";
            // 
            // lab_rdpfile
            // 
            this.lab_rdpfile.Location = new System.Drawing.Point(250, 90);
            this.lab_rdpfile.Name = "lab_rdpfile";
            this.lab_rdpfile.Size = new System.Drawing.Size(232, 13);
            this.lab_rdpfile.TabIndex = 4;
            this.lab_rdpfile.Text = "Innhold i rdp-fil bruk for start mot terminalserver";
            // 
            // memo_rdpfile
            // 
            this.memo_rdpfile.Location = new System.Drawing.Point(250, 110);
            this.memo_rdpfile.Name = "memo_rdpfile";
            this.memo_rdpfile.Properties.WordWrap = false;
            this.memo_rdpfile.Size = new System.Drawing.Size(700, 500);
            this.memo_rdpfile.TabIndex = 3;
            // 
            // lab_insttype
            // 
            this.lab_insttype.Location = new System.Drawing.Point(10, 30);
            this.lab_insttype.Name = "lab_insttype";
            this.lab_insttype.Size = new System.Drawing.Size(139, 13);
            this.lab_insttype.TabIndex = 2;
            this.lab_insttype.Text = "Hvordan er ISY DravoRia installert";
            // 
            // radio_insttype
            // 
            this.radio_insttype.Location = new System.Drawing.Point(10, 50);
            this.radio_insttype.Name = "radio_insttype";
            this.radio_insttype.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("CLIENT", "Klientinstallasjon"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("CLICKONCE", "ClickOnce"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("TERMSERV", "Terminalserver")});
            this.radio_insttype.Size = new System.Drawing.Size(200, 90);
            this.radio_insttype.TabIndex = 1;
            // 
            // xtraTabPage2
            // 
            this.xtraTabPage2.Controls.Add(this.groupControl1);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Size = new System.Drawing.Size(994, 682);
            this.xtraTabPage2.Text = "Sending av e-post";
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.lab_mailfromname);
            this.groupControl1.Controls.Add(this.txb_mail_fromname);
            this.groupControl1.Controls.Add(this.lab_maillinkurl);
            this.groupControl1.Controls.Add(this.txb_mail_linkurl);
            this.groupControl1.Controls.Add(this.lab_fromaddresstype);
            this.groupControl1.Controls.Add(this.lab_mailfromaddress);
            this.groupControl1.Controls.Add(this.txb_mail_fromaddress);
            this.groupControl1.Controls.Add(this.radio_fromaddresstype);            
            this.groupControl1.Controls.Add(this.lab_emailtype);
            this.groupControl1.Controls.Add(this.radio_emailtype);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(994, 682);
            this.groupControl1.TabIndex = 1;
            // 
            // lab_mailfromname
            // 
            this.lab_mailfromname.Location = new System.Drawing.Point(10, 300);
            this.lab_mailfromname.Name = "lab_mailfromname";
            this.lab_mailfromname.Size = new System.Drawing.Size(199, 13);
            this.lab_mailfromname.TabIndex = 8;
            this.lab_mailfromname.Text = "Navn ved bruk av felles avsenderadresse";
            // 
            // txb_mail_fromname
            // 
            this.txb_mail_fromname.Location = new System.Drawing.Point(10, 320);
            this.txb_mail_fromname.Name = "txb_mail_fromname";
            this.txb_mail_fromname.Size = new System.Drawing.Size(250, 20);
            this.txb_mail_fromname.TabIndex = 7;
            // 
            // lab_maillinkurl
            // 
            this.lab_maillinkurl.Location = new System.Drawing.Point(10, 360);
            this.lab_maillinkurl.Name = "lab_maillinkurl";
            this.lab_maillinkurl.Size = new System.Drawing.Size(199, 13);
            this.lab_maillinkurl.TabIndex = 8;
            this.lab_maillinkurl.Text = "Navn ved bruk av felles avsenderadresse";
            // 
            // txb_mail_linkurl
            // 
            this.txb_mail_linkurl.Location = new System.Drawing.Point(10, 380);
            this.txb_mail_linkurl.Name = "txb_mail_linkurl";
            this.txb_mail_linkurl.Size = new System.Drawing.Size(250, 20);
            this.txb_mail_linkurl.TabIndex = 7;
            // 
            // lab_fromaddresstype
            // 
            this.lab_fromaddresstype.Location = new System.Drawing.Point(10, 140);
            this.lab_fromaddresstype.Name = "lab_fromaddresstype";
            this.lab_fromaddresstype.Size = new System.Drawing.Size(357, 13);
            this.lab_fromaddresstype.TabIndex = 6;
            this.lab_fromaddresstype.Text = "Adresse som brukes som avsenderadresse ved e-postsending fra ISY DravoRia";
            // 
            // lab_mailfromaddress
            // 
            this.lab_mailfromaddress.Location = new System.Drawing.Point(10, 240);
            this.lab_mailfromaddress.Name = "lab_mailfromaddress";
            this.lab_mailfromaddress.Size = new System.Drawing.Size(213, 13);
            this.lab_mailfromaddress.TabIndex = 5;
            this.lab_mailfromaddress.Text = "Adresse ved bruk av felles avsenderadresse";
            // 
            // txb_mail_fromaddress
            // 
            this.txb_mail_fromaddress.Location = new System.Drawing.Point(10, 260);
            this.txb_mail_fromaddress.Name = "txb_mail_fromaddress";
            this.txb_mail_fromaddress.Size = new System.Drawing.Size(250, 20);
            this.txb_mail_fromaddress.TabIndex = 4;
            // 
            // radio_fromaddresstype
            // 
            this.radio_fromaddresstype.Location = new System.Drawing.Point(10, 160);
            this.radio_fromaddresstype.Name = "radio_fromaddresstype";
            this.radio_fromaddresstype.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("PERSONAL", "Personlig adresse fra innlogget bruker"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("MUTUAL", "Felles adresse")});
            this.radio_fromaddresstype.Size = new System.Drawing.Size(250, 60);
            this.radio_fromaddresstype.TabIndex = 3;
            // 
            // lab_emailtype
            // 
            this.lab_emailtype.Location = new System.Drawing.Point(10, 30);
            this.lab_emailtype.Name = "lab_emailtype";
            this.lab_emailtype.Size = new System.Drawing.Size(191, 13);
            this.lab_emailtype.TabIndex = 2;
            this.lab_emailtype.Text = "Hvordan skal e-post sendes fra ISY DravoRia";
            // 
            // radio_emailtype
            // 
            this.radio_emailtype.Location = new System.Drawing.Point(10, 50);
            this.radio_emailtype.Name = "radio_emailtype";
            this.radio_emailtype.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("MAILTO", "Bruk \"mailto\""),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("AUTOSEND", "Automatisk sending")});
            this.radio_emailtype.Size = new System.Drawing.Size(250, 60);
            this.radio_emailtype.TabIndex = 1;
            // 
            // xtraTabPage3
            // 
            this.xtraTabPage3.Controls.Add(this.group_docalert);
            this.xtraTabPage3.Controls.Add(this.group_exec_no);
            this.xtraTabPage3.Name = "xtraTabPage3";
            this.xtraTabPage3.Size = new System.Drawing.Size(994, 682);
            this.xtraTabPage3.Text = "xtraTabPage3";
            // 
            // group_docalert
            // 
            this.group_docalert.Controls.Add(this.lab_docalertbody);
            this.group_docalert.Controls.Add(this.lab_docalertsub);
            this.group_docalert.Controls.Add(this.txb_docalertsub);
            this.group_docalert.Controls.Add(this.memo_docalertbody);
            this.group_docalert.Location = new System.Drawing.Point(10, 246);
            this.group_docalert.Name = "group_docalert";
            this.group_docalert.Size = new System.Drawing.Size(900, 222);
            this.group_docalert.TabIndex = 2;
            this.group_docalert.Text = "Oppsett av e-post ved varsling av endring for et dokument";
            // 
            // lab_docalertbody
            // 
            this.lab_docalertbody.Location = new System.Drawing.Point(10, 80);
            this.lab_docalertbody.Name = "lab_docalertbody";
            this.lab_docalertbody.Size = new System.Drawing.Size(215, 13);
            this.lab_docalertbody.TabIndex = 4;
            this.lab_docalertbody.Text = "Innhold i e-post ved sending av arbeidsordre";
            // 
            // lab_docalertsub
            // 
            this.lab_docalertsub.Location = new System.Drawing.Point(10, 30);
            this.lab_docalertsub.Name = "lab_docalertsub";
            this.lab_docalertsub.Size = new System.Drawing.Size(214, 13);
            this.lab_docalertsub.TabIndex = 3;
            this.lab_docalertsub.Text = "Emne/overskrift for e-post med arbeidsordre";
            // 
            // txb_docalertsub
            // 
            this.txb_docalertsub.Location = new System.Drawing.Point(10, 50);
            this.txb_docalertsub.Name = "txb_docalertsub";
            this.txb_docalertsub.Size = new System.Drawing.Size(800, 20);
            this.txb_docalertsub.TabIndex = 2;
            // 
            // memo_docalertbody
            // 
            this.memo_docalertbody.Location = new System.Drawing.Point(10, 100);
            this.memo_docalertbody.Name = "memo_docalertbody";
            this.memo_docalertbody.Size = new System.Drawing.Size(800, 100);
            this.memo_docalertbody.TabIndex = 1;
            // 
            // group_exec_no
            // 
            this.group_exec_no.Controls.Add(this.lab_bodyexec_no);
            this.group_exec_no.Controls.Add(this.lab_subexec_no);
            this.group_exec_no.Controls.Add(this.txb_subexec_no);
            this.group_exec_no.Controls.Add(this.memo_bodyexec_no);
            this.group_exec_no.Location = new System.Drawing.Point(10, 10);
            this.group_exec_no.Name = "group_exec_no";
            this.group_exec_no.Size = new System.Drawing.Size(900, 226);
            this.group_exec_no.TabIndex = 1;
            this.group_exec_no.Text = "Oppsett av e-post ved sending av en arbeidsordre";
            // 
            // lab_bodyexec_no
            // 
            this.lab_bodyexec_no.Location = new System.Drawing.Point(10, 80);
            this.lab_bodyexec_no.Name = "lab_bodyexec_no";
            this.lab_bodyexec_no.Size = new System.Drawing.Size(215, 13);
            this.lab_bodyexec_no.TabIndex = 4;
            this.lab_bodyexec_no.Text = "Innhold i e-post ved sending av arbeidsordre";
            // 
            // lab_subexec_no
            // 
            this.lab_subexec_no.Location = new System.Drawing.Point(10, 30);
            this.lab_subexec_no.Name = "lab_subexec_no";
            this.lab_subexec_no.Size = new System.Drawing.Size(214, 13);
            this.lab_subexec_no.TabIndex = 3;
            this.lab_subexec_no.Text = "Emne/overskrift for e-post med arbeidsordre";
            // 
            // txb_subexec_no
            // 
            this.txb_subexec_no.Location = new System.Drawing.Point(10, 50);
            this.txb_subexec_no.Name = "txb_subexec_no";
            this.txb_subexec_no.Size = new System.Drawing.Size(800, 20);
            this.txb_subexec_no.TabIndex = 2;
            // 
            // memo_bodyexec_no
            // 
            this.memo_bodyexec_no.Location = new System.Drawing.Point(10, 100);
            this.memo_bodyexec_no.Name = "memo_bodyexec_no";
            this.memo_bodyexec_no.Size = new System.Drawing.Size(800, 100);
            this.memo_bodyexec_no.TabIndex = 1;
            // 
            // xtraTabPage4
            // 
            this.xtraTabPage4.Controls.Add(this.group_docalert_en);
            this.xtraTabPage4.Controls.Add(this.group_exec_en);
            this.xtraTabPage4.Name = "xtraTabPage4";
            this.xtraTabPage4.Size = new System.Drawing.Size(994, 682);
            this.xtraTabPage4.Text = "xtraTabPage4";
            // 
            // group_docalert_en
            // 
            this.group_docalert_en.Controls.Add(this.lab_docalertbody_en);
            this.group_docalert_en.Controls.Add(this.lab_docalertsub_en);
            this.group_docalert_en.Controls.Add(this.txb_docalertsub_en);
            this.group_docalert_en.Controls.Add(this.memo_docalertbody_en);
            this.group_docalert_en.Location = new System.Drawing.Point(10, 330);
            this.group_docalert_en.Name = "group_docalert_en";
            this.group_docalert_en.Size = new System.Drawing.Size(900, 300);
            this.group_docalert_en.TabIndex = 4;
            this.group_docalert_en.Text = "Oppsett av e-post ved varsling av endring for et dokument";
            // 
            // lab_docalertbody_en
            // 
            this.lab_docalertbody_en.Location = new System.Drawing.Point(10, 80);
            this.lab_docalertbody_en.Name = "lab_docalertbody_en";
            this.lab_docalertbody_en.Size = new System.Drawing.Size(215, 13);
            this.lab_docalertbody_en.TabIndex = 4;
            this.lab_docalertbody_en.Text = "Innhold i e-post ved sending av arbeidsordre";
            // 
            // lab_docalertsub_en
            // 
            this.lab_docalertsub_en.Location = new System.Drawing.Point(10, 30);
            this.lab_docalertsub_en.Name = "lab_docalertsub_en";
            this.lab_docalertsub_en.Size = new System.Drawing.Size(214, 13);
            this.lab_docalertsub_en.TabIndex = 3;
            this.lab_docalertsub_en.Text = "Emne/overskrift for e-post med arbeidsordre";
            // 
            // txb_docalertsub_en
            // 
            this.txb_docalertsub_en.Location = new System.Drawing.Point(10, 50);
            this.txb_docalertsub_en.Name = "txb_docalertsub_en";
            this.txb_docalertsub_en.Size = new System.Drawing.Size(800, 20);
            this.txb_docalertsub_en.TabIndex = 2;
            // 
            // memo_docalertbody_en
            // 
            this.memo_docalertbody_en.Location = new System.Drawing.Point(10, 100);
            this.memo_docalertbody_en.Name = "memo_docalertbody_en";
            this.memo_docalertbody_en.Size = new System.Drawing.Size(800, 100);
            this.memo_docalertbody_en.TabIndex = 1;
            // 
            // group_exec_en
            // 
            this.group_exec_en.Controls.Add(this.lab_bodyexec_en);
            this.group_exec_en.Controls.Add(this.lab_subexec_en);
            this.group_exec_en.Controls.Add(this.txb_subexec_en);
            this.group_exec_en.Controls.Add(this.memo_bodyexec_en);
            this.group_exec_en.Location = new System.Drawing.Point(10, 10);
            this.group_exec_en.Name = "group_exec_en";
            this.group_exec_en.Size = new System.Drawing.Size(900, 300);
            this.group_exec_en.TabIndex = 3;
            this.group_exec_en.Text = "Oppsett av e-post ved sending av en arbeidsordre";
            // 
            // lab_bodyexec_en
            // 
            this.lab_bodyexec_en.Location = new System.Drawing.Point(10, 80);
            this.lab_bodyexec_en.Name = "lab_bodyexec_en";
            this.lab_bodyexec_en.Size = new System.Drawing.Size(215, 13);
            this.lab_bodyexec_en.TabIndex = 4;
            this.lab_bodyexec_en.Text = "Innhold i e-post ved sending av arbeidsordre";
            // 
            // lab_subexec_en
            // 
            this.lab_subexec_en.Location = new System.Drawing.Point(10, 30);
            this.lab_subexec_en.Name = "lab_subexec_en";
            this.lab_subexec_en.Size = new System.Drawing.Size(214, 13);
            this.lab_subexec_en.TabIndex = 3;
            this.lab_subexec_en.Text = "Emne/overskrift for e-post med arbeidsordre";
            // 
            // txb_subexec_en
            // 
            this.txb_subexec_en.Location = new System.Drawing.Point(10, 50);
            this.txb_subexec_en.Name = "txb_subexec_en";
            this.txb_subexec_en.Size = new System.Drawing.Size(800, 20);
            this.txb_subexec_en.TabIndex = 2;
            // 
            // memo_bodyexec_en
            // 
            this.memo_bodyexec_en.Location = new System.Drawing.Point(10, 100);
            this.memo_bodyexec_en.Name = "memo_bodyexec_en";
            this.memo_bodyexec_en.Size = new System.Drawing.Size(800, 100);
            this.memo_bodyexec_en.TabIndex = 1;
            // 
            // xtraTabPage5
            // 
            this.xtraTabPage5.Name = "xtraTabPage5";
            this.xtraTabPage5.PageVisible = false;
            this.xtraTabPage5.Size = new System.Drawing.Size(994, 682);
            this.xtraTabPage5.Text = "xtraTabPage5";
            // 
            // xtraTabPage6
            // 
            this.xtraTabPage6.Name = "xtraTabPage6";
            this.xtraTabPage6.PageVisible = false;
            this.xtraTabPage6.Size = new System.Drawing.Size(994, 682);
            this.xtraTabPage6.Text = "xtraTabPage6";
            // 
            // xtraTabPage7
            // 
            this.xtraTabPage7.Name = "xtraTabPage7";
            this.xtraTabPage7.PageVisible = false;
            this.xtraTabPage7.Size = new System.Drawing.Size(994, 682);
            this.xtraTabPage7.Text = "xtraTabPage7";
            // 
            // xtraTabPage8
            // 
            this.xtraTabPage8.Name = "xtraTabPage8";
            this.xtraTabPage8.PageVisible = false;
            this.xtraTabPage8.Size = new System.Drawing.Size(994, 682);
            this.xtraTabPage8.Text = "xtraTabPage8";
            // 
            // xtraTabPage9
            // 
            this.xtraTabPage9.Name = "xtraTabPage9";
            this.xtraTabPage9.Size = new System.Drawing.Size(994, 682);
            this.xtraTabPage9.Text = "xtraTabPage9";
            // 
            // group_docalert_es
            // 
            this.group_docalert_es.Controls.Add(this.lab_docalertbody_es);
            this.group_docalert_es.Controls.Add(this.lab_docalertsub_es);
            this.group_docalert_es.Controls.Add(this.txb_docalertsub_es);
            this.group_docalert_es.Controls.Add(this.memo_docalertbody_es);
            this.group_docalert_es.Location = new System.Drawing.Point(10, 330);
            this.group_docalert_es.Name = "group_docalert_es";
            this.group_docalert_es.Size = new System.Drawing.Size(900, 300);
            this.group_docalert_es.TabIndex = 4;
            this.group_docalert_es.Text = "Oppsett av e-post ved varsling av endring for et dokument";
            // 
            // lab_docalertbody_es
            // 
            this.lab_docalertbody_es.Location = new System.Drawing.Point(10, 80);
            this.lab_docalertbody_es.Name = "lab_docalertbody_es";
            this.lab_docalertbody_es.Size = new System.Drawing.Size(215, 13);
            this.lab_docalertbody_es.TabIndex = 4;
            this.lab_docalertbody_es.Text = "Innhold i e-post ved sending av arbeidsordre";
            // 
            // lab_docalertsub_es
            // 
            this.lab_docalertsub_es.Location = new System.Drawing.Point(10, 30);
            this.lab_docalertsub_es.Name = "lab_docalertsub_es";
            this.lab_docalertsub_es.Size = new System.Drawing.Size(214, 13);
            this.lab_docalertsub_es.TabIndex = 3;
            this.lab_docalertsub_es.Text = "Emne/overskrift for e-post med arbeidsordre";
            // 
            // txb_docalertsub_es
            // 
            this.txb_docalertsub_es.Location = new System.Drawing.Point(10, 50);
            this.txb_docalertsub_es.Name = "txb_docalertsub_es";
            this.txb_docalertsub_es.Size = new System.Drawing.Size(800, 20);
            this.txb_docalertsub_es.TabIndex = 2;
            // 
            // memo_docalertbody_es
            // 
            this.memo_docalertbody_es.Location = new System.Drawing.Point(10, 100);
            this.memo_docalertbody_es.Name = "memo_docalertbody_es";
            this.memo_docalertbody_es.Size = new System.Drawing.Size(800, 100);
            this.memo_docalertbody_es.TabIndex = 1;
            // 
            // group_exec_es
            // 
            this.group_exec_es.Controls.Add(this.lab_bodyexec_es);
            this.group_exec_es.Controls.Add(this.lab_subexec_es);
            this.group_exec_es.Controls.Add(this.txb_subexec_es);
            this.group_exec_es.Controls.Add(this.memo_bodyexec_es);
            this.group_exec_es.Location = new System.Drawing.Point(10, 10);
            this.group_exec_es.Name = "group_exec_es";
            this.group_exec_es.Size = new System.Drawing.Size(900, 300);
            this.group_exec_es.TabIndex = 3;
            this.group_exec_es.Text = "Oppsett av e-post ved sending av en arbeidsordre";
            // 
            // lab_bodyexec_es
            // 
            this.lab_bodyexec_es.Location = new System.Drawing.Point(10, 80);
            this.lab_bodyexec_es.Name = "lab_bodyexec_es";
            this.lab_bodyexec_es.Size = new System.Drawing.Size(215, 13);
            this.lab_bodyexec_es.TabIndex = 4;
            this.lab_bodyexec_es.Text = "Innhold i e-post ved sending av arbeidsordre";
            // 
            // lab_subexec_es
            // 
            this.lab_subexec_es.Location = new System.Drawing.Point(10, 30);
            this.lab_subexec_es.Name = "lab_subexec_es";
            this.lab_subexec_es.Size = new System.Drawing.Size(214, 13);
            this.lab_subexec_es.TabIndex = 3;
            this.lab_subexec_es.Text = "Emne/overskrift for e-post med arbeidsordre";
            // 
            // txb_subexec_es
            // 
            this.txb_subexec_es.Location = new System.Drawing.Point(10, 50);
            this.txb_subexec_es.Name = "txb_subexec_es";
            this.txb_subexec_es.Size = new System.Drawing.Size(800, 20);
            this.txb_subexec_es.TabIndex = 2;
            // 
            // memo_bodyexec_es
            // 
            this.memo_bodyexec_es.Location = new System.Drawing.Point(10, 100);
            this.memo_bodyexec_es.Name = "memo_bodyexec_es";
            this.memo_bodyexec_es.Size = new System.Drawing.Size(800, 100);
            this.memo_bodyexec_es.TabIndex = 1;
            // 
            // btn_save
            // 
            this.btn_save.Location = new System.Drawing.Point(23, 730);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(100, 30);
            this.btn_save.TabIndex = 4;
            this.btn_save.Text = "Lagre";
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(10, 80);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(215, 13);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Innhold i e-post ved sending av arbeidsordre";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(10, 30);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(214, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Emne/overskrift for e-post med arbeidsordre";
            // 
            // textEdit1
            // 
            this.textEdit1.Location = new System.Drawing.Point(10, 50);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(800, 20);
            this.textEdit1.TabIndex = 2;
            // 
            // memoEdit1
            // 
            this.memoEdit1.Location = new System.Drawing.Point(10, 100);
            this.memoEdit1.Name = "memoEdit1";
            this.memoEdit1.Size = new System.Drawing.Size(800, 100);
            this.memoEdit1.TabIndex = 1;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(10, 80);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(215, 13);
            this.labelControl3.TabIndex = 4;
            this.labelControl3.Text = "Innhold i e-post ved sending av arbeidsordre";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(10, 30);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(214, 13);
            this.labelControl4.TabIndex = 3;
            this.labelControl4.Text = "Emne/overskrift for e-post med arbeidsordre";
            // 
            // textEdit2
            // 
            this.textEdit2.Location = new System.Drawing.Point(10, 50);
            this.textEdit2.Name = "textEdit2";
            this.textEdit2.Size = new System.Drawing.Size(800, 20);
            this.textEdit2.TabIndex = 2;
            // 
            // memoEdit2
            // 
            this.memoEdit2.Location = new System.Drawing.Point(10, 100);
            this.memoEdit2.Name = "memoEdit2";
            this.memoEdit2.Size = new System.Drawing.Size(800, 100);
            this.memoEdit2.TabIndex = 1;
            // 
            // cJTMailSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_save);
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "cJTMailSetup";
            this.Size = new System.Drawing.Size(1092, 816);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.group_inst)).EndInit();
            this.group_inst.ResumeLayout(false);
            this.group_inst.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.text_clickurl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_rdpfile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_insttype.Properties)).EndInit();
            this.xtraTabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_mail_fromname.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_mail_linkurl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_mail_fromaddress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_fromaddresstype.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_emailtype.Properties)).EndInit();
            this.xtraTabPage3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.group_docalert)).EndInit();
            this.group_docalert.ResumeLayout(false);
            this.group_docalert.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_docalertsub.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_docalertbody.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.group_exec_no)).EndInit();
            this.group_exec_no.ResumeLayout(false);
            this.group_exec_no.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_subexec_no.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_bodyexec_no.Properties)).EndInit();
            this.xtraTabPage4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.group_docalert_en)).EndInit();
            this.group_docalert_en.ResumeLayout(false);
            this.group_docalert_en.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_docalertsub_en.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_docalertbody_en.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.group_exec_en)).EndInit();
            this.group_exec_en.ResumeLayout(false);
            this.group_exec_en.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_subexec_en.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_bodyexec_en.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.group_docalert_es)).EndInit();
            this.group_docalert_es.ResumeLayout(false);
            this.group_docalert_es.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_docalertsub_es.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_docalertbody_es.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.group_exec_es)).EndInit();
            this.group_exec_es.ResumeLayout(false);
            this.group_exec_es.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txb_subexec_es.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memo_bodyexec_es.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit2.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
