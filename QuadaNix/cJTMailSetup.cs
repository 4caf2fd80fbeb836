/*
 * Edits the settings row and the notification rules, from load to save. The constructor calls
 * GetData to build the typed tables and fill them. It then builds the form, the four grids and the
 * localized texts, and binds the editors last. Save posts open grid edits. SaveData then writes
 * the settings row and each category table through one shared handler: before each write, a
 * Set_*_Command method puts the SQL and its positional parameters on the handler, then
 * UpdateTable, InsertIntoTable or DeleteFromTable runs. New grid rows take their id from the
 * shared i_maxID counter, and the installation tab's button reads an RDP file into the bound memo.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using CommonLibraries.DatabaseManager;
using ElneRel;
using FDVLib;
using FDVSQL;
using FDVUserMessage;

namespace QuadaNix
{
    /// <summary>
    /// Settings screen for installation type, e-mail sending and notification rules. It holds one
    /// DataSet with the single-row jtexternalsetup table and four views of emailnotifications, one
    /// per category (WO, DE, NC, LEASE). All are bound to editors or grids and written back in
    /// Save.
    /// </summary>
    public class cJTMailSetup : cForm
    {
        /// <summary>
        /// The database handler is supplied by the caller. Every read and every command built below
        /// runs through it.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
        /// <summary>
        /// Holds five tables, looked up by name in SaveData, the grid handlers and the bindings.
        /// jtexternalsetup is also read by index 0 in GetData. CreateDataSet assigns a new instance
        /// each time it runs, so it must run before anything is bound to this field.
        /// </summary>
        private DataSet ds_mailsetup;
        /// <summary>
        /// All four grids stay null until CreateGridControls runs in the constructor.
        /// SetupGridControls checks each one for null, but PostChangesInGrids calls them directly,
        /// so Save expects the constructor to have finished.
        /// </summary>
        private cJTDetailGridControl gridWOemails, gridDEemails, gridNCemails, gridLEASEemails;
        /// <summary>
        /// This is the next id to hand out for a new emailnotifications row. It is shared by all
        /// four category grids because they write to the same table. Sharing it keeps ids unique
        /// across categories within one session.
        /// </summary>
        private int i_maxID;
        /// <summary>
        /// True when jtexternalsetup already had a row at load time. SaveData uses it to choose
        /// between an UPDATE and an INSERT for the single settings row.
        /// </summary>
        private bool b_setupdataexists;

        /// <summary>
        /// This is the unfiltered column list for emailnotifications. GetData builds its own
        /// per-category selects with the same columns plus a category filter.
        /// </summary>
        public const string sel_emailnotifications = "select id, category, auto, status, approval, to_person, to_addresses, to_department, to_arbeidsgruppe, epostmottakere, cc_person, cc_department,"
                                      + " cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr,"
                                      + " body_no, body_en, body_se, body_es, body_dk, body_de, body_fr"
                                      + " from emailnotifications";

        /// <summary>
        /// Dispose frees this container when it is set. InitializeComponent below does not assign
        /// it, so it stays null and Dispose only calls the base.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Hosts ten pages in this order: installation, mail sending, the no texts, the en texts,
        /// four pages with PageVisible false, then the two notification grid pages.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        /// <summary>
        /// Docked to fill page 1. It holds the installation type radio group, the ClickOnce URL
        /// box, the RDP memo and the button that loads an RDP file.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl group_inst;
        private DevExpress.XtraEditors.SimpleButton btn_fetchrdp;
        /// <summary>
        /// Bound to clickonceurl. The parameter width for that column is 2000 characters in both
        /// jtexternalsetup commands.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit text_clickurl;
        private DevExpress.XtraEditors.LabelControl lab_clickoncepath;
        private DevExpress.XtraEditors.LabelControl lab_rdpfile;
        /// <summary>
        /// WordWrap is off, so each line of a loaded RDP file shows on its own row. The memo is
        /// bound to rdpfile, whose parameter width is 4000 characters.
        /// </summary>
        private DevExpress.XtraEditors.MemoEdit memo_rdpfile;
        private DevExpress.XtraEditors.LabelControl lab_insttype;
        /// <summary>
        /// The item values CLIENT, CLICKONCE and TERMSERV are what the binding writes to inst_type.
        /// The descriptions are only captions, and SetPromptTexts replaces them.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radio_insttype;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage2;
        /// <summary>
        /// Docked to fill page 2. It holds the send type, the sender address type and the three
        /// mail text boxes with their labels.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.LabelControl lab_emailtype;
        /// <summary>
        /// The item values INGEN and AUTOSEND go to mail_sendtype through the binding. Both fit the
        /// 10-character parameter width.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radio_emailtype;
        /// <summary>
        /// The item values PERSONAL and MUTUAL go to mail_fromaddresstype through the binding.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radio_fromaddresstype;
        private DevExpress.XtraEditors.LabelControl lab_mailfromname;
        /// <summary>
        /// Bound to mail_fromname. Both jtexternalsetup commands allow 255 characters for it.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txb_mail_fromname;
        /// <summary>
        /// The designer gives this label the same text as lab_mailfromname. SetPromptTexts
        /// overwrites it with the LAB_MAILLINKURL message, so the user does not see the designer
        /// text.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl lab_maillinkurl;
        private DevExpress.XtraEditors.TextEdit txb_mail_linkurl;
        private DevExpress.XtraEditors.LabelControl lab_fromaddresstype;
        private DevExpress.XtraEditors.LabelControl lab_mailfromaddress;
        /// <summary>
        /// Bound to mail_fromaddress, with a parameter width of 255 characters.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txb_mail_fromaddress;
        /// <summary>
        /// Pages 3 and 4 hold the editors for the no and en columns. Pages 5 to 8 are hidden and
        /// hold no controls.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage xtraTabPage3;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage4;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage5;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage6;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage7;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage8;
        /// <summary>
        /// Sits at the top of page 3 and holds the exec subject and body for no. It is 226 high
        /// from y = 10, so it ends at 236, and group_docalert starts 10 pixels lower at y = 246.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl group_exec_no;
        private DevExpress.XtraEditors.MemoEdit memo_bodyexec_no;
        private DevExpress.XtraEditors.LabelControl lab_subexec_no;
        private DevExpress.XtraEditors.TextEdit txb_subexec_no;
        private DevExpress.XtraEditors.LabelControl lab_bodyexec_no;
        /// <summary>
        /// Holds the docalert subject and body for no, below group_exec_no on page 3.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl group_docalert;
        private DevExpress.XtraEditors.LabelControl lab_docalertbody;
        private DevExpress.XtraEditors.LabelControl lab_docalertsub;
        private DevExpress.XtraEditors.TextEdit txb_docalertsub;
        private DevExpress.XtraEditors.MemoEdit memo_docalertbody;
        /// <summary>
        /// Holds the docalert subject and body for en on page 4. group_exec_en runs from y = 10 to
        /// 310, and this box starts at y = 330.
        /// </summary>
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
        /// Pages 9 and 10 start empty. CreateGridControls adds the WO, DE and NC grids to page 9
        /// and the LEASE grid to page 10.
        /// </summary>
        private DevExpress.XtraTab.XtraTabPage xtraTabPage9;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage10;

        #region Update for emailnotifications

        /// <summary>
        /// Deletes one notification row by id. The single parameter binds the id of each row marked
        /// Deleted when DeleteFromTable runs.
        /// </summary>
        private void Set_emailnotifications_DeleteCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
          try
          {
            const string sql = "Delete from emailnotifications where id = ?";
            // The first argument of NewParameter, "Delete", ties the parameter to the command
            // created here. The insert and update methods use "Insert" and "Update" the same way.
            conn.NewDeleteCommand(sql);

            // This is the only positional placeholder. Its name must match the DataTable column
            // "id" so the value comes from the deleted row.
            conn.NewParameter("Delete", "id", "int", 0);
          }
          catch (System.Exception)
          {
          }
        }

        /// <summary>
        /// Builds the INSERT for new notification rows. Parameters are positional, so they must be
        /// added in exactly the order of the column list in the SQL text.
        /// </summary>
        private void Set_emailnotifications_InsertCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
          try
          {
            // There are 28 columns and 28 placeholders. Adding a column means adding one name
            // here, one "?" and one NewParameter call at the same position.
            const string sql = "Insert into emailnotifications"
               + " (id, category, auto, status, approval, to_person, to_addresses, to_department, to_arbeidsgruppe, cc_person, cc_department,"
               + " cc_arbeidsgruppe, epostmottakere, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr,"
               + " body_no, body_en, body_se, body_es, body_dk, body_de, body_fr)"
                + "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            // The command is created first because the NewParameter calls after it are appended in
            // call order. That call order is the order in which the placeholders are filled.
            conn.NewInsertCommand(sql);

            // The id has no size because it is an int. It comes from i_maxID, set when the row was
            // created in the grid handler.
            conn.NewParameter("Insert", "id", "int", 0);
            // Category holds WO, DE, NC or LEASE. Width 10 fits "LEASE", the longest of the four.
            conn.NewParameter("Insert", "category", "varchar2", 10);
            // Auto is a one-character flag. The grid handlers seed it with "N", or "J" for lease
            // rows.
            conn.NewParameter("Insert", "auto", "varchar2", 1);
            // Status and approval allow up to 10 characters each, in both this command and the
            // update.
            conn.NewParameter("Insert", "status", "varchar2", 10);
            conn.NewParameter("Insert", "approval", "varchar2", 10);
            // Person and department names allow 60 characters, and the arbeidsgruppe fields allow
            // 10. The cc fields further down use the same widths as their to counterparts.
            conn.NewParameter("Insert", "to_person", "varchar2", 60);
            // This is the free-text recipient list. It is wider (512) than the single person or
            // department fields (60).
            conn.NewParameter("Insert", "to_addresses", "varchar2", 512);
            conn.NewParameter("Insert", "to_department", "varchar2", 60);
            conn.NewParameter("Insert", "to_arbeidsgruppe", "varchar2", 10);
            // From here the order follows this statement's column list, where cc_person comes
            // before epostmottakere. The select in GetData lists epostmottakere earlier. That
            // difference does not matter, because the parameters are matched to DataTable columns
            // by name.
            conn.NewParameter("Insert", "cc_person", "varchar2", 60);
            conn.NewParameter("Insert", "cc_department", "varchar2", 60);
            conn.NewParameter("Insert", "cc_arbeidsgruppe", "varchar2", 10);
            // Epostmottakere and attachment are one-character flags, like auto.
            conn.NewParameter("Insert", "epostmottakere", "varchar2", 1);
            conn.NewParameter("Insert", "attachment", "varchar2", 1);
            // Subjects are limited to 255 characters per language and bodies to 4000. Text longer
            // than this will not fit the parameter.
            conn.NewParameter("Insert", "subject_no", "varchar2", 255);
            conn.NewParameter("Insert", "subject_en", "varchar2", 255);
            conn.NewParameter("Insert", "subject_se", "varchar2", 255);
            conn.NewParameter("Insert", "subject_es", "varchar2", 255);
            conn.NewParameter("Insert", "subject_dk", "varchar2", 255);
            conn.NewParameter("Insert", "subject_de", "varchar2", 255);
            conn.NewParameter("Insert", "subject_fr", "varchar2", 255);
            // Bodies use the 4000-character varchar2 width, the same limit as the other long text
            // columns on this screen.
            conn.NewParameter("Insert", "body_no", "varchar2", 4000);
            conn.NewParameter("Insert", "body_en", "varchar2", 4000);
            conn.NewParameter("Insert", "body_se", "varchar2", 4000);
            conn.NewParameter("Insert", "body_es", "varchar2", 4000);
            conn.NewParameter("Insert", "body_dk", "varchar2", 4000);
            conn.NewParameter("Insert", "body_de", "varchar2", 4000);
            conn.NewParameter("Insert", "body_fr", "varchar2", 4000);
          }
          catch (System.Exception)
          {
          }
        }

        /// <summary>
        /// Builds the UPDATE for changed notification rows. The SQL has 29 placeholders: 28 in the
        /// set clause and 1 in the where clause. Parameters must follow that order.
        /// </summary>
        private void Set_emailnotifications_UpdateCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
          try
          {
            // The id appears twice: as a set column and in the where clause. This lets an edited
            // row still be matched in the database.
            const string sql = "Update emailnotifications set id = ?, category = ?, auto = ?, status = ?, approval = ?, to_person = ?, to_addresses = ?," 
                                  + " to_department = ?, to_arbeidsgruppe = ?, cc_person = ?, cc_department = ?, cc_arbeidsgruppe = ?, epostmottakere = ?, attachment = ?, " 
                                  + "subject_no = ?, subject_en = ?, subject_se = ?, subject_es = ?, subject_dk = ?, subject_de = ?, subject_fr = ?, "
                                  + "body_no = ?, body_en = ?, body_se = ?, body_es = ?, body_dk = ?, body_de = ?, body_fr = ? where id = ?";
            // The set clause keeps the insert's column order. A new column must therefore be added
            // at matching positions in both methods and as a column in
            // CreateDataSetEmailNotifications.
            conn.NewUpdateCommand(sql);

            // The set-clause id is added through NewParameterNew. The where-clause id is added
            // last through NewParameterOld, matching the final "?".
            conn.NewParameterNew("Update", "id", "int", 0);
            // Every column is written back, including unchanged ones, so each Modified row
            // overwrites all 28 columns of its database row.
            conn.NewParameter("Update", "category", "varchar2", 10);
            // Auto has width 1, enough for the "N" or "J" that the grid handlers put in new rows.
            conn.NewParameter("Update", "auto", "varchar2", 1);
            conn.NewParameter("Update", "status", "varchar2", 10);
            conn.NewParameter("Update", "approval", "varchar2", 10);
            conn.NewParameter("Update", "to_person", "varchar2", 60);
            // The free-text recipient list keeps its 512 width here too, matching the insert.
            conn.NewParameter("Update", "to_addresses", "varchar2", 512);
            conn.NewParameter("Update", "to_department", "varchar2", 60);
            conn.NewParameter("Update", "to_arbeidsgruppe", "varchar2", 10);
            conn.NewParameter("Update", "cc_person", "varchar2", 60);
            conn.NewParameter("Update", "cc_department", "varchar2", 60);
            conn.NewParameter("Update", "cc_arbeidsgruppe", "varchar2", 10);
            conn.NewParameter("Update", "epostmottakere", "varchar2", 1);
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
            // This must stay the last parameter because "where id = ?" is the last placeholder in
            // the statement.
            conn.NewParameterOld("Update", "id", "int", 0);
          }
          catch (System.Exception)
          {
          }
        }

        /// <summary>
        /// Adds one empty notification table with the given name to ds_mailsetup. The name is both
        /// the binding path and the GetDataSet target, so all four callers must use the same names
        /// later in GetData and SaveData.
        /// </summary>
        private void CreateDataSetEmailNotifications(string s_tablename)
        {
          try
          {
            // Each column is typed here before the fill, so id is Int32 and all other columns are
            // String, whatever the provider would infer.
            DataTable datatable_emailnotifications = new DataTable(s_tablename);        
            // id is Int32, so the grid handlers can store i_maxID in it directly and the int
            // parameters of all three commands can read it.
            datatable_emailnotifications.Columns.Add(new DataColumn("id", typeof(System.Int32)));
            // The 27 text column names must match the select lists in GetData and the parameter
            // names in the three command methods.
            datatable_emailnotifications.Columns.Add(new DataColumn("category", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("auto", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("status", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("approval", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("to_person", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("to_addresses", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("to_department", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("to_arbeidsgruppe", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("cc_person", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("cc_department", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("cc_arbeidsgruppe", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("epostmottakere", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("attachment", typeof(System.String)));
            // Each text comes in seven languages, no, en, se, es, dk, de, fr, in that order for
            // both subjects and bodies.
            datatable_emailnotifications.Columns.Add(new DataColumn("subject_no", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("subject_en", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("subject_se", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("subject_es", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("subject_dk", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("subject_de", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("subject_fr", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("body_no", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("body_en", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("body_se", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("body_es", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("body_dk", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("body_de", typeof(System.String)));
            datatable_emailnotifications.Columns.Add(new DataColumn("body_fr", typeof(System.String)));              

            // This requires ds_mailsetup to exist, so CreateDataSet must run first.
            ds_mailsetup.Tables.Add(datatable_emailnotifications);
          }
          catch (System.Exception)
          {
          }
        }

        #endregion

        #region Update for jtexternalsetup

        /// <summary>
        /// Removes every row of jtexternalsetup, since there is no where clause. The table is
        /// treated as holding a single settings row.
        /// </summary>
        private void Set_jtexternalsetup_DeleteCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
           try
           {
              const string sql = "Delete from jtexternalsetup";
              conn.NewDeleteCommand(sql);
           }  
          catch (System.Exception)
          {
          }
        }

       /// <summary>
       /// Builds the INSERT for the single settings row, used only when no row existed at load
       /// time. There are 44 columns and 44 placeholders, and the parameter order must follow the
       /// column list.
       /// </summary>
       private void Set_jtexternalsetup_InsertCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
        try
        {
        // Column groups are: installation (3), mail sending (5), then subject and body for exec,
        // info and docalert. Each group covers six languages in the order no, en, se, de, es, fr.
        // This order differs from the no, en, se, es, dk, de, fr order used in emailnotifications.
        const string sql = "Insert into jtexternalsetup (inst_type, clickonceurl, rdpfile, mail_sendtype, mail_fromaddresstype, mail_fromaddress, mail_fromname, mail_linkurl, subjecttext_exec_no, subjecttext_exec_en, subjecttext_exec_se, "
               + "subjecttext_exec_de, subjecttext_exec_es, subjecttext_exec_fr, bodytext_exec_no, bodytext_exec_en, bodytext_exec_se, bodytext_exec_de, bodytext_exec_es, bodytext_exec_fr, subjecttext_info_no, "
               + "subjecttext_info_en, subjecttext_info_se, subjecttext_info_de, subjecttext_info_es, subjecttext_info_fr, bodytext_info_no, bodytext_info_en, bodytext_info_se, bodytext_info_de, bodytext_info_es, "
               + "bodytext_info_fr, subjecttext_docalert_no, subjecttext_docalert_en, subjecttext_docalert_se, subjecttext_docalert_de, subjecttext_docalert_es, subjecttext_docalert_fr, bodytext_docalert_no, "
               + "bodytext_docalert_en, bodytext_docalert_se, bodytext_docalert_de, bodytext_docalert_es, bodytext_docalert_fr)"
               + "values(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
            // This command is used only in the SaveData branch where b_setupdataexists is false.
            conn.NewInsertCommand(sql);

             // inst_type is the first of the three installation columns and fills the first
             // placeholder.
             conn.NewParameter("Insert", "inst_type", "varchar2", 10);
             // ClickOnce URL and link URL allow 2000 characters, and the RDP file text allows
             // 4000.
             conn.NewParameter("Insert", "clickonceurl", "varchar2", 2000);
             // The RDP file text is written from the memo as it stands. Text longer than 4000
             // characters does not fit this parameter.
             conn.NewParameter("Insert", "rdpfile", "varchar2", 4000);
             // mail_sendtype opens the five mail columns. Like inst_type it allows 10 characters,
             // which fits AUTOSEND at 8.
             conn.NewParameter("Insert", "mail_sendtype", "varchar2", 10);
             // This holds PERSONAL or MUTUAL from radio_fromaddresstype.
             conn.NewParameter("Insert", "mail_fromaddresstype", "varchar2", 255);
             // The shared sender address and name allow 255 characters each.
             conn.NewParameter("Insert", "mail_fromaddress", "varchar2", 255);
             conn.NewParameter("Insert", "mail_fromname", "varchar2", 255);
             conn.NewParameter("Insert", "mail_linkurl", "varchar2", 2000);
             // The exec group is six subjects of 255 characters followed by six bodies of 4000.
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
             // No editor on this screen is bound to the info columns. When the blank row from
             // GetData is inserted, it holds no value for them.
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
             // The docalert group closes the statement. Of its twelve columns, only the no and en
             // subject and body are bound on the screen.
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
          catch (System.Exception)
          {
          }
        }

        /// <summary>
        /// Builds the UPDATE for the settings row. It has no where clause, so it rewrites every row
        /// in jtexternalsetup, which matches the one-row rule kept in GetData.
        /// </summary>
        private void Set_jtexternalsetup_UpdateCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
       try
       {
        // There are 44 placeholders. The parameters below must keep the same order as the set
        // clause.
        const string sql = "Update jtexternalsetup set inst_type = ?, clickonceurl = ?, rdpfile = ?, mail_sendtype = ?, mail_fromaddresstype = ?, mail_fromaddress = ?, mail_fromname = ?, "
              + "mail_linkurl = ?, subjecttext_exec_no = ?, subjecttext_exec_en = ?, subjecttext_exec_se = ?, subjecttext_exec_de = ?, subjecttext_exec_es = ?, subjecttext_exec_fr = ?, bodytext_exec_no = ?, "
              + "bodytext_exec_en = ?, bodytext_exec_se = ?, bodytext_exec_de = ?, bodytext_exec_es = ?, bodytext_exec_fr = ?, subjecttext_info_no = ?, subjecttext_info_en = ?, subjecttext_info_se = ?, "
              + "subjecttext_info_de = ?, subjecttext_info_es = ?, subjecttext_info_fr = ?, bodytext_info_no = ?, bodytext_info_en = ?, bodytext_info_se = ?, bodytext_info_de = ?, bodytext_info_es = ?, "
              + "bodytext_info_fr = ?, subjecttext_docalert_no = ?, subjecttext_docalert_en = ?, subjecttext_docalert_se = ?, subjecttext_docalert_de = ?, subjecttext_docalert_es = ?, subjecttext_docalert_fr = ?, bodytext_docalert_no = ?, "
              + "bodytext_docalert_en = ?, bodytext_docalert_se = ?, bodytext_docalert_de = ?, bodytext_docalert_es = ?, bodytext_docalert_fr = ?";
       // Built right before UpdateTable in the b_setupdataexists branch. The insert above is used
       // instead when no row existed at load time.
       conn.NewUpdateCommand(sql);

            // inst_type holds CLIENT, CLICKONCE or TERMSERV. The longest, "CLICKONCE", is 9
            // characters, within the width of 10.
            conn.NewParameter("Update", "inst_type", "varchar2", 10);
             conn.NewParameter("Update", "clickonceurl", "varchar2", 2000);
             conn.NewParameter("Update", "rdpfile", "varchar2", 4000);
             // mail_sendtype holds INGEN or AUTOSEND from radio_emailtype.
             conn.NewParameter("Update", "mail_sendtype", "varchar2", 10);
             // The sender fields keep the same widths as in the insert: 255 for type, address and
             // name, and 2000 for the link URL.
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
             // The info columns are written back with the values GetData loaded, since nothing on
             // the form edits them.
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
       catch (System.Exception)
       {
       }
       }

        #endregion

        #region DataSet
        /// <summary>
        /// Creates the DataSet and the typed jtexternalsetup table. This table is added first, so
        /// it is Tables[0], and GetData relies on that index.
        /// </summary>
        private void CreateDataSet()
        {
            try
            {
                // Replacing the DataSet here means any earlier bindings would point at the old
                // instance. This is why GetData runs before SetDataBinding in the constructor.
                ds_mailsetup = new DataSet();

                // Mail_setup
                DataTable datatable_mailsetup = new DataTable("jtexternalsetup");
                // All 44 columns are typed as String, matching the varchar2 parameters. Their
                // names must match the select in GetData, the binding paths in SetDataBinding and
                // the parameter names in both commands.
                datatable_mailsetup.Columns.Add(new DataColumn("inst_type", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("clickonceurl", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("rdpfile", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("mail_sendtype", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("mail_fromaddresstype", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("mail_fromaddress", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("mail_fromname", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("mail_linkurl", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_exec_no", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_exec_en", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_exec_se", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_exec_de", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_exec_es", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_exec_fr", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_exec_no", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_exec_en", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_exec_se", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_exec_de", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_exec_es", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_exec_fr", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_info_no", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_info_en", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_info_se", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_info_de", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_info_es", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_info_fr", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_info_no", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_info_en", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_info_se", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_info_de", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_info_es", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_info_fr", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_docalert_no", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_docalert_en", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_docalert_se", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_docalert_de", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_docalert_es", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("subjecttext_docalert_fr", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_docalert_no", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_docalert_en", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_docalert_se", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_docalert_de", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_docalert_es", typeof(System.String)));
                datatable_mailsetup.Columns.Add(new DataColumn("bodytext_docalert_fr", typeof(System.String)));                               

                // Index 0 in ds_mailsetup.Tables is this table from here on.
                ds_mailsetup.Tables.Add(datatable_mailsetup);
          }
            catch (System.Exception)
            {
            }
        }
        #endregion
        /// <summary>
        /// Loads all settings and notification rows and prepares the next free notification id.
        /// Database errors are shown to the user and not rethrown, so the form still opens with
        /// whatever was filled.
        /// </summary>
        private void GetData()
        {
            string s_returnstring = "OK";

            // A throw at any step skips everything after it. Example: if the DE select fails, the
            // NC and LEASE tables stay empty, i_maxID is not read, and the message is shown before
            // the form opens.
            try
            {
                // The tables must be created with typed columns before the fills. The four
                // notification tables take fixed names that SaveData and the grid handlers look up
                // later.
                CreateDataSet();
                CreateDataSetEmailNotifications("emailnotifications_wo");
                CreateDataSetEmailNotifications("emailnotifications_de");
                CreateDataSetEmailNotifications("emailnotifications_nc");
                CreateDataSetEmailNotifications("emailnotifications_lease");

              // Select mail_setup
              s_returnstring = activeconn.GetDataSet(ds_mailsetup, "jtexternalsetup", "select inst_type, "
                                                                + "clickonceurl, "
                                                                + "rdpfile, "
                                                                + "mail_sendtype, "
                                                                + "mail_fromaddresstype, "
                                                                + "mail_fromaddress, "
                                                                + "mail_fromname, "
                                                                + "mail_linkurl, "
                                                                + "subjecttext_exec_no, "
                                                                + "subjecttext_exec_en, "
                                                                + "subjecttext_exec_se, "
                                                                + "subjecttext_exec_de, "
                                                                + "subjecttext_exec_es, "
                                                                + "subjecttext_exec_fr, "
                                                                + "bodytext_exec_no, "
                                                                + "bodytext_exec_en, "
                                                                + "bodytext_exec_se, "
                                                                + "bodytext_exec_de, "
                                                                + "bodytext_exec_es, "
                                                                + "bodytext_exec_fr, "
                                                                + "subjecttext_info_no, "
                                                                + "subjecttext_info_en, "
                                                                + "subjecttext_info_se, "
                                                                + "subjecttext_info_de, "
                                                                + "subjecttext_info_es, "
                                                                + "subjecttext_info_fr, "
                                                                + "bodytext_info_no, "
                                                                + "bodytext_info_en, "
                                                                + "bodytext_info_se, "
                                                                + "bodytext_info_de, "
                                                                + "bodytext_info_es, "
                                                                + "bodytext_info_fr, "
                                                                + "subjecttext_docalert_no, "
                                                                + "subjecttext_docalert_en, "
                                                                + "subjecttext_docalert_se, "
                                                                + "subjecttext_docalert_de, "
                                                                + "subjecttext_docalert_es, "
                                                                + "subjecttext_docalert_fr, "
                                                                + "bodytext_docalert_no, "
                                                                + "bodytext_docalert_en, "
                                                                + "bodytext_docalert_se, "
                                                                + "bodytext_docalert_de, "
                                                                + "bodytext_docalert_es, "
                                                                + "bodytext_docalert_fr "
                                                                + "from jtexternalsetup");
                         // Each GetDataSet returns "OK" on success. Any other text is the error
                         // message, which is carried into DatabaseException and shown in the catch
                         // below.
                         if (s_returnstring != "OK")
            {
               throw new DatabaseException(s_returnstring);
            }

            // Det er en og bare en datarad for Mail_setup
            // Hvis den ikke finnes fra før, laga vi det
            if (ds_mailsetup.Tables.Count > 0)
            {
                // With zero rows, a blank row is added so the bound editors have a current row to
                // edit. On save, that row is written with the INSERT command because
                // b_setupdataexists is false.
                if (ds_mailsetup.Tables[0].Rows.Count > 0)
                {
                    // Only the row count is checked. The editors show the first row, because the
                    // binding's current position starts there.
                    b_setupdataexists = true;
                }
                else
                {
                    b_setupdataexists = false;
                    // The new row is in Added state, which is what InsertIntoTable acts on in
                    // SaveData.
                    DataRow newrow = ds_mailsetup.Tables[0].NewRow();
                    ds_mailsetup.Tables[0].Rows.Add(newrow);
                }
            }
            //200309 - Add new datasets

            s_returnstring = activeconn.GetDataSet(ds_mailsetup, "emailnotifications_wo", "select id, category, auto, status, approval, to_person, to_addresses, to_department, to_arbeidsgruppe, epostmottakere, cc_person, cc_department,"
                                      + " cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr,"
                                      + " body_no, body_en, body_se, body_es, body_dk, body_de, body_fr"
                                      + " from emailnotifications where category = 'WO' order by id");
            // Each category select uses the same column list as sel_emailnotifications, adds a
            // fixed category filter and sorts by id. Each grid therefore lists its rows in id
            // order.
            if (s_returnstring != "OK")
            {
               throw new DatabaseException(s_returnstring);
            }
            s_returnstring = activeconn.GetDataSet(ds_mailsetup, "emailnotifications_de", "select id, category, auto, status, approval, to_person, to_addresses, to_department, to_arbeidsgruppe, epostmottakere, cc_person, cc_department,"
                                      + " cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr,"
                                      + " body_no, body_en, body_se, body_es, body_dk, body_de, body_fr"
                                      + " from emailnotifications where category = 'DE' order by id");
            if (s_returnstring != "OK")
            {
               throw new DatabaseException(s_returnstring);
            }
            s_returnstring = activeconn.GetDataSet(ds_mailsetup, "emailnotifications_nc", "select id, category, auto, status, approval, to_person, to_addresses, to_department, to_arbeidsgruppe, epostmottakere, cc_person, cc_department,"
                                      + " cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr,"
                                      + " body_no, body_en, body_se, body_es, body_dk, body_de, body_fr"
                                      + " from emailnotifications where category = 'NC' order by id");
            if (s_returnstring != "OK")
            {
               throw new DatabaseException(s_returnstring);
            }
            s_returnstring = activeconn.GetDataSet(ds_mailsetup, "emailnotifications_lease", "select id, category, auto, status, approval, to_person, to_addresses, to_department, to_arbeidsgruppe, epostmottakere, cc_person, cc_department,"
                                      + " cc_arbeidsgruppe, attachment, subject_no, subject_en, subject_se, subject_es, subject_dk, subject_de, subject_fr,"
                                      + " body_no, body_en, body_se, body_es, body_dk, body_de, body_fr"
                                      + " from emailnotifications where category = 'LEASE' order by id");
            if (s_returnstring != "OK")
            {
               throw new DatabaseException(s_returnstring);
            }

            // The highest id across all categories is read, not per category, because the four
            // grids share one id sequence in one table.
            s_returnstring = activeconn.GetInteger("select max(id) from emailnotifications", ref i_maxID);
            // GetInteger fills i_maxID through ref and returns "OK" or an error text, the same
            // contract as GetDataSet.
            if (s_returnstring != "OK")
            {
                throw new DatabaseException(s_returnstring);
            }
            // Example: with max(id) = 41, the first new row in any grid gets 42 and the next gets
            // 43.
            if (i_maxID >= 0)
            {
                i_maxID++;
            }

            //200309 - End of new dataset

            }
            catch (DatabaseException e_database)
            {
                // DatabaseException carries the handler's text in DatabaseMessage, and that is
                // what is shown here. Other exceptions show their Message. In both cases the
                // constructor goes on to build the form.
                cUserMessage.ShowMessage(e_database.DatabaseMessage);
            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

        }

        /// <summary>
        /// Writes the settings row and then each notification table. Commands are rebuilt on the
        /// shared handler before every call, because the handler holds one command of each kind at
        /// a time. The first failure shows a message and stops the remaining writes.
        /// </summary>
        private void SaveData()
        {
            //Define return variable 
            string retur = "OK";
            try
            {
                // The table is found by name, not by index.
                DataTable table = ds_mailsetup.Tables["jtexternalsetup"];
                // If the table lookup returns null, the settings row is skipped and SaveData moves
                // on to the notification tables.
                if (table != null)
                {
                   // This pushes a pending edit from the bound editors into the row, so RowState
                   // reflects the edit before the update or insert runs.
                   this.BindingContext[ds_mailsetup, "jtexternalsetup"].EndCurrentEdit();
               
                    // DataRow.EndEdit commits any pending proposed values. RowState then shows
                    // Modified, or stays Added, before the branch below reads it.
                    foreach (DataRow row in table.Rows)
                    {
                        row.EndEdit();
                    }

                        // The choice is made from the state at load time, and set after a
                        // first insert here.
                        if (b_setupdataexists)
                        {
                    //Update changes ONLY in this table
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    // The UPDATE command must be built right before UpdateTable because the insert
                    // and delete setup below replace commands on the same handler.
                    Set_jtexternalsetup_UpdateCommand(activeconn);
                    // UpdateTable returns "OK" or the error text. An error is raised as
                    // DatabaseException, which ends SaveData before the notification tables are
                    // written.
                    retur = activeconn.UpdateTable(table);
                    if (retur != "OK")
                    {
                        throw new DatabaseException(retur);
                    }
                }
                        else
                        {
                    //Update changes ONLY in this table
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            row.EndEdit();
                        }
                    }
                    // Used when the blank row from GetData is the only row. InsertIntoTable writes
                    // rows in Added state.
                    Set_jtexternalsetup_InsertCommand(activeconn);
                    // The blank row added in GetData is in Added state, so it is written here even
                    // when the user changed nothing on the form.
                    retur = activeconn.InsertIntoTable(table);
                    if (retur != "OK")
                    {
                        throw new DatabaseException(retur);
                    }
                    // After a successful insert, a second Save on the same open form takes the
                    // UPDATE branch.
                    b_setupdataexists = true;
                }
                }
                //Update for work orders
                bool b_Update = false, b_InsertStatus = false, b_DeleteStatus = false;

                table = ds_mailsetup.Tables["emailnotifications_wo"];
                if (table != null)
                {
                   // This commits the grid's current edit into the DataTable so the RowState scan
                   // below sees it.
                   this.BindingContext[ds_mailsetup, "emailnotifications_wo"].EndCurrentEdit();                    

                    //Collect the NATURE of the changes...
                    foreach (DataRow row in table.Rows)
                    {
                        // One pass sorts the rows by RowState into three flags. Example: one
                        // edited rule and one new rule set b_Update and b_InsertStatus, so UPDATE
                        // then INSERT run and DELETE does not.
                        if (row.RowState == DataRowState.Modified)
                        {
                            b_Update = true;
                            //Update changes ONLY in this table
                            row.EndEdit();
                        }
                        else if (row.RowState == DataRowState.Added)
                        {
                            b_InsertStatus = true;
                            row.EndEdit();
                        }
                        else if (row.RowState == DataRowState.Deleted)
                        {
                            // A deleted row gets no EndEdit call. It is only counted, so that
                            // DeleteFromTable runs below.
                            b_DeleteStatus = true;
                        }
                    }

                    //Run THE NECESSARY COMMANDS ONLY
                    if (b_Update)
                    {
                        // Within a table the order is update, insert, delete, and each command is
                        // rebuilt just before its own call.
                        Set_emailnotifications_UpdateCommand(activeconn);
                        retur = activeconn.UpdateTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                    if (b_InsertStatus)
                    {
                        Set_emailnotifications_InsertCommand(activeconn);
                        retur = activeconn.InsertIntoTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                    if (b_DeleteStatus)
                    {
                        Set_emailnotifications_DeleteCommand(activeconn);
                        retur = activeconn.DeleteFromTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                }
                //Update for defects
                table = ds_mailsetup.Tables["emailnotifications_de"];
                // The defect table goes through the same scan and the same update, insert and
                // delete steps as the work-order table.
                if (table != null)
                {
                   this.BindingContext[ds_mailsetup, "emailnotifications_de"].EndCurrentEdit();                    

                    //Collect the NATURE of the changes...
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            b_Update = true;
                            //Update changes ONLY in this table
                            row.EndEdit();
                        }
                        else if (row.RowState == DataRowState.Added)
                        {
                            b_InsertStatus = true;
                            row.EndEdit();
                        }
                        else if (row.RowState == DataRowState.Deleted)
                        {
                            b_DeleteStatus = true;
                        }
                    }

                    //Run THE NECESSARY COMMANDS ONLY
                    if (b_Update)
                    {
                        Set_emailnotifications_UpdateCommand(activeconn);
                        retur = activeconn.UpdateTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                    if (b_InsertStatus)
                    {
                        Set_emailnotifications_InsertCommand(activeconn);
                        retur = activeconn.InsertIntoTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                    if (b_DeleteStatus)
                    {
                        Set_emailnotifications_DeleteCommand(activeconn);
                        retur = activeconn.DeleteFromTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                }
               //Update for deviate status
                table = ds_mailsetup.Tables["emailnotifications_nc"];
                // The non-conformance table follows the same steps.
                if (table != null)
                {
                   this.BindingContext[ds_mailsetup, "emailnotifications_nc"].EndCurrentEdit();                    

                    //Collect the NATURE of the changes...
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            b_Update = true;
                            //Update changes ONLY in this table
                            row.EndEdit();
                        }
                        else if (row.RowState == DataRowState.Added)
                        {
                            b_InsertStatus = true;
                            row.EndEdit();
                        }
                        else if (row.RowState == DataRowState.Deleted)
                        {
                            b_DeleteStatus = true;
                        }
                    }

                    //Run THE NECESSARY COMMANDS ONLY
                    if (b_Update)
                    {
                        Set_emailnotifications_UpdateCommand(activeconn);
                        retur = activeconn.UpdateTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                    if (b_InsertStatus)
                    {
                        Set_emailnotifications_InsertCommand(activeconn);
                        retur = activeconn.InsertIntoTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                    if (b_DeleteStatus)
                    {
                        Set_emailnotifications_DeleteCommand(activeconn);
                        retur = activeconn.DeleteFromTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                }

               //Update for lease object
                table = ds_mailsetup.Tables["emailnotifications_lease"];
                // The lease table follows the same steps and is the last write in SaveData.
                if (table != null)
                {
                   this.BindingContext[ds_mailsetup, "emailnotifications_lease"].EndCurrentEdit();                    

                    //Collect the NATURE of the changes...
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            b_Update = true;
                            //Update changes ONLY in this table
                            row.EndEdit();
                        }
                        else if (row.RowState == DataRowState.Added)
                        {
                            b_InsertStatus = true;
                            row.EndEdit();
                        }
                        else if (row.RowState == DataRowState.Deleted)
                        {
                            b_DeleteStatus = true;
                        }
                    }

                    //Run THE NECESSARY COMMANDS ONLY
                    if (b_Update)
                    {
                        Set_emailnotifications_UpdateCommand(activeconn);
                        retur = activeconn.UpdateTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                    if (b_InsertStatus)
                    {
                        Set_emailnotifications_InsertCommand(activeconn);
                        retur = activeconn.InsertIntoTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                    }
                    if (b_DeleteStatus)
                    {
                        Set_emailnotifications_DeleteCommand(activeconn);
                        retur = activeconn.DeleteFromTable(table);
                        if (retur != "OK")
                        {
                            throw new DatabaseException(retur);
                        }
                     }
                }

            }
            catch (DatabaseException e_database)
            {
                // The message is shown and SaveData returns normally. Save still calls ResetSetup
                // afterwards and returns true.
                cUserMessage.ShowMessage(e_database.DatabaseMessage); 
            }
            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

        }

        /// <summary>
        /// The order here matters. GetData must build and fill ds_mailsetup before the grids are
        /// created from it. InitializeComponent must create the editors before prompt texts and
        /// bindings are set.
        /// </summary>
        public cJTMailSetup(CommonLibraries.DatabaseManager.DatabaseHandler conn)
        {
            // Set first because GetData reads and fills through this handler.
            activeconn = conn;
            GetData();
            InitializeComponent();
            // The grids receive ds_mailsetup by reference, so CreateGridControls needs the DataSet
            // from GetData.
            CreateGridControls();
            // Runs after CreateGridControls because it sets properties and attaches handlers on
            // the grids that call creates.
            SetupGridControls(); // Ny - 200309
            // Runs after InitializeComponent because it writes into the labels, radio items and
            // tab pages created there.
            SetPromptTexts();

            // Bindings go last because they attach to the controls from InitializeComponent and
            // the tables from GetData.
            SetDataBinding();


        }

        /// <summary>
        /// Turns off the grids' own toolbar handling so the form's handlers create and delete rows.
        /// This is needed because new rows need an id and a category the grid cannot supply.
        /// </summary>
        private void SetupGridControls()
        {


            //Attach eventhandler to gridcontrols and set/change properties
            if (this.gridWOemails != null)
            {
                this.gridWOemails.Name = "gridWOemails";
                // The group panel and footer are hidden. The same three settings and a handler of
                // its own are applied to each of the four grids below.
                this.gridWOemails.ShowGridGroupPanel = false;
                this.gridWOemails.ShowGridFooter = false;
                this.gridWOemails.HandleToolbarEvent = false;
                // Each grid gets its own handler so new rows receive the right category and land
                // in the right table.
                this.gridWOemails.jttoolbarclicked += new System.EventHandler(this.gridWOemails_jttoolbarclicked);

            }

            //Attach eventhandler to gridcontrols and set/change properties
            if (this.gridDEemails != null)
            {
                this.gridDEemails.Name = "gridDEemails";
                this.gridDEemails.ShowGridGroupPanel = false;
                this.gridDEemails.ShowGridFooter = false;
                this.gridDEemails.HandleToolbarEvent = false;
                this.gridDEemails.jttoolbarclicked += new System.EventHandler(this.gridDEemails_jttoolbarclicked);
            }

            //Attach eventhandler to gridcontrols and set/change properties
            if (this.gridNCemails != null)
            {
                this.gridNCemails.Name = "gridNCemails";
                this.gridNCemails.ShowGridGroupPanel = false;
                this.gridNCemails.ShowGridFooter = false;
                this.gridNCemails.HandleToolbarEvent = false;
                this.gridNCemails.jttoolbarclicked += new System.EventHandler(this.gridNCemails_jttoolbarclicked);
            }

            //Attach eventhandler to gridcontrols and set/change properties
            if (this.gridLEASEemails != null)
            {
                this.gridLEASEemails.Name = "gridLEASEemails";
                this.gridLEASEemails.ShowGridGroupPanel = false;
                this.gridLEASEemails.ShowGridFooter = false;
                this.gridLEASEemails.HandleToolbarEvent = false;
                this.gridLEASEemails.jttoolbarclicked += new System.EventHandler(this.gridLEASEemails_jttoolbarclicked);
            }

        }

        /// <summary>
        /// Handles the toolbar of the work-order grid. "NewRel" adds a row and "Delete" removes the
        /// selected rows. The event args arrive as System.EventArgs and are cast to cJTEventArgs,
        /// so other arg types would throw here.
        /// </summary>
        private void gridWOemails_jttoolbarclicked(object sender, System.EventArgs e)
        {
            //Eventargs endret til cJTEventArgs
            FDVSQL.cJTEventArgs jtEventArgs = (FDVSQL.cJTEventArgs)e;

            // Only "NewRel" and "Delete" are acted on, and any other event type does nothing.
            // Deleting a row that is still Added removes it from the DataTable outright, so a rule
            // added and deleted before saving causes no database call.
            if (jtEventArgs.EventType == "NewRel")
            {
               // The row is created from the table, not through the grid, so id and the non-null
               // fields can be set before it is added.
               DataRow newrow = ds_mailsetup.Tables["emailnotifications_wo"].NewRow();
               // Denne feltet er primærnøkkel, må utfylles
               newrow["id"] = i_maxID;
               // The counter moves forward even if the row is later deleted before saving, so ids
               // can skip. Example: add 42, delete it, and the next new row gets 43.
               i_maxID++;
               // Disse feltene er ikke null, må utfylles
               newrow["category"] = "WO";
               // New work-order rules start with auto = "N". Only the lease grid starts with "J".
               newrow["auto"] = "N";
               // Adding the row puts it in Added state, and SaveData turns that state into an
               // INSERT.
               ds_mailsetup.Tables["emailnotifications_wo"].Rows.Add(newrow);          
        }
            else if (jtEventArgs.EventType == "Delete")
            {
                ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridWOemails.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Same handling for the defect grid, with category "DE".
        /// </summary>
        private void gridDEemails_jttoolbarclicked(object sender, System.EventArgs e)
        {
            //Eventargs endret til cJTEventArgs
            FDVSQL.cJTEventArgs jtEventArgs = (FDVSQL.cJTEventArgs)e;

            if (jtEventArgs.EventType == "NewRel")
            {
                // The DE handler differs from the WO handler only in the table name and the
                // category value.
                DataRow newrow = ds_mailsetup.Tables["emailnotifications_de"].NewRow();
                // Denne feltet er primærnøkkel, må utfylles
                newrow["id"] = i_maxID;
                i_maxID++;
                // Disse feltene er ikke null, må utfylles
                newrow["category"] = "DE";
                newrow["auto"] = "N";
                ds_mailsetup.Tables["emailnotifications_de"].Rows.Add(newrow);
            }
            else if (jtEventArgs.EventType == "Delete")
            {
                ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridDEemails.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Same handling for the non-conformance grid, with category "NC".
        /// </summary>
        private void gridNCemails_jttoolbarclicked(object sender, System.EventArgs e)
        {
            //Eventargs endret til cJTEventArgs
            FDVSQL.cJTEventArgs jtEventArgs = (FDVSQL.cJTEventArgs)e;

            if (jtEventArgs.EventType == "NewRel")
            {
                DataRow newrow = ds_mailsetup.Tables["emailnotifications_nc"].NewRow();
                // Denne feltet er primærnøkkel, må utfylles
                newrow["id"] = i_maxID;
                i_maxID++;
                // Disse feltene er ikke null, må utfylles
                newrow["category"] = "NC";
                newrow["auto"] = "N";
                ds_mailsetup.Tables["emailnotifications_nc"].Rows.Add(newrow);
            }
            else if (jtEventArgs.EventType == "Delete")
            {
                ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridNCemails.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Same handling for the lease grid. It is the only one whose new rows default to auto =
        /// "J".
        /// </summary>
        private void gridLEASEemails_jttoolbarclicked(object sender, System.EventArgs e)
        {
            //Eventargs endret til cJTEventArgs
            FDVSQL.cJTEventArgs jtEventArgs = (FDVSQL.cJTEventArgs)e;

            if (jtEventArgs.EventType == "NewRel")
            {
                // Lease rows take their id from the same counter as the other three grids.
                DataRow newrow = ds_mailsetup.Tables["emailnotifications_lease"].NewRow();
                // Denne feltet er primærnøkkel, må utfylles
                newrow["id"] = i_maxID;
                i_maxID++;
                // Disse feltene er ikke null, må utfylles
                newrow["category"] = "LEASE";
                // The lease default differs from the other three categories, which use "N".
                newrow["auto"] = "J";
                ds_mailsetup.Tables["emailnotifications_lease"].Rows.Add(newrow);
            }
            else if (jtEventArgs.EventType == "Delete")
            {
                ((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridLEASEemails.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Builds the four notification grids inside group boxes. WO, DE and NC are stacked on
        /// xtraTabPage9 at y = 10, 280 and 480. LEASE sits alone on xtraTabPage10.
        /// </summary>
        private void CreateGridControls()
        {
            // The cJTDetailGridControl constructor takes the DataSet by ref, which needs a
            // variable. The local ds is passed, so any reassignment would land in ds and not in
            // ds_mailsetup.
            System.Data.DataSet ds = ds_mailsetup;
            DevExpress.XtraEditors.XtraUserControl ctl = new DevExpress.XtraEditors.XtraUserControl();
            // Passed as false to every grid. SetupGridControls also sets ShowGridGroupPanel to
            // false later.
            bool gridGroupPanel = false;

            // Grid 3 - email_wo
            ctl.Name = "gridctlWO";
            // The second argument ("EMAILWO" and so on) selects the grid definition inside
            // cJTDetailGridControl. ctl is passed by reference and becomes the host that is docked
            // into the group box.
            gridWOemails = new cJTDetailGridControl(ref ds, "EMAILWO", ref ctl, null, gridGroupPanel, true);
            // Fill docking makes the grid host take the whole group box, so the box size alone
            // sets the grid size.
            ctl.Dock = System.Windows.Forms.DockStyle.Fill;
            // Gruppeboks
            GroupControl grp =new GroupControl();
            grp.Name = "grp_emailWO";
            // Heights of 260 and 190 leave gaps so the boxes fit the 682-pixel page. Example: 480
            // + 190 = 670.
            grp.Size = new Size(1230, 260);
            grp.Location = new Point(10, 10);
            // The box caption comes from the MWorkOrder message. The other boxes use GetDEFECT,
            // MNonConf and MLease.
            grp.Text = cJTApplicationText.GetUserMessage("MWorkOrder");
            grp.Controls.Add(ctl);
            xtraTabPage9.Controls.Add(grp);

            // Grid 4 - email_de
            ctl = new DevExpress.XtraEditors.XtraUserControl();
            ctl.Name = "gridctlWO";
            gridDEemails = new cJTDetailGridControl(ref ds, "EMAILDE", ref ctl, null, gridGroupPanel, true);
            ctl.Dock = System.Windows.Forms.DockStyle.Fill;
            // Gruppeboks
            grp = new GroupControl();
            grp.Name = "grp_emailDE";
            grp.Size = new Size(1230, 190);
            // Worked layout on page 9: WO spans y 10 to 270, DE spans 280 to 470, and NC spans 480
            // to 670, each with a 10-pixel gap.
            grp.Location = new Point(10, 280);
            grp.Text = cJTApplicationText.GetUserMessage("GetDEFECT");
            grp.Controls.Add(ctl);
            xtraTabPage9.Controls.Add(grp);

            // Grid 5 - email_nc
            ctl = new DevExpress.XtraEditors.XtraUserControl();
            ctl.Name = "gridctlNC";
            gridNCemails = new cJTDetailGridControl(ref ds, "EMAILNC", ref ctl, null, gridGroupPanel, true);
            ctl.Dock = System.Windows.Forms.DockStyle.Fill;
            // Gruppeboks
            grp = new GroupControl();
            grp.Name = "grp_emailNC";
            grp.Size = new Size(1230, 190);
            grp.Location = new Point(10, 480);
            grp.Text = cJTApplicationText.GetUserMessage("MNonConf");
            grp.Controls.Add(ctl);
            xtraTabPage9.Controls.Add(grp);

            // Grid 6 - email_lease
            ctl = new DevExpress.XtraEditors.XtraUserControl();
            ctl.Name = "gridctlLEASE";
            // LEASE uses the EMAILLEASE definition. Alone on its page, it gets the taller 260
            // height at y = 10.
            gridLEASEemails = new cJTDetailGridControl(ref ds, "EMAILLEASE", ref ctl, null, gridGroupPanel, true);
            ctl.Dock = System.Windows.Forms.DockStyle.Fill;
            // Gruppeboks
            grp = new GroupControl();
            grp.Name = "grp_emailLEASE";
            grp.Size = new Size(1230, 260);
            grp.Location = new Point(10, 10);
            grp.Text = cJTApplicationText.GetUserMessage("MLease");
            grp.Controls.Add(ctl);
            xtraTabPage10.Controls.Add(grp);            

        }

        /// <summary>
        /// Replaces the designer's fixed texts with localized ones. Radio item indices 0, 1 and 2
        /// follow the order the items are added in InitializeComponent. Reordering the items there
        /// would mislabel them here.
        /// </summary>
        private void SetPromptTexts()
        {
           // Each caption is looked up once, at construction, from the message key given here.
           lab_clickoncepath.Text = cJTApplicationText.GetUserMessage("LAB_CLICKONCEPATH");
           lab_emailtype.Text = cJTApplicationText.GetUserMessage("LAB_EMAILTYPE");
           lab_insttype.Text = cJTApplicationText.GetUserMessage("LAB_INSTTYPE");
           lab_mailfromaddress.Text = cJTApplicationText.GetUserMessage("LAB_MAILFROMADDRESS");
           lab_mailfromname.Text = cJTApplicationText.GetUserMessage("LAB_MAILFROMNAME");
           lab_maillinkurl.Text = cJTApplicationText.GetUserMessage("LAB_MAILLINKURL");
           lab_rdpfile.Text = cJTApplicationText.GetUserMessage("LAB_RDPFILE");
           lab_fromaddresstype.Text = cJTApplicationText.GetUserMessage("LAB_FROMADDRESSTYPE");

           // Only the captions change. The stored values CLIENT, CLICKONCE and TERMSERV stay as
           // defined in InitializeComponent.
           radio_insttype.Properties.Items[0].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_CLIENTINST");
           radio_insttype.Properties.Items[1].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_CLICKONCE");
           radio_insttype.Properties.Items[2].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_TERMSERV");

           // radio_emailtype and radio_fromaddresstype have two items each, so indices 0 and 1 are
           // their only ones.
           radio_emailtype.Properties.Items[0].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_INGEN");
           radio_emailtype.Properties.Items[1].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_AUTO");

           radio_fromaddresstype.Properties.Items[0].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_PERSONAL");
           radio_fromaddresstype.Properties.Items[1].Description = cJTApplicationText.GetUserMessage("RADIOVALUE_MUTUAL");

           btn_fetchrdp.Text = cJTApplicationText.GetUserMessage("BTN_FETCHRDP");

           xtraTabPage1.Text = cJTApplicationText.GetUserMessage("TAB_INSTJT");
           xtraTabPage2.Text = cJTApplicationText.GetUserMessage("TAB_EMAIL");
           // Pages 5 to 8 get captions too, although PageVisible is false for them.
           xtraTabPage3.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_NO");
           xtraTabPage4.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_EN");
           xtraTabPage5.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_SE");
           xtraTabPage6.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_DE");
           xtraTabPage7.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_ES");
           xtraTabPage8.Text = cJTApplicationText.GetUserMessage("TAB_EMAILBODY_FR");
           //Nye tabs 200309
           xtraTabPage9.Text = cJTApplicationText.GetUserMessage("EMAIL_CONFIGSETUP");
           xtraTabPage10.Text = cJTApplicationText.GetUserMessage("EMAIL_CONFIGSETUP_PROPERTY");

           // The exec boxes use the LAB_BODYEXECWO and LAB_SUBEXECWO keys, while the docalert
           // boxes use LAB_BODYEXEC and LAB_SUBEXEC.
           lab_bodyexec_no.Text = cJTApplicationText.GetUserMessage("LAB_BODYEXECWO");
           lab_subexec_no.Text = cJTApplicationText.GetUserMessage("LAB_SUBEXECWO");
           group_exec_no.Text = cJTApplicationText.GetUserMessage("GRP_EXECEMAIL");

           lab_docalertbody.Text = cJTApplicationText.GetUserMessage("LAB_BODYEXEC");
           lab_docalertsub.Text = cJTApplicationText.GetUserMessage("LAB_SUBEXEC");
           group_docalert.Text = cJTApplicationText.GetUserMessage("GRP_DOCALERT");

           // The en page reuses the keys of the no page, so both pages show the same captions and
           // differ only in the columns they are bound to.
           lab_bodyexec_en.Text = cJTApplicationText.GetUserMessage("LAB_BODYEXECWO");
           lab_subexec_en.Text = cJTApplicationText.GetUserMessage("LAB_SUBEXECWO");
           group_exec_en.Text = cJTApplicationText.GetUserMessage("GRP_EXECEMAIL");

           lab_docalertbody_en.Text = cJTApplicationText.GetUserMessage("LAB_BODYEXEC");
           lab_docalertsub_en.Text = cJTApplicationText.GetUserMessage("LAB_SUBEXEC");
           group_docalert_en.Text = cJTApplicationText.GetUserMessage("GRP_DOCALERT");

        }

        /// <summary>
        /// Binds the editors to the single jtexternalsetup row. Only the no and en subject and body
        /// fields are bound, so the other language columns are loaded and saved unchanged from this
        /// screen.
        /// </summary>
        private void SetDataBinding()
        {

            //Setup databinding of datasource
             radio_insttype.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.inst_type");
            // Every binding uses the data source ds_mailsetup and the member jtexternalsetup. They
            // all share the binding manager that SaveData calls EndCurrentEdit on, and they all
            // edit its current row.
            text_clickurl.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.clickonceurl");
            memo_rdpfile.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.rdpfile");
            radio_emailtype.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_sendtype");
            radio_fromaddresstype.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_fromaddresstype");
            txb_mail_fromaddress.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_fromaddress");
            txb_mail_fromname.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_fromname");
            txb_mail_linkurl.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.mail_linkurl");  
            // Of the 36 subject and body columns, only eight are bound: exec and docalert subject
            // and body, for no and en.
            txb_subexec_no.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.subjecttext_exec_no");
            memo_bodyexec_no.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.bodytext_exec_no");
	        txb_docalertsub.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.subjecttext_docalert_no");
            memo_docalertbody.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.bodytext_docalert_no");            
            txb_subexec_en.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.subjecttext_exec_en");
            memo_bodyexec_en.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.bodytext_exec_en");
            txb_docalertsub_en.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.subjecttext_docalert_en");
            memo_docalertbody_en.DataBindings.Add("EditValue", ds_mailsetup, "jtexternalsetup.bodytext_docalert_en");
        }

        /// <summary>
        /// Shows a file picker limited to .rdp files. It returns the chosen path, or the word
        /// "cancel" when the dialog is closed without a choice.
        /// </summary>
        private String OpenRDPFile()
        {
            System.Windows.Forms.OpenFileDialog saveFileDialog1 = new OpenFileDialog();
            // The filter limits the picker to .rdp files. With Multiselect off, FileName holds
            // exactly one path.
            saveFileDialog1.Filter = "RDP files (*.rdp)|*.rdp";
            saveFileDialog1.Multiselect = false;

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                return saveFileDialog1.FileName;
            }
            else
            {
                saveFileDialog1.Dispose();
                saveFileDialog1 = null;
                return "cancel";

            }
        }

        /// <summary>
        /// Loads an RDP file into the memo. Lines are joined with CRLF without a trailing line
        /// break. Example: three lines give text with two CRLF separators.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Returns a path, or "cancel" when no file was chosen. File.Exists below is the only
            // check on the result.
            String s_filename = OpenRDPFile();
            // Only an existing file is read. Otherwise the memo keeps its current text.
            if (System.IO.File.Exists(s_filename))
            {
                String s_content = "";
                String s_data;
                using (System.IO.StreamReader sr = System.IO.File.OpenText(s_filename))
                {
                    // ReadLine strips \r\n, \n or \r endings alike, so a file with any of these
                    // endings ends up with CRLF separators.
                    while ((s_data = sr.ReadLine()) != null)
                    {
                        // The test is on the text built so far, so leading empty lines add
                        // nothing. Example: the lines "", "x", "", "y" give "x\r\n\r\ny".
                        if (s_content.Length > 0)
                        {
                            s_content = s_content + "\r\n" + s_data;
                        }
                        else
                        {
                            s_content = s_data;
                        }
                    }
                }
                // Setting EditValue goes through the binding, so the text reaches the rdpfile
                // column on the next EndCurrentEdit in SaveData.
                memo_rdpfile.EditValue = s_content;
            }
        }

        /// <summary>
        /// Save commits grid edits, writes the data, then resets the cached mail setup. It returns
        /// true even when SaveData has shown an error message.
        /// </summary>
        public override Boolean Save()
        {
            // Grid editors must post their values into the DataTables before SaveData scans
            // RowState.
            PostChangesInGrids();
            // SaveData catches every exception itself and shows a message, so any failure stays
            // inside this call.
            SaveData();
            // This runs after the write so the next read of the mail settings picks up the saved
            // values.
            ResetSetup();
            return true;
        }

        /// <summary>
        /// Each grid posts its open cell edit to its bound table.
        /// </summary>
        private void PostChangesInGrids()
        {
            gridWOemails.PostDataChanges();
            gridDEemails.PostDataChanges();
            gridNCemails.PostDataChanges();
            gridLEASEemails.PostDataChanges();
        }

        /// <summary>
        /// Clears the mail settings held by cJTMailMessage so they are read again.
        /// </summary>
        public void ResetSetup()
        {
            // Called through the type name, so it acts on the mail settings kept by cJTMailMessage
            // and not on this form.
            cJTMailMessage.ResetSetup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup. It creates the controls, sets their layout and default texts,
        /// fills the radio groups with their stored values, and wires btn_fetchrdp to
        /// simpleButton1_Click. SetPromptTexts later overwrites the captions it has keys for.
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
            this.xtraTabPage10 = new DevExpress.XtraTab.XtraTabPage();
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
            // xtraTabControl1
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.Size = new System.Drawing.Size(1258, 710);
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
            this.xtraTabPage9,
            this.xtraTabPage10});
            // xtraTabPage1
            this.xtraTabPage1.Controls.Add(this.group_inst);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage1.Text = "Installasjon og oppstart av ISY FDV";
            // group_inst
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
            this.group_inst.Size = new System.Drawing.Size(1252, 682);
            this.group_inst.TabIndex = 2;
            // btn_fetchrdp
            this.btn_fetchrdp.Location = new System.Drawing.Point(450, 630);
            this.btn_fetchrdp.Name = "btn_fetchrdp";
            this.btn_fetchrdp.Size = new System.Drawing.Size(300, 30);
            this.btn_fetchrdp.TabIndex = 7;
            this.btn_fetchrdp.Text = "Hent rdp-fil";
            this.btn_fetchrdp.Click += new System.EventHandler(this.simpleButton1_Click);
            // text_clickurl
            this.text_clickurl.Location = new System.Drawing.Point(250, 50);
            this.text_clickurl.Name = "text_clickurl";
            this.text_clickurl.Size = new System.Drawing.Size(700, 20);
            this.text_clickurl.TabIndex = 6;
            // lab_clickoncepath
            this.lab_clickoncepath.Location = new System.Drawing.Point(250, 30);
            this.lab_clickoncepath.Name = "lab_clickoncepath";
            this.lab_clickoncepath.Size = new System.Drawing.Size(245, 13);
            this.lab_clickoncepath.TabIndex = 5;
            this.lab_clickoncepath.Text = "URL for oppstart av ISY FDV ved bruk av ClickOnce";
            // lab_rdpfile
            this.lab_rdpfile.Location = new System.Drawing.Point(250, 90);
            this.lab_rdpfile.Name = "lab_rdpfile";
            this.lab_rdpfile.Size = new System.Drawing.Size(232, 13);
            this.lab_rdpfile.TabIndex = 4;
            this.lab_rdpfile.Text = "Innhold i rdp-fil bruk for start mot terminalserver";
            // memo_rdpfile
            this.memo_rdpfile.Location = new System.Drawing.Point(250, 110);
            this.memo_rdpfile.Name = "memo_rdpfile";
            this.memo_rdpfile.Properties.WordWrap = false;
            this.memo_rdpfile.Size = new System.Drawing.Size(700, 500);
            this.memo_rdpfile.TabIndex = 3;
            // lab_insttype
            this.lab_insttype.Location = new System.Drawing.Point(10, 30);
            this.lab_insttype.Name = "lab_insttype";
            this.lab_insttype.Size = new System.Drawing.Size(139, 13);
            this.lab_insttype.TabIndex = 2;
            this.lab_insttype.Text = "Hvordan er ISY FDV installert";
            // radio_insttype
            this.radio_insttype.Location = new System.Drawing.Point(10, 50);
            this.radio_insttype.Name = "radio_insttype";
            this.radio_insttype.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("CLIENT", "Klientinstallasjon"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("CLICKONCE", "ClickOnce"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("TERMSERV", "Terminalserver")});
            this.radio_insttype.Size = new System.Drawing.Size(200, 90);
            this.radio_insttype.TabIndex = 1;
            // xtraTabPage2
            this.xtraTabPage2.Controls.Add(this.groupControl1);
            this.xtraTabPage2.Name = "xtraTabPage2";
            this.xtraTabPage2.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage2.Text = "Sending av e-post";
            // groupControl1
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
            this.groupControl1.Size = new System.Drawing.Size(1252, 682);
            this.groupControl1.TabIndex = 1;
            // lab_mailfromname
            this.lab_mailfromname.Location = new System.Drawing.Point(10, 300);
            this.lab_mailfromname.Name = "lab_mailfromname";
            this.lab_mailfromname.Size = new System.Drawing.Size(199, 13);
            this.lab_mailfromname.TabIndex = 8;
            this.lab_mailfromname.Text = "Navn ved bruk av felles avsenderadresse";
            // txb_mail_fromname
            this.txb_mail_fromname.Location = new System.Drawing.Point(10, 320);
            this.txb_mail_fromname.Name = "txb_mail_fromname";
            this.txb_mail_fromname.Size = new System.Drawing.Size(250, 20);
            this.txb_mail_fromname.TabIndex = 7;
            // lab_maillinkurl
            this.lab_maillinkurl.Location = new System.Drawing.Point(10, 360);
            this.lab_maillinkurl.Name = "lab_maillinkurl";
            this.lab_maillinkurl.Size = new System.Drawing.Size(199, 13);
            this.lab_maillinkurl.TabIndex = 8;
            this.lab_maillinkurl.Text = "Navn ved bruk av felles avsenderadresse";
            // txb_mail_linkurl
            this.txb_mail_linkurl.Location = new System.Drawing.Point(10, 380);
            this.txb_mail_linkurl.Name = "txb_mail_linkurl";
            this.txb_mail_linkurl.Size = new System.Drawing.Size(250, 20);
            this.txb_mail_linkurl.TabIndex = 7;
            // lab_fromaddresstype
            this.lab_fromaddresstype.Location = new System.Drawing.Point(10, 140);
            this.lab_fromaddresstype.Name = "lab_fromaddresstype";
            this.lab_fromaddresstype.Size = new System.Drawing.Size(357, 13);
            this.lab_fromaddresstype.TabIndex = 6;
            this.lab_fromaddresstype.Text = "Adresse som brukes som avsenderadresse ved e-postsending fra  ISY FDV";
            // lab_mailfromaddress
            this.lab_mailfromaddress.Location = new System.Drawing.Point(10, 240);
            this.lab_mailfromaddress.Name = "lab_mailfromaddress";
            this.lab_mailfromaddress.Size = new System.Drawing.Size(213, 13);
            this.lab_mailfromaddress.TabIndex = 5;
            this.lab_mailfromaddress.Text = "Adresse ved bruk av felles avsenderadresse";
            // txb_mail_fromaddress
            this.txb_mail_fromaddress.Location = new System.Drawing.Point(10, 260);
            this.txb_mail_fromaddress.Name = "txb_mail_fromaddress";
            this.txb_mail_fromaddress.Size = new System.Drawing.Size(250, 20);
            this.txb_mail_fromaddress.TabIndex = 4;
            // radio_fromaddresstype
            this.radio_fromaddresstype.Location = new System.Drawing.Point(10, 160);
            this.radio_fromaddresstype.Name = "radio_fromaddresstype";
            this.radio_fromaddresstype.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("PERSONAL", "Personlig adresse fra innlogget bruker"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("MUTUAL", "Felles adresse")});
            this.radio_fromaddresstype.Size = new System.Drawing.Size(250, 60);
            this.radio_fromaddresstype.TabIndex = 3;
            // lab_emailtype
            this.lab_emailtype.Location = new System.Drawing.Point(10, 30);
            this.lab_emailtype.Name = "lab_emailtype";
            this.lab_emailtype.Size = new System.Drawing.Size(191, 13);
            this.lab_emailtype.TabIndex = 2;
            this.lab_emailtype.Text = "Hvordan skal e-post sendes fra ISY FDV";
            // radio_emailtype
            this.radio_emailtype.Location = new System.Drawing.Point(10, 50);
            this.radio_emailtype.Name = "radio_emailtype";
            this.radio_emailtype.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("INGEN", "Ingen sending"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("AUTOSEND", "Automatisk sending")});
            this.radio_emailtype.Size = new System.Drawing.Size(250, 60);
            this.radio_emailtype.TabIndex = 1;
            // xtraTabPage3
            this.xtraTabPage3.Controls.Add(this.group_docalert);
            this.xtraTabPage3.Controls.Add(this.group_exec_no);
            this.xtraTabPage3.Name = "xtraTabPage3";
            this.xtraTabPage3.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage3.Text = "xtraTabPage3";
            // group_docalert
            this.group_docalert.Controls.Add(this.lab_docalertbody);
            this.group_docalert.Controls.Add(this.lab_docalertsub);
            this.group_docalert.Controls.Add(this.txb_docalertsub);
            this.group_docalert.Controls.Add(this.memo_docalertbody);
            this.group_docalert.Location = new System.Drawing.Point(10, 246);
            this.group_docalert.Name = "group_docalert";
            this.group_docalert.Size = new System.Drawing.Size(900, 222);
            this.group_docalert.TabIndex = 2;
            this.group_docalert.Text = "Oppsett av e-post ved varsling av endring for et dokument";
            // lab_docalertbody
            this.lab_docalertbody.Location = new System.Drawing.Point(10, 80);
            this.lab_docalertbody.Name = "lab_docalertbody";
            this.lab_docalertbody.Size = new System.Drawing.Size(215, 13);
            this.lab_docalertbody.TabIndex = 4;
            this.lab_docalertbody.Text = "Innhold i e-post ved sending av arbeidsordre";
            // lab_docalertsub
            this.lab_docalertsub.Location = new System.Drawing.Point(10, 30);
            this.lab_docalertsub.Name = "lab_docalertsub";
            this.lab_docalertsub.Size = new System.Drawing.Size(214, 13);
            this.lab_docalertsub.TabIndex = 3;
            this.lab_docalertsub.Text = "Emne/overskrift for e-post med arbeidsordre";
            // txb_docalertsub
            this.txb_docalertsub.Location = new System.Drawing.Point(10, 50);
            this.txb_docalertsub.Name = "txb_docalertsub";
            this.txb_docalertsub.Size = new System.Drawing.Size(800, 20);
            this.txb_docalertsub.TabIndex = 2;
            // memo_docalertbody
            this.memo_docalertbody.Location = new System.Drawing.Point(10, 100);
            this.memo_docalertbody.Name = "memo_docalertbody";
            this.memo_docalertbody.Size = new System.Drawing.Size(800, 100);
            this.memo_docalertbody.TabIndex = 1;
            // group_exec_no
            this.group_exec_no.Controls.Add(this.lab_bodyexec_no);
            this.group_exec_no.Controls.Add(this.lab_subexec_no);
            this.group_exec_no.Controls.Add(this.txb_subexec_no);
            this.group_exec_no.Controls.Add(this.memo_bodyexec_no);
            this.group_exec_no.Location = new System.Drawing.Point(10, 10);
            this.group_exec_no.Name = "group_exec_no";
            this.group_exec_no.Size = new System.Drawing.Size(900, 226);
            this.group_exec_no.TabIndex = 1;
            this.group_exec_no.Text = "Oppsett av e-post ved sending av en arbeidsordre";
            // lab_bodyexec_no
            this.lab_bodyexec_no.Location = new System.Drawing.Point(10, 80);
            this.lab_bodyexec_no.Name = "lab_bodyexec_no";
            this.lab_bodyexec_no.Size = new System.Drawing.Size(215, 13);
            this.lab_bodyexec_no.TabIndex = 4;
            this.lab_bodyexec_no.Text = "Innhold i e-post ved sending av arbeidsordre";
            // lab_subexec_no
            this.lab_subexec_no.Location = new System.Drawing.Point(10, 30);
            this.lab_subexec_no.Name = "lab_subexec_no";
            this.lab_subexec_no.Size = new System.Drawing.Size(214, 13);
            this.lab_subexec_no.TabIndex = 3;
            this.lab_subexec_no.Text = "Emne/overskrift for e-post med arbeidsordre";
            // txb_subexec_no
            this.txb_subexec_no.Location = new System.Drawing.Point(10, 50);
            this.txb_subexec_no.Name = "txb_subexec_no";
            this.txb_subexec_no.Size = new System.Drawing.Size(800, 20);
            this.txb_subexec_no.TabIndex = 2;
            // memo_bodyexec_no
            this.memo_bodyexec_no.Location = new System.Drawing.Point(10, 100);
            this.memo_bodyexec_no.Name = "memo_bodyexec_no";
            this.memo_bodyexec_no.Size = new System.Drawing.Size(800, 100);
            this.memo_bodyexec_no.TabIndex = 1;
            // xtraTabPage4
            this.xtraTabPage4.Controls.Add(this.group_docalert_en);
            this.xtraTabPage4.Controls.Add(this.group_exec_en);
            this.xtraTabPage4.Name = "xtraTabPage4";
            this.xtraTabPage4.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage4.Text = "xtraTabPage4";
            // group_docalert_en
            this.group_docalert_en.Controls.Add(this.lab_docalertbody_en);
            this.group_docalert_en.Controls.Add(this.lab_docalertsub_en);
            this.group_docalert_en.Controls.Add(this.txb_docalertsub_en);
            this.group_docalert_en.Controls.Add(this.memo_docalertbody_en);
            this.group_docalert_en.Location = new System.Drawing.Point(10, 330);
            this.group_docalert_en.Name = "group_docalert_en";
            this.group_docalert_en.Size = new System.Drawing.Size(900, 300);
            this.group_docalert_en.TabIndex = 4;
            this.group_docalert_en.Text = "Oppsett av e-post ved varsling av endring for et dokument";
            // lab_docalertbody_en
            this.lab_docalertbody_en.Location = new System.Drawing.Point(10, 80);
            this.lab_docalertbody_en.Name = "lab_docalertbody_en";
            this.lab_docalertbody_en.Size = new System.Drawing.Size(215, 13);
            this.lab_docalertbody_en.TabIndex = 4;
            this.lab_docalertbody_en.Text = "Innhold i e-post ved sending av arbeidsordre";
            // lab_docalertsub_en
            this.lab_docalertsub_en.Location = new System.Drawing.Point(10, 30);
            this.lab_docalertsub_en.Name = "lab_docalertsub_en";
            this.lab_docalertsub_en.Size = new System.Drawing.Size(214, 13);
            this.lab_docalertsub_en.TabIndex = 3;
            this.lab_docalertsub_en.Text = "Emne/overskrift for e-post med arbeidsordre";
            // txb_docalertsub_en
            this.txb_docalertsub_en.Location = new System.Drawing.Point(10, 50);
            this.txb_docalertsub_en.Name = "txb_docalertsub_en";
            this.txb_docalertsub_en.Size = new System.Drawing.Size(800, 20);
            this.txb_docalertsub_en.TabIndex = 2;
            // memo_docalertbody_en
            this.memo_docalertbody_en.Location = new System.Drawing.Point(10, 100);
            this.memo_docalertbody_en.Name = "memo_docalertbody_en";
            this.memo_docalertbody_en.Size = new System.Drawing.Size(800, 100);
            this.memo_docalertbody_en.TabIndex = 1;
            // group_exec_en
            this.group_exec_en.Controls.Add(this.lab_bodyexec_en);
            this.group_exec_en.Controls.Add(this.lab_subexec_en);
            this.group_exec_en.Controls.Add(this.txb_subexec_en);
            this.group_exec_en.Controls.Add(this.memo_bodyexec_en);
            this.group_exec_en.Location = new System.Drawing.Point(10, 10);
            this.group_exec_en.Name = "group_exec_en";
            this.group_exec_en.Size = new System.Drawing.Size(900, 300);
            this.group_exec_en.TabIndex = 3;
            this.group_exec_en.Text = "Oppsett av e-post ved sending av en arbeidsordre";
            // lab_bodyexec_en
            this.lab_bodyexec_en.Location = new System.Drawing.Point(10, 80);
            this.lab_bodyexec_en.Name = "lab_bodyexec_en";
            this.lab_bodyexec_en.Size = new System.Drawing.Size(215, 13);
            this.lab_bodyexec_en.TabIndex = 4;
            this.lab_bodyexec_en.Text = "Innhold i e-post ved sending av arbeidsordre";
            // lab_subexec_en
            this.lab_subexec_en.Location = new System.Drawing.Point(10, 30);
            this.lab_subexec_en.Name = "lab_subexec_en";
            this.lab_subexec_en.Size = new System.Drawing.Size(214, 13);
            this.lab_subexec_en.TabIndex = 3;
            this.lab_subexec_en.Text = "Emne/overskrift for e-post med arbeidsordre";
            // txb_subexec_en
            this.txb_subexec_en.Location = new System.Drawing.Point(10, 50);
            this.txb_subexec_en.Name = "txb_subexec_en";
            this.txb_subexec_en.Size = new System.Drawing.Size(800, 20);
            this.txb_subexec_en.TabIndex = 2;
            // memo_bodyexec_en
            this.memo_bodyexec_en.Location = new System.Drawing.Point(10, 100);
            this.memo_bodyexec_en.Name = "memo_bodyexec_en";
            this.memo_bodyexec_en.Size = new System.Drawing.Size(800, 100);
            this.memo_bodyexec_en.TabIndex = 1;
            // xtraTabPage5
            this.xtraTabPage5.Name = "xtraTabPage5";
            this.xtraTabPage5.PageVisible = false;
            this.xtraTabPage5.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage5.Text = "xtraTabPage5";
            // xtraTabPage6
            this.xtraTabPage6.Name = "xtraTabPage6";
            this.xtraTabPage6.PageVisible = false;
            this.xtraTabPage6.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage6.Text = "xtraTabPage6";
            // xtraTabPage7
            this.xtraTabPage7.Name = "xtraTabPage7";
            this.xtraTabPage7.PageVisible = false;
            this.xtraTabPage7.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage7.Text = "xtraTabPage7";
            // xtraTabPage8
            this.xtraTabPage8.Name = "xtraTabPage8";
            this.xtraTabPage8.PageVisible = false;
            this.xtraTabPage8.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage8.Text = "xtraTabPage8";
            // xtraTabPage9
            this.xtraTabPage9.Name = "xtraTabPage9";
            this.xtraTabPage9.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage9.Text = "xtraTabPage9";
            // xtraTabPage10
            this.xtraTabPage10.Name = "xtraTabPage10";
            this.xtraTabPage10.Size = new System.Drawing.Size(1252, 682);
            this.xtraTabPage10.Text = "xtraTabPage10";
            // group_docalert_es
            this.group_docalert_es.Controls.Add(this.lab_docalertbody_es);
            this.group_docalert_es.Controls.Add(this.lab_docalertsub_es);
            this.group_docalert_es.Controls.Add(this.txb_docalertsub_es);
            this.group_docalert_es.Controls.Add(this.memo_docalertbody_es);
            this.group_docalert_es.Location = new System.Drawing.Point(10, 330);
            this.group_docalert_es.Name = "group_docalert_es";
            this.group_docalert_es.Size = new System.Drawing.Size(900, 300);
            this.group_docalert_es.TabIndex = 4;
            this.group_docalert_es.Text = "Oppsett av e-post ved varsling av endring for et dokument";
            // lab_docalertbody_es
            this.lab_docalertbody_es.Location = new System.Drawing.Point(10, 80);
            this.lab_docalertbody_es.Name = "lab_docalertbody_es";
            this.lab_docalertbody_es.Size = new System.Drawing.Size(215, 13);
            this.lab_docalertbody_es.TabIndex = 4;
            this.lab_docalertbody_es.Text = "Innhold i e-post ved sending av arbeidsordre";
            // lab_docalertsub_es
            this.lab_docalertsub_es.Location = new System.Drawing.Point(10, 30);
            this.lab_docalertsub_es.Name = "lab_docalertsub_es";
            this.lab_docalertsub_es.Size = new System.Drawing.Size(214, 13);
            this.lab_docalertsub_es.TabIndex = 3;
            this.lab_docalertsub_es.Text = "Emne/overskrift for e-post med arbeidsordre";
            // txb_docalertsub_es
            this.txb_docalertsub_es.Location = new System.Drawing.Point(10, 50);
            this.txb_docalertsub_es.Name = "txb_docalertsub_es";
            this.txb_docalertsub_es.Size = new System.Drawing.Size(800, 20);
            this.txb_docalertsub_es.TabIndex = 2;
            // memo_docalertbody_es
            this.memo_docalertbody_es.Location = new System.Drawing.Point(10, 100);
            this.memo_docalertbody_es.Name = "memo_docalertbody_es";
            this.memo_docalertbody_es.Size = new System.Drawing.Size(800, 100);
            this.memo_docalertbody_es.TabIndex = 1;
            // group_exec_es
            this.group_exec_es.Controls.Add(this.lab_bodyexec_es);
            this.group_exec_es.Controls.Add(this.lab_subexec_es);
            this.group_exec_es.Controls.Add(this.txb_subexec_es);
            this.group_exec_es.Controls.Add(this.memo_bodyexec_es);
            this.group_exec_es.Location = new System.Drawing.Point(10, 10);
            this.group_exec_es.Name = "group_exec_es";
            this.group_exec_es.Size = new System.Drawing.Size(900, 300);
            this.group_exec_es.TabIndex = 3;
            this.group_exec_es.Text = "Oppsett av e-post ved sending av en arbeidsordre";
            // lab_bodyexec_es
            this.lab_bodyexec_es.Location = new System.Drawing.Point(10, 80);
            this.lab_bodyexec_es.Name = "lab_bodyexec_es";
            this.lab_bodyexec_es.Size = new System.Drawing.Size(215, 13);
            this.lab_bodyexec_es.TabIndex = 4;
            this.lab_bodyexec_es.Text = "Innhold i e-post ved sending av arbeidsordre";
            // lab_subexec_es
            this.lab_subexec_es.Location = new System.Drawing.Point(10, 30);
            this.lab_subexec_es.Name = "lab_subexec_es";
            this.lab_subexec_es.Size = new System.Drawing.Size(214, 13);
            this.lab_subexec_es.TabIndex = 3;
            this.lab_subexec_es.Text = "Emne/overskrift for e-post med arbeidsordre";
            // txb_subexec_es
            this.txb_subexec_es.Location = new System.Drawing.Point(10, 50);
            this.txb_subexec_es.Name = "txb_subexec_es";
            this.txb_subexec_es.Size = new System.Drawing.Size(800, 20);
            this.txb_subexec_es.TabIndex = 2;
            // memo_bodyexec_es
            this.memo_bodyexec_es.Location = new System.Drawing.Point(10, 100);
            this.memo_bodyexec_es.Name = "memo_bodyexec_es";
            this.memo_bodyexec_es.Size = new System.Drawing.Size(800, 100);
            this.memo_bodyexec_es.TabIndex = 1;
            // labelControl1
            this.labelControl1.Location = new System.Drawing.Point(10, 80);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(215, 13);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Innhold i e-post ved sending av arbeidsordre";
            // labelControl2
            this.labelControl2.Location = new System.Drawing.Point(10, 30);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(214, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Emne/overskrift for e-post med arbeidsordre";
            // textEdit1
            this.textEdit1.Location = new System.Drawing.Point(10, 50);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(800, 20);
            this.textEdit1.TabIndex = 2;
            // memoEdit1
            this.memoEdit1.Location = new System.Drawing.Point(10, 100);
            this.memoEdit1.Name = "memoEdit1";
            this.memoEdit1.Size = new System.Drawing.Size(800, 100);
            this.memoEdit1.TabIndex = 1;
            // labelControl3
            this.labelControl3.Location = new System.Drawing.Point(10, 80);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(215, 13);
            this.labelControl3.TabIndex = 4;
            this.labelControl3.Text = "Innhold i e-post ved sending av arbeidsordre";
            // labelControl4
            this.labelControl4.Location = new System.Drawing.Point(10, 30);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(214, 13);
            this.labelControl4.TabIndex = 3;
            this.labelControl4.Text = "Emne/overskrift for e-post med arbeidsordre";
            // textEdit2
            this.textEdit2.Location = new System.Drawing.Point(10, 50);
            this.textEdit2.Name = "textEdit2";
            this.textEdit2.Size = new System.Drawing.Size(800, 20);
            this.textEdit2.TabIndex = 2;
            // memoEdit2
            this.memoEdit2.Location = new System.Drawing.Point(10, 100);
            this.memoEdit2.Name = "memoEdit2";
            this.memoEdit2.Size = new System.Drawing.Size(800, 100);
            this.memoEdit2.TabIndex = 1;
            // cJTMailSetup
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "cJTMailSetup";
            this.Size = new System.Drawing.Size(1274, 738);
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
    }
}
