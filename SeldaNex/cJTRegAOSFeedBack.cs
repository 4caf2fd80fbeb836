/*
 * Registers a feedback row for an object identified by js_objectid. RegAOSFeedBack opens the
 * static AOSFEEDBACK window, prefills the responsible person and shows it modally. The window's
 * OKBTN and CANCELBTN are wired to handlers that set the dialog result on obj_form. On OK it takes
 * a new object id, inserts one row into T275AOS_ENDRINGSBEHOV and commits; "Cancel" is returned on
 * cancel or on any caught error.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;

using JTWin32;
using JTDBConn;
using WELDEBEX;
using JTLib;
using JTUserMessage;
namespace SeldaNex
{
	internal class cJTRegAOSFeedBack
	{

        private cDBConn formactiveconn;

        /// <summary>
        /// Kept as a field because the button handlers must reach the window to set its
        /// DialogResult.
        /// </summary>
        private cObjectWindow obj_form;

        public cJTRegAOSFeedBack(cDBConn conn)
		{
            formactiveconn = conn;
		}

        public string RegAOSFeedBack(string js_objectid)
        {
            string s_return = "OK";
            string s_sql = "OK";

            int jobnr = 0;
            try
            {
                obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "AOSFEEDBACK", "New");

                if (obj_form != null)
                {
                    obj_form.Height = 420;

                    try
                    {
                        // The id must parse as an Int32 for the js_objectid column; on failure the
                        // message is shown and the result becomes "Cancel".
                        jobnr = Convert.ToInt32( js_objectid );
                    }
                    catch (Exception exc2)
                    {
                        cUserMessage.ShowMessage(exc2.Message);
                        s_return = "Cancel";
                    }

                    // Adding eventhandlers to Save and Cancel button
                    cJTButton OKBtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                    cJTButton CancelBtn = (cJTButton)((cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                    DevExpress.XtraEditors.MemoEdit merknad = (DevExpress.XtraEditors.MemoEdit)((cStaticForm)obj_form.ObjectForm).GetControl("MERKNAD");
                    cJTMRUEdit ansvarlig = (cJTMRUEdit)((cStaticForm)obj_form.ObjectForm).GetControl("ANSVARLIG");

                    if (OKBtn != null) OKBtn.Click += new EventHandler(btn_Click);
                    if (CancelBtn != null) CancelBtn.Click += new EventHandler(btn2_Click);

                    // The prefill lookup uses the id string as passed in.
                    if (ansvarlig != null) ansvarlig.EditValue = cCommonSQL.GetPersonResponsibleForAOS(formactiveconn, js_objectid);

                    if (obj_form.ShowDialog() == DialogResult.OK)
                    {
                        string s_ansvarlig = "";
                        // Empty fields become empty strings rather than null.
                        if (ansvarlig != null && ansvarlig.EditValue != null) s_ansvarlig = ansvarlig.EditValue.ToString();
                        string s_merknad = "";
                        if (merknad != null && merknad.EditValue != null) s_merknad = merknad.EditValue.ToString();

                        int js_objid = 0;
                        // NextObjectId fills js_objid by reference; a status other than "OK" is
                        // thrown and ends in the generic catch with its message shown.
                        s_sql = formactiveconn.NextObjectId( ref js_objid );
                        if ( s_sql != "OK" )
                        {
                            throw new Exception( s_sql );
                        }

                        // The eight NewParameterValue calls below follow this column list one for
                        // one, in order.
                        formactiveconn.NewInsertCommand("insert into T275AOS_ENDRINGSBEHOV " + 
                            "(objectid, js_objectid, merknad, reg_dato, reg_av, ansvarlig, status_k, timestamp) " + 
                            "values (?, ?, ?, ?, ?, ?, ?, ?)" );

                        formactiveconn.NewParameterValue("Insert", "objectid", "int", 0, js_objid);
                        formactiveconn.NewParameterValue("Insert", "js_objectid", "int", 0, jobnr);
                        formactiveconn.NewParameterValue("Insert", "merknad", "varchar2", 4000, s_merknad);
                        formactiveconn.NewParameterValue("Insert", "reg_dato", "date", 70, DateTime.Now);
                        formactiveconn.NewParameterValue("Insert", "reg_av", "varchar2", 10, cStartData.JTUser);
                        formactiveconn.NewParameterValue("Insert", "ansvarlig", "varchar2", 255, s_ansvarlig);
                        formactiveconn.NewParameterValue("Insert", "status_k", "varchar2", 1, "R");
                        formactiveconn.NewParameterValue( "Insert", "timestamp", "varchar2", 30, cFunctions.JTTicks().ToString() );  // NOT a DATE!!!!

                        int i_inscount = -1;

                        // i_inscount receives the inserted row count by reference; a non-OK status
                        // is thrown as cDBException, so the commit below is skipped.
                        s_sql = formactiveconn.ExecuteInsertSQL(ref i_inscount);
                        if (s_sql != "OK")
                        {
						    throw new cDBException( s_sql );
                        }
                        
                        formactiveconn.Commit();
                    }
                    else
                    {
                        // Cancel, or any other way of closing the window, writes nothing.
                        s_return = "Cancel";
                    }
                }
            }
            catch (cDBException dbe)
            {
                cUserMessage.ShowMessage(dbe.JTMessage);
                s_return = "Cancel";
            }
            catch (Exception exc1)
            {
                cUserMessage.ShowMessage(exc1.Message);
                s_return = "Cancel";
            }

            return s_return;
        }

        /// <summary>
        /// Setting DialogResult closes the modal window and is what ShowDialog returns in
        /// RegAOSFeedBack.
        /// </summary>
        void btn2_Click(object sender, EventArgs e)
        {
            this.obj_form.DialogResult = DialogResult.Cancel;
        }

        void btn_Click(object sender, EventArgs e)
        {
            this.obj_form.DialogResult = DialogResult.OK;
        }
	}
}
