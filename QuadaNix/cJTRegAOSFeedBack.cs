/*
 * Shows the static "AOSFEEDBACK" dialog for a task, prefills the responsible person, and on OK
 * inserts one feedback row into T275AOS_ENDRINGSBEHOV and commits it. The constructor stores the
 * connection, which both builds the dialog and writes the row. RegAOSFeedBack wires the OK and
 * Cancel buttons to handlers that close the dialog through the shared obj_form field. Errors are
 * shown to the user and turn the result into "Cancel".
 */
using System;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using DevExpress.XtraBars;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using GalbeLor;
using FDVUserMessage;
using SeldaNex;


namespace QuadaNix
{
    /// <summary>
    /// Registers feedback on a needed change for a task.
    /// </summary>
    internal class cJTRegAOSFeedBack
    {
        /// <summary>
        /// Set by RegAOSFeedBack before the buttons are wired, so the click handlers can close this
        /// dialog.
        /// </summary>
        private cObjectWindow obj_form = null;
        private DatabaseHandler formactiveconn = null;

        public cJTRegAOSFeedBack(DatabaseHandler conn)
		{
            formactiveconn = conn;
		}

        /// <summary>
        /// Returns "Cancel" when the user cancels or an error is shown, otherwise "OK". The id is
        /// passed as a string to the responsible-person lookup and converted to int for the insert.
        /// </summary>
        public string RegAOSFeedBack(string js_objectid)
        {
            string rv = "OK",
                   msg = "OK";

            int objectid = 0; 

            try
            {
                obj_form = new cObjectWindow(this.formactiveconn, "0", "STATIC", "AOSFEEDBACK", "New");

                if (obj_form != null)
                {
                    obj_form.Height = 420;


                    try
                    {
                        // A non-numeric id shows the message, sets the result to "Cancel" and
                        // leaves objectid at 0.
                        objectid = Convert.ToInt32(js_objectid);
                    }
                    catch (Exception e)
                    {
                        cUserMessage.ShowMessage(e.Message);
                        rv = "Cancel";
                    }



                    // Controls are found by name on the static form; a null result just skips
                    // wiring or reading that control.
                    cJTButton btn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                    cJTButton btn2 = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");
                    MemoEdit memo = (MemoEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("MERKNAD");
                    SeldaNex.cJTMRUEdit hourid = (SeldaNex.cJTMRUEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("ANSVARLIG");

                    if (btn != null)
                    {
                        btn.Click += new EventHandler(btn_Click);
                    }

                    if (btn2 != null)
                    {
                        btn2.Click += new EventHandler(btn2_Click);
                    }

                    if (hourid != null)
                    {
                      // Prefills the responsible person for this task so the user only edits it
                      // when needed.
                      hourid.EditValue = cCommonSQL.GetPersonResponsibleForAOS(this.formactiveconn, js_objectid); 
                    }

                    if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string ansvarlig = "";

                        

                        // Empty selections are stored as empty strings rather than nulls.
                        if (hourid != null && hourid.EditValue != null)
                        {
                            ansvarlig = hourid.EditValue.ToString();
                        }

                        string merknad = "";

                        if (memo != null && memo.EditValue != null)
                        {
                            merknad = memo.EditValue.ToString();
                        }


                        int newid = 0;

                        // Reserves the new row's primary key; a non-OK message aborts before
                        // anything is inserted.
                        msg = this.formactiveconn.NextObjectId(ref newid);

                        if (msg != "OK")
                        {
                            throw new Exception(msg);
                        }



                        // The ? placeholders bind by position, so the column list and the
                        // parameter calls below must stay in the same order.
                        this.formactiveconn.NewInsertCommand("insert into T275AOS_ENDRINGSBEHOV (objectid, js_objectid, merknad, reg_dato, reg_av, ansvarlig, status_k, " + cStartData.timestampfieldname + ") values (?, ?, ?, ?, ?, ?, ?, ?)");

                        this.formactiveconn.NewParameterValue("Insert", "objectid", "int", 0, newid);
                        this.formactiveconn.NewParameterValue("Insert", "js_objectid", "int", 0, objectid);
                        this.formactiveconn.NewParameterValue("Insert", "merknad", "varchar2", 4000, merknad);
                        this.formactiveconn.NewParameterValue("Insert", "reg_dato", "date", 70, DateTime.Now);
                        this.formactiveconn.NewParameterValue("Insert", "reg_av", "varchar2", 10, cStartData.JTUser);
                        this.formactiveconn.NewParameterValue("Insert", "ansvarlig", "varchar2", 255, ansvarlig);
                        // Every new row starts with status "R".
                        this.formactiveconn.NewParameterValue("Insert", "status_k", "varchar2", 1, "R");
                        // The timestamp column name comes from startup data, and its value is the
                        // tick count stored as text.
                        this.formactiveconn.NewParameterValue("Insert", cStartData.timestampfieldname, "varchar2", 30, cFunctions.JTTicks().ToString());


                        int supid = -1;
                        msg = this.formactiveconn.ExecuteInsertSQL(ref supid);

                        if (msg != "OK")
                        {
                            // Raised as DatabaseException so the handler below shows its
                            // DatabaseMessage.
                            throw new DatabaseException(msg);
                        }


                        // Reached only after both the key and the insert return "OK".
                        this.formactiveconn.Commit();
                    }
                    else
                    {
                        rv = "Cancel";
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
                rv = "Cancel";
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
                rv = "Cancel";
            }

            return rv;
        }

        private void btn2_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on the modal form ends ShowDialog with Cancel.
            obj_form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          
        }

        private void btn_Click(object sender, EventArgs e)
        {
            // Ends ShowDialog with OK, which triggers the insert in RegAOSFeedBack.
            obj_form.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

    }
}
