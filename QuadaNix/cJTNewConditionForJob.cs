using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using FDVSQL;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using SeldaNex;
namespace QuadaNix
{
    public class cJTNewConditionForJob
    {
        /// <summary>
        /// Returned by ShowWindow; starts as true, and the pick-list and lookup branches of the
        /// constructor set it to true again.
        /// </summary>
        private System.Boolean b_showwind = true;
        /// <summary>
        /// The record being edited. Its ObjectCategory decides which tables are read and which
        /// child table SaveCondValues writes, and its Save is called at the end of SaveCondValues.
        /// </summary>
        private FDVSQL.cObject dataval_object;
        /// <summary>
        /// The parent row's objid as a string, or "0" when ObjectCategory matches none of the
        /// handled categories. It is the equipment filter in GetCondForEquip's SQL, is passed to
        /// every cLOV, and becomes uts_objectid for conditions created from 'P' codes when the
        /// chosen rows carry no objid.
        /// </summary>
        private string s_utsobj = "0";
        /// <summary>
        /// Connection shared by every query, save and transaction in this class.
        /// </summary>
        private DatabaseHandler formactiveconn;
        /// <summary>
        /// Two-list picker built for the Cond/Consept events; ShowPickList tries it before lov and
        /// obj_form.
        /// </summary>
        private cJTPickList cond_choose;
        /// <summary>
        /// Lookup dialog built for CondOtherEquip, CheckListOtherEquip, CounterJS and MeterJS;
        /// ShowPickList uses it only when cond_choose is null.
        /// </summary>
        private cLOV lov;
        /// <summary>
        /// Created on first use by GetCondForEquip or GetConseptForEquip. Each query fills the
        /// table named by its s_tablename argument, so the "Source" and "Destination" lists of
        /// CondToU sit side by side in the same set.
        /// </summary>
        private DataSet pl_dataset;
        /// <summary>
        /// Static form used by the form-based events. btn_Click and btn2_Click set its
        /// DialogResult, and ShowPickList returns that result when no picker or lookup was
        /// prepared.
        /// </summary>
        private cObjectWindow obj_form;
        /// <summary>
        /// Event string kept from the constructor, because SaveCondValues runs later and needs it
        /// to pick the target table.
        /// </summary>
        private string s_event;
        /// <summary>
        /// newcheck is fetched for all three checkpoint events. The controls after it are fetched
        /// only for the NYCHECKJOB form and stay null otherwise, which is why
        /// ToggleNewCheckPointFields and the handlers test each one before use.
        /// </summary>
        private cJTTextEdit newcheck;
        private cJTLabel newchecklabel;
        private cJTLookUpEdit newcheckexists;
        private cJTLabel newcheckexistslabel;
        private cJTCheckEdit chb_new;
        private cJTCheckEdit chb_useexist;
        private cJTCheckEdit chb_otherequip;
        private cJTCodeTextEdit equip;
        private cJTLabel equiplabel;
        /// <summary>
        /// First row of the parent table chosen by ObjectCategory; stays null for any other
        /// category.
        /// </summary>
        private DataRow parentrow;

        #region Functions
        /// <summary>
        /// Does all setup work in one place. It resolves the parent row, builds the dialog for the
        /// pick-list and lookup events, and, for the form events, shows the form modally and saves
        /// the new condition on OK before returning. An exception stops the rest of the current
        /// branch and is shown as a message.
        /// </summary>
        public cJTNewConditionForJob(DatabaseHandler conn, FDVSQL.cObject dbval_obj, string s_param)
        {
            // Holds the result of each cCondition.Save. Any value other than "OK" is rethrown as a
            // DatabaseException so the catch at the end shows it.
            string s_message = "OK";
            try
            {
                formactiveconn = conn;
                dataval_object = dbval_obj;

                // Each category keeps its header row in its own table, and M_A and PTASK read the
                // same job specification table as JS. Every branch reads Rows[0], so an empty
                // parent table raises IndexOutOfRangeException, which the general catch shows as a
                // message.
                if (dataval_object.ObjectCategory == "J")
                {
                    parentrow = dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0];
                    s_utsobj = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]);
                }
                else if (dataval_object.ObjectCategory == "JS")
                {
                    parentrow = dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
                    s_utsobj = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"]);
                }
                else if (dataval_object.ObjectCategory == "M_A" || dataval_object.ObjectCategory == "PTASK")
                {
                    parentrow = dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
                    s_utsobj = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"]);
                }
                else if (dataval_object.ObjectCategory == "U")
                {
                    parentrow = dataval_object.DSObject.Tables["utstyr"].Rows[0];
                    s_utsobj = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                }

                // Stored before branching so SaveCondValues, called later from ShowPickList or the
                // picker's OK event, knows which event opened the dialog.
                s_event = s_param;
                if (s_param == "CondToJ")
                {
                    // Source lists the parameters and existing conditions for the parent's
                    // equipment; destination lists the conditions already on the job. Destination
                    // codes are 'T' plus tilst_objectid, the same form used for existing
                    // conditions in the source, so the picker and SaveCondValues can match entries
                    // by code.
                    cond_choose = new cJTPickList();

                    DataTable dt_source = GetCondForEquip();
                    DataTable dt_destination = GetCondForJob();

                    cond_choose.SetSourceData(dt_source, "Navn", "Kode");
                    cond_choose.SetDestinationData(dt_destination, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "ConseptToJ")
                {
                    // Source lists parameters of category KONSEPT not yet attached to this job;
                    // destination lists the attached ones from t260vedlkonsepter.
                    cond_choose = new cJTPickList();
                    DataTable dt_source = GetConseptForEquip("Source");
                    DataTable dt_destination = GetConseptForJob();
                    cond_choose.SetSourceData(dt_source, "Navn", "Kode");
                    cond_choose.SetDestinationData(dt_destination, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "CondToJS")
                {
                    // Same as CondToJ except that the destination comes from the job
                    // specification's t246js_tilstander_t rows.
                    cond_choose = new cJTPickList();
                    DataTable dt_source = GetCondForEquip();
                    DataTable dt_destination = GetCondForJS();
                    cond_choose.SetSourceData(dt_source, "Navn", "Kode");
                    cond_choose.SetDestinationData(dt_destination, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "ConseptToJS")
                {
                    // Same as ConseptToJ; GetConseptForJS reads the same t260vedlkonsepter table
                    // as GetConseptForJob.
                    cond_choose = new cJTPickList();
                    DataTable dt_source = GetConseptForEquip("Source");
                    DataTable dt_destination = GetConseptForJS();
                    cond_choose.SetSourceData(dt_source, "Navn", "Kode");
                    cond_choose.SetDestinationData(dt_destination, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "CondOtherEquip")
                {
                    // Only the first table found is read: when the job's t161 table is present,
                    // the job specification table is not looked at.
                    List<int> tilstListe = new List<int>();
                    //Legg til evt eksisterende tilstander fra jobb. Ikke vis disse i lista:
                    if (dbval_obj.DSObject.Tables.Contains("t161tilstander_verdi_t"))
                    {
                        foreach (DataRow dr in dbval_obj.DSObject.Tables["t161tilstander_verdi_t"].Rows)
                        {
                            tilstListe.Add(FDVLib.cFunctions.ObjectIdToInt(dr["tilst_objectid"]));
                        }
                    }
                    else if (dbval_obj.DSObject.Tables.Contains("t246js_tilstander_t"))
                    {
                        foreach (DataRow dr in dbval_obj.DSObject.Tables["t246js_tilstander_t"].Rows)
                        {
                            tilstListe.Add(FDVLib.cFunctions.ObjectIdToInt(dr["tilst_objectid"]));
                        }
                    }
                    // The collected ids and s_utsobj go to cLOV together with the folder key. The
                    // chosen nodes are turned into codes later in ShowPickList.
                    lov = new cLOV(formactiveconn, "", "FOLDER_U_COND", null, null, true, tilstListe, s_utsobj);
                    b_showwind = true;
                }
                else if (s_param == "CheckListOtherEquip")
                {
                    // CheckListOtherEquip, CounterJS and MeterJS each open cLOV with a different
                    // folder key and no id list. The table the chosen rows go into is decided
                    // later in SaveCondValues from s_event and ObjectCategory.
                    lov = new cLOV(formactiveconn, "", "FOLDER_U_SPKT", null, null, true, null, s_utsobj);
                    b_showwind = true;
                }
                else if (s_param == "CounterJS")
                {
                    lov = new cLOV(formactiveconn, "", "FOLDER_U_COUN", null, null, true, null, s_utsobj);
                    b_showwind = true;
                }
                else if (s_param == "MeterJS")
                {
                    lov = new cLOV(formactiveconn, "", "FOLDER_U_METE", null, null, true, null, s_utsobj);
                    b_showwind = true;
                }

                //SEKUNDÆRPICKLISTE for å velge tilstander til utstyrsprosedyre
                else if (s_param == "CondToU")
                {
                    cond_choose = new cJTPickList();

                    // The source holds only new parameters and the destination only existing
                    // conditions, each loaded into its own table of pl_dataset. A row moved from
                    // source to destination therefore carries a 'P' code, and SaveCondValues
                    // creates a condition for it. ObjectCategory is U here, so no "new" prefix is
                    // added to the names.
                    DataTable dt_source = GetCondForEquip(true, false, "Source");
                    DataTable dt_destination = GetCondForEquip(false, true, "Destination");

                    cond_choose.SetSourceData(dt_source, "Navn", "Kode");
                    cond_choose.SetDestinationData(dt_destination, "Navn", "Kode");
                    b_showwind = true;
                }
                else if (s_param == "CheckToU"
                    || s_param == "CheckListItemJS"
                    || s_param == "CheckListItemJ")
                {
                    string s_form = "NYCHECKJOB";
                    if (s_param == "CheckToU")
                    {
                        s_form = "NYCHECK";

                    }
                    // ShowDialog further down blocks, so every save for this event finishes inside
                    // the constructor, and ShowPickList later only returns the form's
                    // DialogResult.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", s_form, "New");
                    if (obj_form != null)
                    {
                        // Controls are fetched by name from the static form. The buttons are
                        // null-checked before their handlers are wired.
                        cJTButton okbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                        newcheck = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYCHECK");

                        if (s_form == "NYCHECKJOB")
                        {
                            // The handlers are attached before chb_new is set to checked further
                            // down, so that assignment already runs chb_new_CheckedChanged and
                            // sets the initial field visibility.
                            chb_new = (cJTCheckEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NEWTASK");
                            chb_new.CheckedChanged += new EventHandler(chb_new_CheckedChanged);
                            chb_useexist = (cJTCheckEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("EXISTTASK");
                            if (chb_useexist != null)
                            {
                                chb_useexist.CheckedChanged += new EventHandler(chb_useexist_CheckedChanged);
                            }
                            chb_otherequip = (cJTCheckEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OTHEREQUIP");
                            chb_otherequip.CheckedChanged += new EventHandler(chb_otherequip_CheckedChanged);
                            // Maintenance activities and PTASK records hide the other-equipment
                            // option and its label.
                            if (dataval_object.ObjectCategory == "M_A" || dataval_object.ObjectCategory == "PTASK")
                            {
                                chb_otherequip.Visible = false;
                                cJTLabel lblOtherEquip = (cJTLabel)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("LABEL_OTHEREQUIP");
                                if (lblOtherEquip != null)
                                {
                                    lblOtherEquip.Visible = false;
                                }
                            }

                            equip = (cJTCodeTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("EQUIP_COND");
                            equip.EditValueChanged += new EventHandler(equip_EditValueChanged);
                            // The lookup of existing checkpoints and its label start hidden;
                            // ToggleNewCheckPointFields shows them only while chb_useexist is
                            // checked.
                            newcheckexists = (cJTLookUpEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYCHECKEXISTS");
                            newcheckexists.Visible = false;
                            newcheckexistslabel = (cJTLabel)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYCHECKEXISTS");
                            newcheckexistslabel.Visible = false;
                            newchecklabel = (cJTLabel)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("LABEL_NYCHECK");
                            equiplabel = (cJTLabel)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("LABEL_EQUIP_COND");

                            // If chb_new was unchecked, this fires chb_new_CheckedChanged. Unless
                            // module TEKOK is active, that handler unchecks chb_useexist and
                            // applies visibility, so the form opens in "new checkpoint" mode.
                            if (chb_new != null)
                            {
                                chb_new.Checked = true;
                            }

                            //Initialiser sjekkpunktliste DropDownCodeTextEdit
                            if (dataval_object != null && newcheckexists != null)
                            {
                                // The list starts filtered on ParentID, the same value
                                // chb_otherequip_CheckedChanged restores when the other-equipment
                                // box is cleared.
                                newcheckexists.UpdateData(dataval_object.ParentID.ToString(), "", true);
                            }
                        }
                        // btn_Click sets OK only when its required fields are filled; btn2_Click
                        // sets Cancel. Nothing below runs unless the form returns OK.
                        if (okbtn != null) okbtn.Click += new EventHandler(btn_Click);
                        if (cancelbtn != null) cancelbtn.Click += new EventHandler(btn2_Click);
                        if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // For NYCHECK the equipment is the record's own utstyr row. For
                            // NYCHECKJOB it comes from the equip control, whose value is either a
                            // cNodeType (kept in equipnode and used through its NodeRow's objid)
                            // or a plain id read as a string. The equip value is read whether or
                            // not chb_otherequip is checked.
                            string equipid = "";
                            FDVSQL.cNodeType equipnode = null;
                            if (s_form == "NYCHECK")
                            {
                                equipid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                            }
                            else
                            {
                                if (equip != null && equip.EditValue != null)
                                {
                                    if (equip.EditValue.GetType() == typeof(FDVSQL.cNodeType))
                                    {
                                        equipnode = (FDVSQL.cNodeType)equip.EditValue;
                                    }
                                    else
                                    {
                                        equipid = equip.EditValue.ToString();
                                    }
                                }
                            }
                            // With DetailsUsed false, the condition is handled as a bare
                            // t160tilstander row. When "use existing" is checked and the lookup
                            // holds a non-empty value, that condition is only loaded with GetData
                            // and is not saved again. Otherwise a new one is built with
                            // NewObject("-3", "") and saved.
                            FDVSQL.cCondition newcond = new FDVSQL.cCondition(formactiveconn);
                            newcond.DetailsUsed = false;
                            if (chb_useexist != null && chb_useexist.Checked && newcheckexists != null && newcheckexists.EditValue != null && newcheckexists.EditValue.ToString().Length > 0)
                            {
                                newcond.GetData(newcheckexists.EditValue.ToString());
                            }
                            else
                            {
                                newcond.NewObject("-3", "");
                                // The id string wins. The node's objid is used only when no id
                                // string was set and its row has an objid column. With neither,
                                // uts_objectid stays as NewObject left it.
                                if (equipid.Length > 0)
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = equipid;
                                }
                                else if (equipnode != null && equipnode.NodeRow != null && equipnode.NodeRow.Table.Columns.Contains("objid"))
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = equipnode.NodeRow["objid"];
                                }

                                // The description is written only for a non-null, non-empty text;
                                // an empty box leaves NewObject's default.
                                if (newcheck.EditValue != null && newcheck.EditValue.ToString().Length > 0)
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcheck.EditValue.ToString();
                                }
                                // A failed save throws here, so the linking below is skipped and
                                // the message is shown by the catch.
                                s_message = newcond.Save();
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }
                            }
                            if (s_form == "NYCHECK")
                            {
                                // For CheckToU the new condition's objectid is handed to the
                                // equipment object. The cast requires dataval_object to be a
                                // WELDEBEX.cEquipment; otherwise the InvalidCastException is shown
                                // by the general catch.
                                string s_condobject = FDVLib.cFunctions.ObjectIdToString(newcond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                ((WELDEBEX.cEquipment)dataval_object).GetNewCondParam(s_condobject);
                            }
                            else if (newcond.DSObject.Tables["t160tilstander"].Rows.Count > 0 && dataval_object != null && dataval_object.DSObject != null)
                            {
                                // For the job events a link row is added to the job's checkpoint
                                // table: t161tilstander_verdi_s for CheckListItemJ,
                                // t246js_tilstander_s for CheckListItemJS. The row is only added
                                // to dataval_object's dataset; nothing in this branch calls
                                // dataval_object.Save.
                                if (s_param == "CheckListItemJ")
                                {
                                    // DataTableCollection's string indexer returns null for a
                                    // missing table, so this test skips the link when the dataset
                                    // has no such table.
                                    if (dataval_object.DSObject.Tables["t161tilstander_verdi_s"] != null)
                                    {
                                        DataTable dst = dataval_object.DSObject.Tables["t161tilstander_verdi_s"];
                                        DataRow dr = dst.NewRow();
                                        dr["job_objectid"] = dataval_object.ObjectID;
                                        // -3 is the same number passed to NewObject for a new
                                        // checkpoint above.
                                        dr["paramnr"] = -3;
                                        if (equipid.Length > 0)
                                        {
                                            dr["uts_objectid"] = equipid;
                                        }
                                        // The row is attached to the table first, and the
                                        // condition id, its text copy and the description are
                                        // written to the attached row afterwards.
                                        dst.Rows.Add(dr);

                                        dr["tilst_objectid"] = newcond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"];
                                        // tilst_objectid_tekst gets the same value as
                                        // tilst_objectid.
                                        dr["tilst_objectid_tekst"] = dr["tilst_objectid"];

                                        // The text box takes priority whenever its value is
                                        // non-null, even when an existing checkpoint was picked.
                                        // When it is null, the description comes from the
                                        // condition row: either the one just created or the one
                                        // loaded by GetData.
                                        if (newcheck.EditValue != null)
                                        {
                                            dr["beskrivelse"] = newcheck.EditValue.ToString();
                                        }
                                        else
                                        {
                                            dr["beskrivelse"] = newcond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"];
                                        }

                                        dr.EndEdit();
                                    }

                                }
                                else if (s_param == "CheckListItemJS")
                                {
                                    // Same link as the CheckListItemJ branch, written to the job
                                    // specification's table and keyed by js_objectid instead of
                                    // job_objectid.
                                    if (dataval_object.DSObject.Tables["t246js_tilstander_s"] != null)
                                    {
                                        DataTable dst = dataval_object.DSObject.Tables["t246js_tilstander_s"];
                                        DataRow dr = dst.NewRow();
                                        dr["js_objectid"] = dataval_object.ObjectID;
                                        dr["paramnr"] = -3;
                                        if (equipid.Length > 0)
                                        {
                                            dr["uts_objectid"] = equipid;
                                        }
                                        dst.Rows.Add(dr);

                                        dr["tilst_objectid"] = newcond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"];
                                        dr["tilst_objectid_tekst"] = dr["tilst_objectid"];

                                        if (newcheck.EditValue != null)
                                        {
                                            dr["beskrivelse"] = newcheck.EditValue.ToString();
                                        }
                                        else
                                        {
                                            dr["beskrivelse"] = newcond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"];
                                        }

                                        dr.EndEdit();
                                    }
                                }
                            }
                        }
                    }
                }
                else if (s_param == "CounterToU")
                {
                    // Counter form: on OK, a condition built with NewObject("-1", "") is created
                    // for the record's own equipment. Its kode and beskrivelse come from the
                    // NYTELLER and NYTELLER2 fields. It is saved at once and passed to
                    // GetNewCondParam, which needs dataval_object to be a WELDEBEX.cEquipment.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYTELLER", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                        cJTTextEdit newcounter = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYTELLER");
                        cJTTextEdit newcounterdesc = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYTELLER2");

                        if (okbtn != null) okbtn.Click += new EventHandler(btn_Click);
                        if (cancelbtn != null) cancelbtn.Click += new EventHandler(btn2_Click);
                        if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Nothing is created when the form has no NYTELLER control, even after
                            // OK.
                            if (newcounter != null)
                            {
                                string equipid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                FDVSQL.cCondition newcond = new FDVSQL.cCondition(formactiveconn);
                                newcond.DetailsUsed = false;
                                newcond.NewObject("-1", "");
                                newcond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = equipid;
                                if (newcounter.EditValue != null)
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["kode"] = newcounter.EditValue.ToString();
                                }
                                if (newcounterdesc != null && newcounterdesc.EditValue != null)
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcounterdesc.EditValue.ToString();
                                }
                                s_message = newcond.Save();
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }

                                string s_condobject = FDVLib.cFunctions.ObjectIdToString(newcond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                ((WELDEBEX.cEquipment)dataval_object).GetNewCondParam(s_condobject);
                            }
                        }
                    }
                }
                else if (s_param == "MeterToU")
                {
                    // Meter form: works like the counter flow with NewObject("-2", ""). It also
                    // copies NEDRE, OVRE and ENHET into nedre_verdi, ovre_verdi and hvamal. Each
                    // is stored as the control's string value and is written only when its control
                    // exists and holds a value.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYMALER", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                        cJTTextEdit newmeter = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYMALER");
                        cJTTextEdit newmeterdesc = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYMALER2");
                        cJTTextEdit newmeterlow = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit newmeterup = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit newmetertype = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("ENHET");

                        if (okbtn != null) okbtn.Click += new EventHandler(btn_Click);
                        if (cancelbtn != null) cancelbtn.Click += new EventHandler(btn2_Click);
                        if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (newmeter != null)
                            {
                                string equipid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                FDVSQL.cCondition newcond = new FDVSQL.cCondition(formactiveconn);
                                newcond.DetailsUsed = false;
                                newcond.NewObject("-2", "");
                                newcond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = equipid;
                                if (newmeter.EditValue != null)
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["kode"] = newmeter.EditValue.ToString();
                                }
                                if (newmeterdesc != null && newmeterdesc.EditValue != null)
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newmeterdesc.EditValue.ToString();
                                }
                                if (newmeterlow != null && newmeterlow.EditValue != null)
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = newmeterlow.EditValue.ToString();
                                }
                                if (newmeterup != null && newmeterup.EditValue != null)
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = newmeterup.EditValue.ToString();
                                }
                                if (newmetertype != null && newmetertype.EditValue != null)
                                {
                                    newcond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = newmetertype.EditValue.ToString();
                                }
                                s_message = newcond.Save();
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }

                                string s_condobject = FDVLib.cFunctions.ObjectIdToString(newcond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                ((WELDEBEX.cEquipment)dataval_object).GetNewCondParam(s_condobject);
                            }
                        }
                    }
                }
                else if (s_param == "LekkasjeToDP")
                {
                    // LekkasjeToDP and the four branches after it share one pattern. Each opens a
                    // form named after the event, creates a cCondition for the record's equipment
                    // with its own negative number, fills the description and the optional fields,
                    // sets ObjectTableName to t160tilstander, saves, and passes the new id to
                    // GetNewCondParam.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYLEKKASJE", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                        // In these branches newcond is the form's text box, while newCond, created
                        // further down, is the cCondition being saved.
                        cJTTextEdit newcond = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYLEKKASJE");
                        cJTTextEdit newlow = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit newup = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit newunit = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("ENHET");

                        if (okbtn != null) okbtn.Click += new EventHandler(btn_Click);
                        if (cancelbtn != null) cancelbtn.Click += new EventHandler(btn2_Click);
                        if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // btn_Click does not set OK while NYLEKKASJE has a null value, so the
                            // description normally arrives filled in.
                            if (newcond != null)
                            {
                                string equipid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition newCond = new cCondition(formactiveconn);
                                newCond.DetailsUsed = false;
                                // This branch passes -4 to NewObject; the other equipment branches
                                // each pass a different number.
                                newCond.NewObject("-4", "");
                                newCond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = equipid;
                                if (newcond.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcond.EditValue.ToString();
                                }
                                if (newlow != null && newlow.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = newlow.EditValue.ToString();
                                }
                                if (newup != null && newup.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = newup.EditValue.ToString();
                                }
                                if (newunit != null && newunit.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = newunit.EditValue.ToString();
                                }
                                // ObjectTableName is set just before Save in the five equipment
                                // branches that share this pattern; the counter, meter and
                                // checkpoint flows leave it as NewObject set it.
                                newCond.ObjectTableName = "t160tilstander";
                                s_message = newCond.Save();
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }

                                string s_condobject = FDVLib.cFunctions.ObjectIdToString(newCond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                ((WELDEBEX.cEquipment)dataval_object).GetNewCondParam(s_condobject);
                            }
                        }
                    }
                }
                else if (s_param == "VannstandToDP")
                {
                    // Same flow as LekkasjeToDP, using form NYVANNST and NewObject("-6", "").
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYVANNST", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                        cJTTextEdit newcond = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYVANNST");
                        cJTTextEdit newlow = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit newup = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit newunit = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("ENHET");

                        if (okbtn != null) okbtn.Click += new EventHandler(btn_Click);
                        if (cancelbtn != null) cancelbtn.Click += new EventHandler(btn2_Click);
                        if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (newcond != null)
                            {
                                string equipid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition newCond = new cCondition(formactiveconn);
                                newCond.DetailsUsed = false;
                                newCond.NewObject("-6", "");
                                newCond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = equipid;
                                if (newcond.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcond.EditValue.ToString();
                                }
                                if (newlow != null && newlow.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = newlow.EditValue.ToString();
                                }
                                if (newup != null && newup.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = newup.EditValue.ToString();
                                }
                                if (newunit != null && newunit.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = newunit.EditValue.ToString();
                                }
                                newCond.ObjectTableName = "t160tilstander";
                                s_message = newCond.Save();
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }

                                string s_condobject = FDVLib.cFunctions.ObjectIdToString(newCond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                ((WELDEBEX.cEquipment)dataval_object).GetNewCondParam(s_condobject);
                            }
                        }
                    }
                }

                else if (s_param == "PoreToDP")
                {
                    // Same flow as LekkasjeToDP, using form NYPORETR and NewObject("-8", "").
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYPORETR", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                        cJTTextEdit newcond = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYPORETR");
                        cJTTextEdit newlow = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit newup = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit newunit = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("ENHET");

                        if (okbtn != null) okbtn.Click += new EventHandler(btn_Click);
                        if (cancelbtn != null) cancelbtn.Click += new EventHandler(btn2_Click);
                        if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (newcond != null)
                            {
                                string equipid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition newCond = new cCondition(formactiveconn);
                                newCond.DetailsUsed = false;
                                newCond.NewObject("-8", "");
                                newCond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = equipid;
                                if (newcond.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcond.EditValue.ToString();
                                }
                                if (newlow != null && newlow.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = newlow.EditValue.ToString();
                                }
                                if (newup != null && newup.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = newup.EditValue.ToString();
                                }
                                if (newunit != null && newunit.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = newunit.EditValue.ToString();
                                }
                                newCond.ObjectTableName = "t160tilstander";
                                s_message = newCond.Save();
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }

                                string s_condobject = FDVLib.cFunctions.ObjectIdToString(newCond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                ((WELDEBEX.cEquipment)dataval_object).GetNewCondParam(s_condobject);
                            }
                        }
                    }
                }
                else if (s_param == "NedborToDP")
                {
                    // Same flow as LekkasjeToDP, using form NYRAINFALL and NewObject("-7", "").
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYRAINFALL", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                        cJTTextEdit newcond = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYRAINFALL");
                        cJTTextEdit newlow = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit newup = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit newunit = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("ENHET");

                        if (okbtn != null) okbtn.Click += new EventHandler(btn_Click);
                        if (cancelbtn != null) cancelbtn.Click += new EventHandler(btn2_Click);
                        if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (newcond != null)
                            {
                                string equipid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition newCond = new cCondition(formactiveconn);
                                newCond.DetailsUsed = false;
                                newCond.NewObject("-7", "");
                                newCond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = equipid;
                                if (newcond.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcond.EditValue.ToString();
                                }
                                if (newlow != null && newlow.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["nedre_verdi"] = newlow.EditValue.ToString();
                                }
                                if (newup != null && newup.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["ovre_verdi"] = newup.EditValue.ToString();
                                }
                                if (newunit != null && newunit.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = newunit.EditValue.ToString();
                                }
                                newCond.ObjectTableName = "t160tilstander";
                                s_message = newCond.Save();
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }

                                string s_condobject = FDVLib.cFunctions.ObjectIdToString(newCond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                ((WELDEBEX.cEquipment)dataval_object).GetNewCondParam(s_condobject);
                            }
                        }
                    }
                }

                else if (s_param == "BoltToDP")
                {
                    // Bolt form: NewObject("-5", ""). The NYBOLTTYPE lookup value is stored in
                    // bolttype, and btn_Click requires both NYBOLT and NYBOLTTYPE. Of the limit
                    // and unit fields, only ENHET is copied into the condition.
                    obj_form = new cObjectWindow(formactiveconn, "0", "STATIC", "NYBOLT", "New");
                    if (obj_form != null)
                    {
                        cJTButton okbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OKBTN");
                        cJTButton cancelbtn = (cJTButton)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("CANCELBTN");

                        cJTTextEdit newcond = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYBOLT");
                        cJTLookUpEdit newtype = (cJTLookUpEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYBOLTTYPE");
                        cJTTextEdit newlow = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NEDRE");
                        cJTTextEdit newup = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("OVRE");
                        cJTTextEdit newunit = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("ENHET");

                        if (okbtn != null) okbtn.Click += new EventHandler(btn_Click);
                        if (cancelbtn != null) cancelbtn.Click += new EventHandler(btn2_Click);
                        if (obj_form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            if (newcond != null)
                            {
                                string equipid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["utstyr"].Rows[0]["objid"]);
                                cCondition newCond = new cCondition(formactiveconn);
                                newCond.DetailsUsed = false;
                                newCond.NewObject("-5", "");
                                newCond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = equipid;
                                if (newcond.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["beskrivelse"] = newcond.EditValue.ToString();
                                }
                                if (newtype != null && newtype.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["bolttype"] = newtype.EditValue.ToString();
                                }
                                if (newunit != null && newunit.EditValue != null)
                                {
                                    newCond.DSObject.Tables["t160tilstander"].Rows[0]["hvamal"] = newunit.EditValue.ToString();
                                }
                                newCond.ObjectTableName = "t160tilstander";
                                s_message = newCond.Save();
                                if (s_message != "OK")
                                {
                                    throw new DatabaseException(s_message);
                                }

                                string s_condobject = FDVLib.cFunctions.ObjectIdToString(newCond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                ((WELDEBEX.cEquipment)dataval_object).GetNewCondParam(s_condobject);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException db)
            {
                // DatabaseException carries the message from a failed Save or query; any other
                // exception, such as a failed cast or a missing table, is shown by its own
                // Message.
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Default source list: both new parameters and existing conditions, loaded into the
        /// "Source" table.
        /// </summary>
        private DataTable GetCondForEquip()
        {
            return GetCondForEquip(true, true, "Source");
        }

        /// <summary>
        /// Builds one SQL statement from up to two parts and loads the result into pl_dataset under
        /// s_tablename. Returns null when there is no record, when s_utsobj is empty, or when the
        /// query fails; a failure is shown as a message first. Callers pass the result straight to
        /// the picker.
        /// </summary>
        private DataTable GetCondForEquip(bool b_includenew, bool b_includeexist, string s_tablename)
        {
            string s_message = "OK";
            DataTable dt = null;
            try
            {
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    if (pl_dataset == null)
                    {
                        pl_dataset = new DataSet();
                    }
                    // For jobs and job specifications, new parameters are prefixed with the MNew
                    // message text followed by " - ", so they stand apart from existing conditions
                    // in the same list.
                    string s_newstr = "";
                    if (dataval_object.ObjectCategory == "J")
                    {
                        s_newstr = "'" + cJTApplicationText.GetUserMessage("MNew") + " - ' || ";
                    }
                    else if (dataval_object.ObjectCategory == "JS")
                    {
                        s_newstr = "'" + cJTApplicationText.GetUserMessage("MNew") + " - ' || ";
                    }
                    if (s_utsobj.Length > 0)
                    {
                        string s_utswhere = "";
                        // With s_utsobj "0" no equipment filter text is built, so only a real
                        // objid restricts the conditions to one piece of equipment.
                        if (s_utsobj != "0")
                        {
                            s_utswhere = "t.uts_objectid = " + s_utsobj;
                        }
                        string s_sql = "";
                        // New parameters are listed only when module TILSTANDSDATA is active. The
                        // query keeps parameters that are related to the equipment's code through
                        // RelCodeWhere, have paramnr 0 or higher, and have a kategori of TILST (a
                        // null kategori counts as TILST through isyNvl). Parameters that already
                        // have a condition on this equipment are excluded. Codes are 'P' plus
                        // paramnr, e.g. paramnr 12 gives 'P12'.
                        if (b_includenew && cStartData.CheckModule("TILSTANDSDATA"))
                        {
                            s_sql = "select " + s_newstr + " p.beskrivelse_" + cStartData.LangSuffix + " Navn, 'P' || " + FDVLib.isyDBC.isyNumberToString("p.paramnr") +
                                " Kode from t159tilstandsparam p where" + cCodeEquipRelations.RelCodeWhere(formactiveconn, s_utsobj) + "and p.paramnr >= 0 and " + FDVLib.isyDBC.isyNvl("p.kategori", "'TILST'") + " = 'TILST' and p.paramnr not in (select t.paramnr from t160tilstander t where " + s_utswhere + ")";
                        }

                        // Existing conditions of the equipment, excluding paramnr -3, are named by
                        // their own beskrivelse, or by the parameter's text in the user's language
                        // when that is null. Codes are 'T' plus objectid, e.g. objectid 345 gives
                        // 'T345'.
                        if (b_includeexist)
                        {
                            if (s_sql.Length > 0)
                            {
                                s_sql = s_sql + " union ";
                            }
                            s_sql = s_sql + "select " + FDVLib.isyDBC.isyNvl("t.beskrivelse", "p.beskrivelse_" + cStartData.LangSuffix) + " Navn, 'T' || " + FDVLib.isyDBC.isyNumberToString("t.objectid") +
                                " Kode from t159tilstandsparam p, t160tilstander t where p.paramnr = t.paramnr and p.paramnr <> -3 and " + s_utswhere;
                        }


                        // "order by 1" sorts the combined list by its first column, the displayed
                        // name.
                        s_sql = s_sql + " order by 1";
                        s_message = formactiveconn.GetDataSet(pl_dataset, s_tablename, s_sql);
                        if (s_message != "OK")
                            throw new DatabaseException(s_message);

                        dt = pl_dataset.Tables[s_tablename];
                    }
                }
            }
            catch (DatabaseException db)
            {
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

            return dt;
        }

        /// <summary>
        /// Lists parameters of category KONSEPT that are related to the parent's root objid and not
        /// yet attached to this record in t260vedlkonsepter. Codes are 'P' plus paramnr. Results go
        /// into pl_dataset under s_tablename; on failure the message is shown and null is returned.
        /// </summary>
        private DataTable GetConseptForEquip(string s_tablename)
        {
            string s_message = "OK";
            DataTable dt = null;
            try
            {
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    if (pl_dataset == null)
                    {
                        pl_dataset = new DataSet();
                    }

                    string s_objid = "0";
                    string s_rootobjid = "0";
                    string s_newstr = "";
                    // Only J and JS set the record's objectid and objid. Any other category keeps
                    // "0" for both, and the query still runs with those values.
                    if (dataval_object.ObjectCategory == "J")
                    {
                        s_objid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objectid"]);
                        s_rootobjid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]);
                        s_newstr = "'" + cJTApplicationText.GetUserMessage("MNew") + " - ' || ";
                    }
                    else if (dataval_object.ObjectCategory == "JS")
                    {
                        s_objid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objectid"]);
                        s_rootobjid = FDVLib.cFunctions.ObjectIdToString(dataval_object.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"]);
                        s_newstr = "'" + cJTApplicationText.GetUserMessage("MNew") + " - ' || ";
                    }
                    if (s_objid.Length > 0)
                    {
                        string s_sql = "";
                        // A null kategori is replaced with TILST before the comparison with
                        // KONSEPT, so parameters without a kategori never appear here.
                        s_sql = "select " + s_newstr + " p.beskrivelse_" + cStartData.LangSuffix + " Navn, 'P' || " + FDVLib.isyDBC.isyNumberToString("p.paramnr") +
                            " Kode from t159tilstandsparam p where" + cCodeEquipRelations.RelCodeWhere(formactiveconn, s_rootobjid) + "and p.paramnr >= 0 and " + FDVLib.isyDBC.isyNvl("p.kategori", "'TILST'") + " = 'KONSEPT' and p.paramnr not in (select t.paramnr from t260vedlkonsepter t where objectid = " + s_objid + ")";

                        s_sql = s_sql + " order by 1";
                        s_message = formactiveconn.GetDataSet(pl_dataset, s_tablename, s_sql);
                        if (s_message != "OK")
                            throw new DatabaseException(s_message);

                        dt = pl_dataset.Tables[s_tablename];
                    }
                }
            }
            catch (DatabaseException db)
            {
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

            return dt;
        }

        /// <summary>
        /// Builds the picker's destination list from the job's t161tilstander_verdi_t rows. Each
        /// name is looked up through cCondition.GetCondName, one call per row. The code is 'T' plus
        /// tilst_objectid, matching the form SaveCondValues compares against. AcceptChanges leaves
        /// every row Unchanged. A missing table throws inside the try, and null is returned after
        /// the message.
        /// </summary>
        private DataTable GetCondForJob()
        {
            DataTable dt = null;
            try
            {
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    dt = new DataTable();
                    dt.Columns.Add("NAVN");
                    dt.Columns.Add("KODE");

                    foreach (DataRow dr in dataval_object.DSObject.Tables["t161tilstander_verdi_t"].Rows)
                    {
                        DataRow ndr = dt.NewRow();
                        ndr["NAVN"] = cCondition.GetCondName(formactiveconn, FDVLib.cFunctions.ObjectIdToString(dr["tilst_objectid"]), false, null);
                        ndr["KODE"] = "T" + FDVLib.cFunctions.ObjectIdToString(dr["tilst_objectid"]);
                        dt.Rows.Add(ndr);
                    }
                    dt.AcceptChanges();
                }
            }
            catch (DatabaseException db)
            {
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return dt;
        }

        /// <summary>
        /// Same as GetCondForJob, reading the job specification's t246js_tilstander_t rows.
        /// </summary>
        private DataTable GetCondForJS()
        {
            DataTable dt = null;
            try
            {
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    dt = new DataTable();
                    dt.Columns.Add("NAVN");
                    dt.Columns.Add("KODE");

                    foreach (DataRow dr in dataval_object.DSObject.Tables["t246js_tilstander_t"].Rows)
                    {
                        DataRow ndr = dt.NewRow();
                        ndr["NAVN"] = cCondition.GetCondName(formactiveconn, FDVLib.cFunctions.ObjectIdToString(dr["tilst_objectid"]), false, null);
                        ndr["KODE"] = "T" + FDVLib.cFunctions.ObjectIdToString(dr["tilst_objectid"]);
                        dt.Rows.Add(ndr);
                    }
                    dt.AcceptChanges();
                }
            }
            catch (DatabaseException db)
            {
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return dt;
        }

        /// <summary>
        /// Builds the destination list for concepts from t260vedlkonsepter, naming each row through
        /// GetCondParamName. The code is 'T' plus paramnr, not 'P'. SaveCondValues compares concept
        /// rows as 'T' plus paramnr, so the prefix is what lets an attached concept be recognised
        /// and kept.
        /// </summary>
        private DataTable GetConseptForJob()
        {
            DataTable dt = null;
            try
            {
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    dt = new DataTable();
                    dt.Columns.Add("NAVN");
                    dt.Columns.Add("KODE");

                    foreach (DataRow dr in dataval_object.DSObject.Tables["t260vedlkonsepter"].Rows)
                    {
                        DataRow ndr = dt.NewRow();
                        ndr["NAVN"] = cCondition.GetCondParamName(formactiveconn, FDVLib.cFunctions.ObjectIdToString(dr["paramnr"]));
                        ndr["KODE"] = "T" + FDVLib.cFunctions.ObjectIdToString(dr["paramnr"]);
                        dt.Rows.Add(ndr);
                    }
                    dt.AcceptChanges();
                }
            }
            catch (DatabaseException db)
            {
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return dt;
        }

        /// <summary>
        /// Identical to GetConseptForJob: both read t260vedlkonsepter from the current record's
        /// dataset.
        /// </summary>
        private DataTable GetConseptForJS()
        {
            DataTable dt = null;
            try
            {
                if (dataval_object != null && dataval_object.DSObject != null)
                {
                    dt = new DataTable();
                    dt.Columns.Add("NAVN");
                    dt.Columns.Add("KODE");

                    foreach (DataRow dr in dataval_object.DSObject.Tables["t260vedlkonsepter"].Rows)
                    {
                        DataRow ndr = dt.NewRow();
                        ndr["NAVN"] = cCondition.GetCondParamName(formactiveconn, FDVLib.cFunctions.ObjectIdToString(dr["paramnr"]));
                        ndr["KODE"] = "T" + FDVLib.cFunctions.ObjectIdToString(dr["paramnr"]);
                        dt.Rows.Add(ndr);
                    }
                    dt.AcceptChanges();
                }
            }
            catch (DatabaseException db)
            {
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return dt;
        }

        /// <summary>
        /// Writes the chosen rows into the record's child table and saves the record. It opens a
        /// transaction first, then picks the target table and key column, removes unchosen rows
        /// when b_usepicklist is true, adds every chosen code not yet present, and calls
        /// dataval_object.Save. The picker calls it with true, passing its full chosen list; the
        /// lookup path calls it with false, so rows are only added.
        /// </summary>
        private void SaveCondValues(DataTable dtnew, System.Boolean b_usepicklist)
        {
            string s_message = "OK";
            try
            {
                formactiveconn.BeginTransaction();

                // Despite its name, s_param holds a table name here. s_objcol is the column whose
                // value, prefixed with 'T', is compared with the chosen codes.
                string s_param = "";
                bool b_conseptpicklist = false;
                string s_objcol = "tilst_objectid";
                if (dataval_object.ObjectCategory == "J")
                {
                    // For jobs: condition events go to t161tilstander_verdi_t, checklist events to
                    // t161tilstander_verdi_s, and ConseptToJ to t260vedlkonsepter keyed by
                    // paramnr. Any other event falls back to t161tilstander_verdi_t.
                    if (s_event == "CondToJ" || s_event == "CondOtherEquip")
                        s_param = "t161tilstander_verdi_t";
                    else if (s_event == "CheckToJ" || s_event == "CheckListOtherEquip")
                        s_param = "t161tilstander_verdi_s";
                    else if (s_event == "ConseptToJ")
                    {
                        s_param = "t260vedlkonsepter";
                        b_conseptpicklist = true;
                        s_objcol = "paramnr";
                    }
                    else
                        s_param = "t161tilstander_verdi_t";
                }
                else if (dataval_object.ObjectCategory == "JS")
                {
                    // For job specifications, counters and meters have their own tables
                    // (t246js_tilstander_e and _m) besides the condition, checklist and concept
                    // tables; other events fall back to t246js_tilstander_t.
                    if (s_event == "CondToJS")
                        s_param = "t246js_tilstander_t";
                    else if (s_event == "CheckListOtherEquip")
                        s_param = "t246js_tilstander_s";
                    else if (s_event == "ConseptToJS")
                    {
                        s_param = "t260vedlkonsepter";
                        b_conseptpicklist = true;
                        s_objcol = "paramnr";
                    }
                    else if (s_event == "CounterJS")
                        s_param = "t246js_tilstander_e";
                    else if (s_event == "MeterJS")
                        s_param = "t246js_tilstander_m";
                    else
                        s_param = "t246js_tilstander_t";
                }
                else if (dataval_object.ObjectCategory == "U")
                {
                    // For equipment, the conditions table itself is the target, keyed by objectid.
                    // New conditions are handed to GetNewCondParam further down instead of being
                    // added as rows.
                    s_param = "t160tilstander";
                    s_objcol = "objectid";
                }

                DataTable dt = dataval_object.DSObject.Tables[s_param];
                bool b_found = false;
                System.Int32 i_sort = 0;

                //Fjern de som ikke finnes mer i listen
                if (b_usepicklist && dt.Rows.Count > 0)
                {
                    // A row counts as found when some chosen KODE equals 'T' plus its key, e.g. a
                    // row with tilst_objectid 345 matches KODE 'T345'. Rows already marked Deleted
                    // are skipped.
                    foreach (DataRow r in dt.Rows)
                    {
                        b_found = false;
                        if (r.RowState != DataRowState.Deleted)
                        {
                            foreach (DataRow dr in dtnew.Rows)
                            {
                                if (dr["KODE"].ToString() == "T" + FDVLib.cFunctions.ObjectIdToString(r[s_objcol]))
                                {
                                    b_found = true;
                                }
                            }
                        }

                        if (!b_found && r.RowState != DataRowState.Deleted)
                        {
                            if (r.Table.Columns.Contains("paramnr"))
                            {
                                // When the table has a paramnr column, only rows with a positive
                                // paramnr are removed. A row with paramnr -3 or 0, or with an
                                // empty paramnr, stays even if it was not chosen.
                                if (r["paramnr"].ToString().Length > 0 && Convert.ToInt32(r["paramnr"]) > 0) // Paramnr som ikke er <0
                                {
                                    r.Delete();
                                }
                            }
                            else
                            {
                                r.Delete();
                            }
                        }
                        else if (r.RowState != DataRowState.Deleted)
                        {
                            if (r.Table.Columns.Contains("sortering"))
                            {
                                // Kept rows are renumbered 0, 1, 2 in table order, and i_sort
                                // carries on into the rows added below, so new entries sort after
                                // the kept ones. A row kept only because of its paramnr gets no
                                // new number.
                                r["sortering"] = i_sort;
                                i_sort++;
                            }
                        }
                    }
                }

                //Legg til alle de som er kryssa av
                if (dtnew.Rows.Count > 0)
                {
                    foreach (DataRow r in dtnew.Rows)
                    {
                        // A chosen code is added only when no live row already matches 'T' plus
                        // its key, so codes already linked are left untouched.
                        b_found = false;
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr.RowState != DataRowState.Deleted)
                            {
                                if (r["KODE"].ToString() == "T" + FDVLib.cFunctions.ObjectIdToString(dr[s_objcol]))
                                {
                                    b_found = true;
                                }
                            }
                        }
                        if (!b_found)
                        {
                            if (!b_conseptpicklist)
                            {
                                //Hvis dataene er bygd opp av en kode (P..), en standard tilstand
                                //må tilstanden opprettes først før jobb-post kan opprettes i t161 eller t246
                                string s_condobjid = "";
                                // For example, 'P12' creates a condition with NewObject("12", "").
                                // Its equipment comes from the row's objid column when dtnew has
                                // one, which is the lookup path, and from s_utsobj otherwise. The
                                // condition is saved at once and its new objectid is used. A 'T'
                                // code is used as it stands, so 'T345' gives "345".
                                if (r["KODE"].ToString().Substring(0, 1) == "P")
                                {
                                    cCondition cond = new cCondition(formactiveconn);
                                    cond.DetailsUsed = false;
                                    cond.NewObject(r["KODE"].ToString().Substring(1), "");
                                    if (r.Table.Columns.Contains("objid"))
                                    {
                                        cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = r["objid"];
                                    }
                                    else
                                    {
                                        cond.DSObject.Tables["t160tilstander"].Rows[0]["uts_objectid"] = s_utsobj;
                                    }
                                    s_message = cond.Save();
                                    if (s_message != "OK")
                                    {
                                        throw new DatabaseException(s_message);
                                    }
                                    s_condobjid = FDVLib.cFunctions.ObjectIdToString(cond.DSObject.Tables["t160tilstander"].Rows[0]["objectid"]);
                                }
                                else
                                {
                                    s_condobjid = r["KODE"].ToString().Substring(1);
                                }

                                // Equipment records get the condition through GetNewCondParam
                                // instead of a link row; the cast requires a WELDEBEX.cEquipment.
                                if (dataval_object.ObjectCategory == "U")
                                {
                                    ((WELDEBEX.cEquipment)dataval_object).GetNewCondParam(s_condobjid);
                                }
                                else
                                {
                                    bool b_exists = false;
                                    //Sjekk for å slette eksisterende når det ikke leses i utgangspunktet..
                                    if (!b_usepicklist)
                                    {
                                        // When a live link row already holds this condition id,
                                        // CONDEXISTSJOB is thrown. That stops the loop, skips
                                        // dataval_object.Save, and is shown by the catch; rows
                                        // added before the throw stay in the dataset.
                                        foreach (DataRow drjob in dt.Rows)
                                        {
                                            if (drjob.RowState != DataRowState.Deleted && drjob["tilst_objectid"].ToString() == s_condobjid)
                                            {
                                                b_exists = true;
                                            }
                                        }
                                    }
                                    if (!b_exists)
                                    {
                                        // A new link row is shown on work orders ("J"). Its
                                        // equipment id and paramnr are read from the database for
                                        // that condition, and it takes the next sortering number.
                                        DataRow ndr = dt.NewRow();
                                        ndr["tilst_objectid"] = s_condobjid;
                                        ndr["vis_arbordr"] = "J";
                                        ndr["uts_objectid"] = cCondition.GetEquipId(formactiveconn, s_condobjid);
                                        ndr["paramnr"] = cCondition.GetParamNr(formactiveconn, s_condobjid);
                                        ndr["sortering"] = i_sort;
                                        dt.Rows.Add(ndr);
                                        i_sort++;
                                    }
                                    else
                                    {
                                        throw new DatabaseException(cJTApplicationText.GetUserMessage("CONDEXISTSJOB"));
                                    }
                                }

                            }
                            else
                            {
                                string s_param2 = "";
                                // Concepts are linked by parameter number alone: 'P12' adds a row
                                // with paramnr "12". Only a 'P' code yields a value for s_param2.
                                if (r["KODE"].ToString().Substring(0, 1) == "P")
                                {
                                    s_param2 = r["KODE"].ToString().Substring(1);
                                }

                                bool b_exists = false;
                                //Sjekk for å slette eksisterende når det ikke leses i utgangspunktet..
                                if (!b_usepicklist)
                                {
                                    foreach (DataRow drjob in dt.Rows)
                                    {
                                        if (drjob.RowState != DataRowState.Deleted && drjob["paramnr"].ToString() == s_param2)
                                        {
                                            b_exists = true;
                                        }
                                    }
                                }
                                if (!b_exists)
                                {
                                    DataRow ndr = dt.NewRow();
                                    ndr["paramnr"] = s_param2;
                                    dt.Rows.Add(ndr);
                                }
                                else
                                {
                                    throw new DatabaseException(cJTApplicationText.GetUserMessage("CONDEXISTSJOB"));
                                }
                            }

                        }
                    }
                }

                // All changes made above, removals included, reach the database only through this
                // save; a non-OK result is thrown and shown.
                s_message = dataval_object.Save();
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
            }
            catch (DatabaseException db)
            {
                cUserMessage.ShowMessage(db.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Keeps the checkpoint form consistent. While chb_useexist is checked, the
        /// existing-checkpoint lookup is shown and the new-text field is hidden, and the reverse
        /// when it is clear. The equipment field is visible only while chb_otherequip is checked.
        /// Labels follow their controls, and a null checkbox leaves its group of fields as they
        /// are.
        /// </summary>
        private void ToggleNewCheckPointFields()
        {
            if (chb_useexist != null)
            {
                if (chb_useexist.Checked)
                {
                    if (newcheck != null)
                    {
                        newcheck.Visible = false;
                        if (newchecklabel != null)
                        {
                            newchecklabel.Visible = false;
                        }
                    }
                    if (newcheckexists != null)
                    {
                        newcheckexists.Visible = true;
                        if (newcheckexistslabel != null)
                        {
                            newcheckexistslabel.Visible = true;
                        }
                    }

                }
                else
                {
                    if (newcheck != null)
                    {
                        newcheck.Visible = true;
                        if (newchecklabel != null)
                        {
                            newchecklabel.Visible = true;
                        }
                    }
                    if (newcheckexists != null)
                    {
                        newcheckexists.Visible = false;
                        if (newcheckexistslabel != null)
                        {
                            newcheckexistslabel.Visible = false;
                        }
                    }
                }
            }
            if (chb_otherequip != null)
            {
                if (chb_otherequip.Checked)
                {
                    if (equip != null)
                    {
                        equip.Visible = true;
                        if (equiplabel != null)
                        {
                            equiplabel.Visible = true;
                        }
                    }

                }
                else
                {
                    if (equip != null)
                    {
                        equip.Visible = false;
                        if (equiplabel != null)
                        {
                            equiplabel.Visible = false;
                        }
                    }
                }
            }

        }

        #endregion
        #region Properties
        /// <summary>
        /// Reflects b_showwind as set by the constructor.
        /// </summary>
        public bool ShowWindow
        {
            get { return b_showwind; }
        }
        #endregion
        #region Events
        /// <summary>
        /// Shows whichever dialog the constructor prepared, in the order cond_choose, lov,
        /// obj_form. For the picker, saving happens in its jtpicklistok handler. For the lookup,
        /// saving happens here after OK. For the form events, saving already happened in the
        /// constructor, so only the form's result is returned.
        /// </summary>
        public DialogResult ShowPickList()
        {
            if (cond_choose != null)
            {
                // The handler is added on each call, and every handler attached to jtpicklistok
                // runs SaveCondValues with the chosen data.
                cond_choose.jtpicklistok += new EventHandler(cond_choose_jtpicklistok);
                if (cond_choose.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    return System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    return cond_choose.DialogResult;
                }
            }
            else if (lov != null)
            {
                lov.TopMost = true;
                if (lov.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The chosen nodes become rows with the same NAVN/KODE layout as the picker,
                    // plus objid. TILSTAND nodes get 'T' plus NodeCode and all others 'P' plus
                    // NodeCode. ParentNodeCode goes into objid, which SaveCondValues uses as the
                    // equipment of conditions it creates from 'P' codes.
                    DataTable dtnew = new DataTable();
                    dtnew.Columns.Add("NAVN");
                    dtnew.Columns.Add("KODE");
                    dtnew.Columns.Add("objid");
                    for (int i = 0; i < lov.ChosenNodes.Count; i++)
                    {
                        cNodeType curnodepath = (cNodeType)lov.ChosenNodes[i];

                        DataRow ndr = dtnew.NewRow();
                        if (curnodepath.NodeType == "TILSTAND")
                        {
                            ndr["NAVN"] = cCondition.GetCondName(formactiveconn, curnodepath.NodeCode, false, null);
                            ndr["KODE"] = "T" + curnodepath.NodeCode;
                            ndr["objid"] = curnodepath.ParentNodeCode;
                        }
                        else
                        {
                            ndr["NAVN"] = cCondition.GetCondParamName(formactiveconn, curnodepath.NodeCode);
                            ndr["KODE"] = "P" + curnodepath.NodeCode;
                            ndr["objid"] = curnodepath.ParentNodeCode;
                        }
                        dtnew.Rows.Add(ndr);
                    }
                    dtnew.AcceptChanges();

                    // false makes SaveCondValues add only, so conditions already on the record are
                    // kept even though the lookup returned just the new choices.
                    SaveCondValues(dtnew, false);
                    lov.Close();
                    lov.Dispose();

                    return System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    return lov.DialogResult;
                }
            }
            else if (obj_form != null)
            {
                return obj_form.DialogResult;
            }
            else
            {
                // Reached when no dialog was prepared, e.g. for an event string none of the
                // branches handle, or when the constructor failed before creating one.
                return System.Windows.Forms.DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Runs when the picker reports OK, and saves the picker's full chosen list with removal of
        /// unchosen rows enabled.
        /// </summary>
        void cond_choose_jtpicklistok(object sender, EventArgs e)
        {
            SaveCondValues(cond_choose.ChosenData, true);
        }

        /// <summary>
        /// Refilters the existing-checkpoint lookup after the visibility update. When checked, it
        /// uses the equip control's value, or "0" when that is empty. When cleared, it returns to
        /// the record's ParentID, the same filter the form started with.
        /// </summary>
        private void chb_otherequip_CheckedChanged(object sender, EventArgs e)
        {
            ToggleNewCheckPointFields();
            if (newcheckexists != null)
            {
                string s_utsobjid = "0";
                if (chb_otherequip.Checked)
                {
                    if (equip.EditValue != null)
                    {
                        s_utsobjid = equip.EditValue.ToString();
                    }
                    if (s_utsobjid.Length == 0) s_utsobjid = "0";
                }
                else if (dataval_object != null)
                {
                    s_utsobjid = dataval_object.ParentID.ToString();
                }

                newcheckexists.UpdateData(s_utsobjid, "", true);
            }
        }
        /// <summary>
        /// Keeps the two checkboxes opposite. Setting chb_new fires chb_new_CheckedChanged, which
        /// writes back the value chb_useexist already holds.
        /// </summary>
        private void chb_useexist_CheckedChanged(object sender, EventArgs e)
        {
            chb_new.Checked = !chb_useexist.Checked;
            ToggleNewCheckPointFields();
        }
        /// <summary>
        /// With module TEKOK active this handler does nothing, so chb_new no longer drives
        /// chb_useexist or the field visibility; otherwise it mirrors chb_useexist_CheckedChanged.
        /// </summary>
        private void chb_new_CheckedChanged(object sender, EventArgs e)
        {
            if (!cStartData.CheckModule("TEKOK"))
            {
                if (chb_useexist != null)
                {
                    chb_useexist.Checked = !chb_new.Checked;
                }
                ToggleNewCheckPointFields();
            }
        }
        /// <summary>
        /// Refilters the existing-checkpoint lookup to the newly chosen equipment. A cNodeType
        /// value updates it from its NodeRow, and any other non-empty value is passed as an id
        /// string. A null or empty value leaves the lookup as it was.
        /// </summary>
        private void equip_EditValueChanged(object sender, EventArgs e)
        {
            object ob = ((BaseEdit)sender).EditValue;
            if (ob != null)
            {
                if (ob.GetType() == typeof(FDVSQL.cNodeType))
                {
                    FDVSQL.cNodeType ct = (FDVSQL.cNodeType)ob;
                    if (ct.NodeRow != null)
                    {
                        if (newcheckexists != null)
                        {
                            newcheckexists.UpdateData(ct.NodeRow);
                        }
                    }
                }
                else
                {
                    if (((BaseEdit)sender).EditValue.ToString().Length > 0)
                    {
                        if (newcheckexists != null)
                        {
                            newcheckexists.UpdateData(((BaseEdit)sender).EditValue.ToString(), "", true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each required field is looked up by name, and only the fields present on the current
        /// form are checked, so a form with none of them is accepted at once. Every empty field
        /// gets the MISSINGVALUE error text. DialogResult is set to OK only when all found fields
        /// hold a value; otherwise it is left unchanged.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            bool b_ok = true;
            cJTTextEdit avvik = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYLEKKASJE");
            if (avvik != null && avvik.EditValue == null)
            {
                avvik.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                b_ok = false;
            }
            cJTTextEdit avvik2 = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYVANNST");
            if (avvik2 != null && avvik2.EditValue == null)
            {
                avvik2.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                b_ok = false;
            }
            cJTTextEdit avvik3 = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYPORETR");
            if (avvik3 != null && avvik3.EditValue == null)
            {
                avvik3.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                b_ok = false;
            }
            cJTTextEdit avvik4 = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYRAINFALL");
            if (avvik4 != null && avvik4.EditValue == null)
            {
                avvik4.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                b_ok = false;
            }
            cJTTextEdit avvik5 = (cJTTextEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYBOLT");
            if (avvik5 != null && avvik5.EditValue == null)
            {
                avvik5.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                b_ok = false;
            }
            cJTLookUpEdit avvik6 = (cJTLookUpEdit)((SeldaNex.cStaticForm)obj_form.ObjectForm).GetControl("NYBOLTTYPE");
            if (avvik6 != null && avvik6.EditValue == null)
            {
                avvik6.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE");
                b_ok = false;
            }

            if (b_ok)
            {
                obj_form.DialogResult = System.Windows.Forms.DialogResult.OK;
            }

        }
        /// <summary>
        /// Sets Cancel without any checks; the constructor's branches act only on OK, so nothing is
        /// saved afterwards.
        /// </summary>
        private void btn2_Click(object sender, EventArgs e)
        {
            obj_form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        #endregion
    }
}
