/*
 * Shows two modal dialogs built from static forms over one database connection.
 * RegistrateMyResources collects a resource entry and inserts it into t219person_timer, and
 * ChooseResourceForCalendar records a calendar filter that callers read back through ChosenResType
 * and ChosenValue. In both, handlers wired to the form's controls set obj_form.DialogResult to
 * close the dialog. RegistrateMyResources stores the date and type controls in fields, and
 * btn_Click and fromdate_EditValueChanged read them from there. Those handlers therefore work only
 * after that method has looked the controls up.
 */
using System;
using System.Windows.Forms;
using FDVLib;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    public class cJTNewResource
    {
        /// <summary>
        /// Connection for every query, sequence call and insert in this class. It is set only by
        /// the constructor.
        /// </summary>
        private CommonLibraries.DatabaseManager.DatabaseHandler formactiveconn;
        /// <summary>
        /// Dialog currently shown by either public method. Handlers close it by setting its
        /// DialogResult, so it must be assigned before any handler can fire.
        /// </summary>
        private cObjectWindow obj_form;
        private DateTime d_date;
        private string s_cost_type;
        private int i_resid;

        /// <summary>
        /// Set only by the four selection handlers while ChooseResourceForCalendar is showing its
        /// dialog. It stays null if no handler has run.
        /// </summary>
        private string chosenrestype;
        public string ChosenResType { get { return chosenrestype; } }

        /// <summary>
        /// allpers_Click does not set this, so after an ALLPERS choice it keeps its earlier value,
        /// or null.
        /// </summary>
        private string chosenvalue;
        public string ChosenValue { get { return chosenvalue; } }

        /// <summary>
        /// Looked up in RegistrateMyResources and read later by fromdate_EditValueChanged and
        /// btn_Click.
        /// </summary>
        private SeldaNex.cJTDateEdit fromdate;
        private SeldaNex.cJTDateEdit todate;
        private cJTLookUpEdit restype;
        /// <summary>
        /// Starting value for both date edits. The one-argument constructor passes DateTime.Now.
        /// </summary>
        private DateTime initdate;

        public cJTNewResource(CommonLibraries.DatabaseManager.DatabaseHandler conn) : this(conn, DateTime.Now) { }
        /// <summary>
        /// Stays "0" and is converted by cFunctions.ObjectIdToInt for the objectid column.
        /// </summary>
        private string s_obj = "0";

        public cJTNewResource(CommonLibraries.DatabaseManager.DatabaseHandler conn, DateTime dt_init)
        {
            formactiveconn = conn;
            initdate = dt_init;
        }

        /// <summary>
        /// Reads the privat flag of a RES-category type from aktivitetstyper. isyNvl turns a null
        /// column into 'N' in SQL, and quotes in the code are doubled so it stays one literal. A
        /// non-OK status or any exception yields "N" instead of an error. The parameter hides the
        /// field of the same name.
        /// </summary>
        private string GetPrivate(string s_cost_type)
        {
            string s_retval = "OK";
            string s_ret = "N";
            try
            {
                s_retval = formactiveconn.GetText("select " + FDVLib.isyDBC.isyNvl("privat", "'N'") + " from aktivitetstyper where kode = '" + (s_cost_type ?? "").Replace("'", "''") + "' and kategori = 'RES'", ref s_ret);
                if (s_retval != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_retval);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException)
            {
                return "N";
            }
            catch (Exception)
            {
                return "N";
            }
            return s_ret;
        }

        public string RegistrateMyResources()
        {
            return RegistrateMyResources(false);
        }

        /// <summary>
        /// Returns "Cancel" only when the dialog closes without OK. In every other case it returns
        /// "OK", including when a caught exception has been shown to the user. The flag is not
        /// read.
        /// </summary>
        public string RegistrateMyResources(bool b_returndata)
        {
            string s_retval = "OK";
            string s_sql = "OK";
            try
            {
                obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYFRAVAR", "New");
                if (obj_form != null)
                {
                    // A control of another type makes the cast throw, and the catch blocks below
                    // show that message.
                    cJTButton okbutton = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                    cJTButton cancelbutton = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                    this.restype = (cJTLookUpEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("FRAVARTYPE");
                    this.fromdate = (SeldaNex.cJTDateEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("FRADATO");
                    fromdate.DateTime = this.initdate;

                    this.todate = (SeldaNex.cJTDateEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("TILDATO");
                    todate.DateTime = this.initdate;

                    DevExpress.XtraEditors.MemoEdit description = (DevExpress.XtraEditors.MemoEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("DESC");

                    cJTLookUpEdit persLookup = (cJTLookUpEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("PERSON");
                    if (persLookup != null)
                    {
                        // Prefills the current user. For the TIMEREG privilege texts "SEgne",
                        // "Les" and "Ingen" the person cannot be changed.
                        persLookup.EditValue = cStartData.MyPersonCode;
                        if (cStartData.GetPrivText("TIMEREG") == "SEgne" || cStartData.GetPrivText("TIMEREG") == "Les" || cStartData.GetPrivText("TIMEREG") == "Ingen")
                        {
                            persLookup.Properties.ReadOnly = true;
                        }
                    }


                    if (okbutton != null)
                    {
                        okbutton.Click += new EventHandler(btn_Click);
                    }

                    if (cancelbutton != null)
                    {
                        cancelbutton.Click += new EventHandler(btn2_Click);
                    }

                    if (fromdate != null)
                    {
                        fromdate.EditValueChanged += new EventHandler(fromdate_EditValueChanged);
                    }

                    // The OK button sets DialogResult.OK only after btn_Click has checked the
                    // dates and the type, so this branch can rely on restype having a value.
                    if (obj_form.ShowDialog() == DialogResult.OK)
                    {
                        string s_pers = cStartData.MyPersonCode;
                        // An empty person lookup falls back to the current user.
                        if (persLookup != null && persLookup.EditValue != null &&
                             persLookup.EditValue.ToString().Length > 0)
                        {
                            s_pers = persLookup.EditValue.ToString();
                        }

                        if (restype != null)
                        {
                            this.s_cost_type = restype.EditValue.ToString();
                            this.d_date = fromdate.DateTime.Date;
                            string s_private = GetPrivate(this.s_cost_type);
                            string s_subject = restype.Text;
                            string s_description = "";
                            if (description != null && description.EditValue != null)
                            {
                                s_description = description.EditValue.ToString();
                            }
                            // The end is pushed to the last second of the to day. A to date of day
                            // D at 14:30 becomes D at 23:59:59.
                            DateTime dt_to = todate.DateTime.Date;
                            DateTime dt_todate = dt_to.AddHours(23);
                            dt_todate = dt_todate.AddMinutes(59);
                            DateTime dt_tod = dt_todate.AddSeconds(59);

                            // Actual input
                            this.i_resid = 0;
                            // Reserves the row id from the RESOURCE sequence before the insert.
                            // Each failing database step below throws DatabaseException, which
                            // skips the insert and is shown to the user.
                            s_sql = formactiveconn.NextSequenceId(ref this.i_resid, "RESOURCE");
                            if (s_sql != "OK")
                            {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_sql);
                            }

                            int labelid = 0;
                            // The sortering value for this cost type becomes labelid. The code is
                            // quote-doubled as in GetPrivate.
                            s_sql = formactiveconn.GetInteger("select sortering from reslabels where label = '" + this.s_cost_type.Replace("'", "''") + "'", ref labelid);
                            if (s_sql != "OK")
                            {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_sql);
                            }
                            // The insert always stores a statusid of 0.
                            int statusid = 0;
                            // There are 17 placeholders for 17 columns. The parameters below are
                            // added in the same column order, so any column change must keep both
                            // lists in step.
                            s_sql = "insert into t219person_timer (resid, firma_k, person_k, resourceid, startdate, enddate, allday, objectid, cost_type, status, private, reg_av, reg_dato, subject, labelid, statusid, description) values (";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?, ";
                            s_sql += "?";
                            s_sql += ")";
                            formactiveconn.NewInsertCommand(s_sql);
                            formactiveconn.NewParameterValue("Insert", "resid", "int", 0, this.i_resid);
                            formactiveconn.NewParameterValue("Insert", "firma_k", "varchar2", 30, "INTERN");
                            formactiveconn.NewParameterValue("Insert", "person_k", "varchar2", 30, s_pers);
                            formactiveconn.NewParameterValue("Insert", "resourceid", "varchar2", 30, FDVSQL.cCommonSQL.GetPersonResourceId(formactiveconn, s_pers, "INTERN"));
                            // startdate keeps the time of the from date edit, while enddate is
                            // always the end of the to day.
                            formactiveconn.NewParameterValue("Insert", "startdate", "date", 70, fromdate.DateTime);
                            formactiveconn.NewParameterValue("Insert", "enddate", "date", 70, dt_tod);
                            formactiveconn.NewParameterValue("Insert", "allday", "varchar2", 10, "True");
                            formactiveconn.NewParameterValue("Insert", "objectid", "int", 0, cFunctions.ObjectIdToInt(s_obj));
                            formactiveconn.NewParameterValue("Insert", "cost_type", "varchar2", 10, this.s_cost_type);
                            formactiveconn.NewParameterValue("Insert", "status", "varchar2", 10, "GODKJENT");
                            formactiveconn.NewParameterValue("Insert", "private", "varchar2", 1, s_private);
                            formactiveconn.NewParameterValue("Insert", "reg_av", "varchar2", 10, cStartData.JTUser);
                            // The registration time is the local clock at insert.
                            formactiveconn.NewParameterValue("Insert", "reg_dato", "date", 70, DateTime.Now);
                            formactiveconn.NewParameterValue("Insert", "subject", "varchar2", 255, s_subject);
                            formactiveconn.NewParameterValue("Insert", "labelid", "int", 0, labelid);
                            formactiveconn.NewParameterValue("Insert", "statusid", "int", 0, statusid);
                            formactiveconn.NewParameterValue("Insert", "description", "varchar2", 4000, s_description);
                            int i_ret = -1;
                            s_sql = formactiveconn.ExecuteInsertSQL(ref i_ret);
                            if (s_sql != "OK")
                            {
                                throw new CommonLibraries.DatabaseManager.DatabaseException(s_sql);
                            }
                        }
                    }
                    else
                    {
                        s_retval = "Cancel";
                    }
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                // Errors are only shown here, not rethrown. The caller still gets "OK".
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return s_retval;
        }

        /// <summary>
        /// Keeps the to date from falling before the from date by copying the from value over. For
        /// example, a from date of D+2 with a to date of D sets the to date to D+2. Any exception,
        /// such as from a missing to control, is ignored.
        /// </summary>
        private void fromdate_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                DateTime d1 = fromdate.DateTime.Date;
                DateTime d2 = todate.DateTime.Date;
                if (DateTime.Compare(d1, d2) > 0)
                {
                    todate.EditValue = fromdate.EditValue;
                }
            }
            catch
            {
                // We don't care.
            }
        }

        /// <summary>
        /// Shows the VELGRES form and wires four controls, each of which records a choice and
        /// closes the dialog with OK. Returns "OK", "Cancel", or the text of a caught exception.
        /// The form is disposed after it closes.
        /// </summary>
        public string ChooseResourceForCalendar()
        {
            string s_retval = "OK";
            try
            {
                obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "VELGRES", "New");
                if (obj_form != null)
                {
                    cJTButton department = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("MINAVD");
                    cJTButton allpers = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("ALLEPERS");
                    cJTLookUpEdit depselect = (cJTLookUpEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("VELGAVD");
                    cJTLookUpEdit perscat = (cJTLookUpEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("PERSKAT");
                    if (department != null)
                    {
                        department.Click += new EventHandler(mydep_Click);
                    }
                    if (allpers != null)
                    {
                        allpers.Click += new EventHandler(allpers_Click);
                    }
                    if (depselect != null)
                    {
                        depselect.EditValueChanged += new EventHandler(dep_EditValueChanged);
                    }
                    if (perscat != null)
                    {
                        perscat.EditValueChanged += new EventHandler(perscat_EditValueChanged);
                    }

                    if (obj_form.ShowDialog() != DialogResult.OK)
                    {
                        s_retval = "Cancel";
                    }
                }
                obj_form.Dispose();
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                s_retval = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_retval = ex.Message;
            }
            return s_retval;
        }

        /// <summary>
        /// The chosen value is the sender's EditValue, so a null value would throw inside the
        /// handler.
        /// </summary>
        private void perscat_EditValueChanged(object sender, EventArgs e)
        {
            this.chosenrestype = "PERSCAT";
            this.chosenvalue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString();
            obj_form.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Leaves chosenvalue as it was.
        /// </summary>
        private void allpers_Click(object sender, EventArgs e)
        {
            this.chosenrestype = "ALLPERS";
            obj_form.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Uses the current user's department rather than a selected one.
        /// </summary>
        private void mydep_Click(object sender, EventArgs e)
        {
            this.chosenrestype = "DEPARTMENT";
            this.chosenvalue = cStartData.UserDepartment;
            obj_form.DialogResult = DialogResult.OK;
        }
        private void dep_EditValueChanged(object sender, EventArgs e)
        {
            this.chosenrestype = "DEPARTMENT";
            this.chosenvalue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue.ToString();
            obj_form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Compares the from day at midnight with the last second of the to day, so only a later
        /// from day is rejected. From D+1 to D gives D+1 00:00 &gt; D 23:59:59, which shows the
        /// message. A from and to date on the same day passes. After the date check, a type must be
        /// chosen before the dialog closes with OK.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            DateTime dt_from = fromdate.DateTime;
            DateTime d1 = dt_from.Date;
            DateTime dt_todate = todate.DateTime;
            DateTime dt1 = dt_todate.Date;
            dt_todate = dt1.AddHours(23);
            dt_todate = dt_todate.AddMinutes(59);
            dt1 = dt_todate.AddSeconds(59);

            if (DateTime.Compare(d1, dt1) > 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("TODATECANNOTBELESSTHANFROMDATE"));
                return;
            }

            if (restype.EditValue != null)
            {
                obj_form.DialogResult = DialogResult.OK;
                return;
            }
            
            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MUSTCHOOSEABSENCEREASON"));
        }

        /// <summary>
        /// Closes the dialog so that RegistrateMyResources returns "Cancel".
        /// </summary>
        private void btn2_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = DialogResult.Cancel;
        }
    }
}
