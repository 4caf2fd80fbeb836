/*
 * Opens two static dialogs through cObjectWindow over one shared database connection.
 * RegistrateMyResources shows the "NYFRAVAR" form and fills in the dates and the person. It wires
 * the OK, Cancel and from-date handlers, and when the dialog returns OK it inserts one absence row
 * into t219person_timer. That row uses a sequence id, a label sort value and a private flag, all
 * read from the database. ChooseResourceForCalendar shows the "VELGRES" form, whose button and
 * lookup handlers set ChosenResType and ChosenValue and close the dialog with OK. Every handler
 * closes whatever form obj_form currently holds, so the field links each method to its handlers.
 */
using System;
using System.Windows.Forms;

using JTLib;
using WELDEBEX;
using JTUserMessage;
using JTWin32;

using JTDBConn;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;


// støtte for å legge inn nye ressurser i Ressursplanleggeren

namespace SeldaNex
{
    public class cJTNewResource
    {
        // deklarer unik fil global conn
        JTDBConn.cDBConn formactiveconn;
        /// <summary>
        /// The dialog currently shown; the click and change handlers set its DialogResult to end
        /// ShowDialog.
        /// </summary>
        cObjectWindow obj_form;
        private DateTime d_date;
        /// <summary>
        /// Converted with ObjectIdToInt and stored in the objectid column of each inserted row.
        /// </summary>
        string s_obj = "0";
        private string s_cost_type;
        /// <summary>
        /// Filled by NextSequenceId just before the insert and used as the row's resid.
        /// </summary>
        private int i_resid;
        private string chosenrestype;
        /// <summary>
        /// Set only by the VELGRES handlers to "PERSCAT", "ALLPERS" or "DEPARTMENT"; a cancelled
        /// dialog leaves the previous value in place.
        /// </summary>
        public string ChosenResType
        {
            get { return chosenrestype; }
        }
        private string chosenvalue;

        /// <summary>
        /// Holds the category or department code; the "ALLPERS" choice does not reset it, so it
        /// keeps whatever an earlier choice stored.
        /// </summary>
        public string ChosenValue
        {
            get { return chosenvalue; }
        }

        /// <summary>
        /// The editors are kept in fields because btn_Click and fromdate_EditValueChanged read them
        /// after RegistrateMyResources has looked them up.
        /// </summary>
        cJTDateEdit fromdate = null;
        cJTDateEdit todate = null;
        cJTLookUpEdit restype = null;
        DateTime initdate;  // dato for fraværsregistrering (starttidspunkt)

        // sjekk om fravær er privat
        private string GetPrivate(string s_cost_type)
        {
            // Returns the privat flag of a RES-category activity code. nvl turns a null flag into
            // "N", and any failure, a null code included, also yields "N".
            string s_msg = "OK";
            string s_sifre = "N";
            try
            {
                // Single quotes are doubled so the code fits inside the SQL literal, e.g. O'B
                // becomes O''B.
                s_msg = formactiveconn.GetText("select nvl(privat,'N') from aktivitetstyper where kode = '" + s_cost_type.Replace("'", "''") + "' and kategori = 'RES'", ref s_sifre);
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }
            }
            catch (cDBException)
            {
                // cDBException
                return "N";
            }
            catch (Exception)
            {
                return "N";
            }
            return s_sifre;
        }

        // initier skjermbilde og registrer
        public cJTNewResource(JTDBConn.cDBConn conn)
            : this(conn, DateTime.Now)
        {
        }

        // andre konstruktør med med innstilt dato for fravær
        public cJTNewResource(JTDBConn.cDBConn conn, DateTime dt_init)
        {

            // registrer aktiv conn
            formactiveconn = conn;
            // Both date editors are filled with this value when the dialog opens.
            initdate = dt_init;

        }

        public string RegistrateMyResources()
        {
            // Delegates to the overload with b_returndata set to false.
            return RegistrateMyResources(false);
        }


        /// <summary>
        /// Returns "Cancel" only when the dialog is not closed with OK. Database and other errors
        /// are shown to the user but leave the returned status at "OK".
        /// </summary>
        public string RegistrateMyResources(bool b_returndata)
        {
            string s_status = "OK";
            string s_msg = "OK";
            try
            {


                obj_form = new SeldaNex.cObjectWindow(formactiveconn, "0", "STATIC", "NYFRAVAR", "New");

                if (obj_form != null)
                {

                    // Each control is looked up by its name on the static form and cast to the
                    // expected editor type.
                    cJTButton btn = (cJTButton)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("OKBTN");
                    cJTButton btn2 = (cJTButton)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("CANCELBTN");

                    restype = (cJTLookUpEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("FRAVARTYPE");

                    fromdate = (cJTDateEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("FRADATO");
                    fromdate.DateTime = initdate;

                    todate = (cJTDateEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("TILDATO");
                    todate.DateTime = initdate;

                    DevExpress.XtraEditors.MemoEdit memo = (DevExpress.XtraEditors.MemoEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("DESC");

                    // hvilken person skal registreres
                    cJTLookUpEdit person = (cJTLookUpEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("PERSON");
                    if (person != null)
                    {

                        // The person defaults to the logged-in user's own code.
                        person.EditValue = cStartData.MyPersonCode;
                        // låses
                        if (cStartData.GetPrivText("TIMEREG") == "SEgne" || cStartData.GetPrivText("TIMEREG") == "Les" || cStartData.GetPrivText("TIMEREG") == "Ingen")
                        {
                            person.Properties.ReadOnly = true;
                        }

                    }

                    if (btn != null)
                    {
                        // The OK button does not close the form by itself; btn_Click sets
                        // DialogResult only after its checks pass.
                        btn.Click += new EventHandler(this.btn_Click);
                    }
                    if (btn2 != null)
                    {
                        btn2.Click += new EventHandler(this.btn2_Click);
                    }

                    // sjekk datoer
                    if (fromdate != null)
                    {
                        fromdate.EditValueChanged += new EventHandler(this.fromdate_EditValueChanged);
                    }


                    // ShowDialog blocks until a handler sets DialogResult on obj_form or the
                    // window is closed.
                    if (obj_form.ShowDialog() == DialogResult.OK)
                    {
                        // forsette registrering av fravær
                        string s_person = cStartData.MyPersonCode;
                        // If the lookup is missing or empty, the row is saved for the logged-in
                        // user.
                        if (person != null && person.EditValue != null && person.EditValue.ToString().Length > 0)
                        {
                            s_person = person.EditValue.ToString();
                        }

                        if (restype != null)
                        {
                            // When the dialog was closed through btn_Click, this EditValue has
                            // already been checked for null.
                            s_cost_type = restype.EditValue.ToString();
                            d_date = fromdate.DateTime.Date;
                            // hent privateflag
                            string s_private = GetPrivate(s_cost_type);
                            string s_subject = restype.Text;


                            string s_notes = "";
                            if (memo != null && memo.EditValue != null)
                            {
                                s_notes = memo.EditValue.ToString();
                            }

                            // The end is the to-date at 23:59:59: a to-date holding 14:30 becomes
                            // 23:59:59 on that same day. startdate, by contrast, is stored with
                            // the from-date's time part intact.
                            DateTime fromtime = todate.DateTime.Date; // sett tidspunkt til slutten av dagen
                            fromtime = fromtime.AddHours(23);
                            fromtime = fromtime.AddMinutes(59);
                            DateTime totime = fromtime.AddSeconds(59);
                            i_resid = 0;
                            // get a new id for the appointment
                            s_msg = this.formactiveconn.NextSequenceId(ref i_resid, "RESOURCE");
                            if (s_msg != "OK")
                            {
                                throw new JTDBConn.cDBException(s_msg);
                            }
                            // henter sortering
                            int i_val = 0;
                            // The sortering value of the label whose name equals the cost type is
                            // stored as labelid.
                            s_msg = this.formactiveconn.GetInteger("select sortering from reslabels where label = '" + s_cost_type.Replace("'", "''") + "'", ref i_val);
                            if (s_msg != "OK")
                            {
                                throw new JTDBConn.cDBException(s_msg);
                            }
                            int i_status = 0; // default et eller annet
                            // The ? placeholders are positional, so the parameters below must be
                            // added in exactly the column order listed here.
                            this.formactiveconn.NewInsertCommand("insert into t219person_timer " +
                                "(resid, firma_k, person_k, resourceid, startdate, enddate, allday, objectid, " +
                                "cost_type, status, private, reg_av, reg_dato, subject, labelid, statusid, description) " +
                                "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)");
                            this.formactiveconn.NewParameterValue("Insert", "resid", "int", 0, i_resid);
                            this.formactiveconn.NewParameterValue("Insert", "firma_k", "varchar2", 30, "INTERN");
                            this.formactiveconn.NewParameterValue("Insert", "person_k", "varchar2", 30, s_person);
                            // The resource id is looked up for the chosen person under firm
                            // "INTERN".
                            this.formactiveconn.NewParameterValue("Insert", "resourceid", "varchar2", 30, WELDEBEX.cCommonSQL.GetPersonResourceId(this.formactiveconn, s_person, "INTERN"));
                            this.formactiveconn.NewParameterValue("Insert", "startdate", "date", 70, fromdate.DateTime);
                            this.formactiveconn.NewParameterValue("Insert", "enddate", "date", 70, totime);
                            // The allday flag is stored as the text "True", and the row is saved
                            // directly with status "GODKJENT".
                            this.formactiveconn.NewParameterValue("Insert", "allday", "varchar2", 10, "True");
                            this.formactiveconn.NewParameterValue("Insert", "objectid", "int", 0, JTLib.cFunctions.ObjectIdToInt(this.s_obj));
                            this.formactiveconn.NewParameterValue("Insert", "cost_type", "varchar2", 10, s_cost_type);
                            this.formactiveconn.NewParameterValue("Insert", "status", "varchar2", 10, "GODKJENT");
                            this.formactiveconn.NewParameterValue("Insert", "private", "varchar2", 1, s_private);
                            this.formactiveconn.NewParameterValue("Insert", "reg_av", "varchar2", 10, cStartData.JTUser);
                            this.formactiveconn.NewParameterValue("Insert", "reg_dato", "date", 70, DateTime.Now);
                            this.formactiveconn.NewParameterValue("Insert", "subject", "varchar2", 255, s_subject);
                            this.formactiveconn.NewParameterValue("Insert", "labelid", "int", 0, i_val);
                            this.formactiveconn.NewParameterValue("Insert", "statusid", "int", 0, i_status);
                            this.formactiveconn.NewParameterValue("Insert", "description", "varchar2", 4000, s_notes);

                            int i_rowsaffected = -1;
                            // The insert runs with the parameters collected above; a failure
                            // message is thrown and displayed by the catch below.
                            s_msg = this.formactiveconn.ExecuteInsertSQL(ref i_rowsaffected);
                            if (s_msg != "OK")
                            {
                                throw new JTDBConn.cDBException(s_msg);
                            }

                        }


                    }
                    else
                    {
                        s_status = "Cancel";
                    }
                }
            }
            catch (JTDBConn.cDBException err)
            {
                // JTMessage carries the connection's error text, which is shown instead of a
                // generic exception message.
                JTUserMessage.cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception exp)
            {
                JTUserMessage.cUserMessage.ShowMessage(exp.Message);
            }
            return s_status;
        }

        // feltstyring av datoverdiene på a skjermbilde
        private void fromdate_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Only date parts are compared. If the from-date moves past the to-date, the
                // to-date is set to the same value, e.g. from day 10 and to day 8 makes the
                // to-date day 10. Any exception is swallowed, so a missing editor is ignored.
                DateTime d_fromtime = this.fromdate.DateTime.Date;
                DateTime d_totime = this.todate.DateTime.Date;

                int i_value = DateTime.Compare(d_fromtime, d_totime);

                if (i_value > 0)
                {
                    this.todate.EditValue = this.fromdate.EditValue;
                }
            }
            catch { }
        }





        // klikkfunksjoner
        private void btn_Click(object sender, EventArgs e)
        {
            // sjekk om registreringen er gyldig, dvs fradato er før tildato
            DateTime d_fromtime = this.fromdate.DateTime.Date;
            DateTime d_totime = this.todate.DateTime.Date;
            // The to-date is pushed to 23:59:59, so a range that starts and ends on the same day
            // passes. Only a from-date on a later day than the to-date is rejected.
            DateTime totime = d_totime.AddHours(23);
            totime = totime.AddMinutes(59);
            totime = totime.AddSeconds(59);

            int i_value = DateTime.Compare(d_fromtime, totime);

            if (i_value > 0)
            {
                JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("TODATECANNOTBELESSTHANFROMDATE"));
            }
            else
            {
                // fravartype må være valgt
                if (this.restype.EditValue != null)
                {
                    obj_form.DialogResult = DialogResult.OK;
                }
                else
                {
                    JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MUSTCHOOSEABSENCEREASON"));
                }
            }
        }

        private void btn2_Click(object sender, EventArgs e)
        {
            // Ends ShowDialog with Cancel, so RegistrateMyResources returns "Cancel" without
            // saving.
            obj_form.DialogResult = DialogResult.Cancel;
        }

        // funksjoner for person/ressursplanleggeren



        // for valg av felles ressurs for alle som skal se registreringen
        public string ChooseResourceForCalendar()
        {
            // Returns "OK", "Cancel" or the text of a caught error message. On "OK" the caller
            // reads ChosenResType and ChosenValue.
            string s_msg = "OK";
            try
            {

                obj_form = new SeldaNex.cObjectWindow(formactiveconn, "0", "STATIC", "VELGRES", "New");
                // logikk for valg av ressurs

                if (obj_form != null)
                {

                    cJTButton valgtagdel = (cJTButton)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("MINAVD");
                    cJTButton valgtalleber = (cJTButton)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("ALLEPERS");
                    cJTLookUpEdit valgtavdeling = (cJTLookUpEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("VELGAVD");
                    cJTLookUpEdit valgtkat = (cJTLookUpEdit)((SeldaNex.cStaticForm)(obj_form.ObjectForm)).GetControl("PERSKAT");

                    if (valgtagdel != null)
                    {
                        valgtagdel.Click += new EventHandler(this.mydep_Click);

                    }
                    if (valgtalleber != null)
                    {
                        valgtalleber.Click += new EventHandler(this.allpers_Click);
                    }
                    if (valgtavdeling != null)
                    {
                        valgtavdeling.EditValueChanged += new EventHandler(this.dep_EditValueChanged);
                    }

                    if (valgtkat != null)
                    {
                        valgtkat.EditValueChanged += new EventHandler(this.perscat_EditValueChanged);
                    }


                    // The handlers have already filled the chosen type and value before setting
                    // OK, so nothing is left to do here.
                    if (obj_form.ShowDialog() == DialogResult.OK)
                    {
                        // skjer i egne klikkfunksjoner

                    }
                    else
                    {
                        s_msg = "Cancel";
                    }
                }

                // The form is disposed after the dialog has ended, but obj_form still refers to
                // it.
                obj_form.Dispose();

            }
            catch (JTDBConn.cDBException err)
            {
                // cDBException
                s_msg = err.JTMessage;
            }
            catch (Exception exp)
            {
                s_msg = exp.Message;
            }
            return s_msg;
        }

        private void perscat_EditValueChanged(object sender, EventArgs e)
        {
            // Picking a person category closes the dialog at once and stores the selected category
            // code.
            this.chosenrestype = "PERSCAT";
            this.chosenvalue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString();
            obj_form.DialogResult = DialogResult.OK;
        }

        private void allpers_Click(object sender, EventArgs e)
        {
            // Choosing all persons needs no value, so only the type is set.
            this.chosenrestype = "ALLPERS";
            obj_form.DialogResult = DialogResult.OK;
        }

        private void mydep_Click(object sender, EventArgs e)
        {
            this.chosenrestype = "DEPARTMENT";
            // Uses the logged-in user's own department as the value.
            this.chosenvalue = cStartData.UserDepartment;
            obj_form.DialogResult = DialogResult.OK;
        }

        private void dep_EditValueChanged(object sender, EventArgs e)
        {
            this.chosenrestype = "DEPARTMENT";
            // Picking a department in the lookup stores the same type as the my-department button,
            // but with the selected code.
            this.chosenvalue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString();
            obj_form.DialogResult = DialogResult.OK;
        }




    }

}
