/*
 * Edits schema button data: the constructor checks select or update privilege on maledata before
 * loading a record, then builds the detail panel. SetDetPanel finds the SKJEMA_BTN grid, turns on
 * its group panel, and looks inside that grid's own detail panel for the nested KNAPPER grid. That
 * nested grid is given the form's dbval_object and two handlers. Together these handlers keep the
 * HENDELSE code consistent with which of open_skjemaid and open_kurveid is filled: cell validation
 * rejects a conflicting value, and entering a column that conflicts shows a warning.
 */
using System;
using System.Windows.Forms;
using System.Data;
using JTLib;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Klasse for maledataregistreringer
    /// </summary>
    public class cMaleDSchemaForm : cForm
    {
        private cJTDetailGridControl grid_skjema_btn;
        private cJTDetailGridControl grid_knapper;
        private string s_objectid;

        /// <summary>
        /// Get set objectid
        /// </summary>
        public string Objectid
        {
            get { return s_objectid; }
            set { s_objectid = value; }
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="jtnode"></param>
        /// <param name="s_cat"></param>
        /// <param name="s_event"></param>
        public cMaleDSchemaForm(cDBConn conn, cNodeType jtnode, String s_cat, String s_event)
            : base(conn, jtnode, s_cat, s_event)
        {
            try
            {
                s_db_event = s_event;
                /*
                 * Kalle aktuell hoveddatametode.
                 */
                if (s_db_event.Substring(0, 3) == "New")
                {
                    // Creating a record needs update privilege on maledata, while opening one
                    // needs select privilege. A refusal throws the NOTPRIV text, which the general
                    // catch shows before disposing.
                    if (cStartData.CheckUpdatePriv("maledata"))
                    {
                        //Ny post
                        NewData(FormCategory, FormObjectID);
                    }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("maledata"))
                    {
                        //Eksisterende post
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
                            // Existing records are loaded with the same KODER key as the other
                            // forms; a missing id or a failed load both end as a silent dispose
                            // through DataNotFound.
                            if (!GetData("KODER"))
                            {
                                throw new Exception("DataNotFound");
                            }
                        }
                        else
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }

                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (cDBException db)
            {
                // Database errors are shown but the form is kept.
                cUserMessage.ShowMessage(db.JTMessage);
            }
            catch (Exception exc)
            {
                if (exc.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (exc.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (exc.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else if (exc.Message == "NotValidEvent")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(exc.Message);
                    this.Dispose();
                }
            }
        }

		/// <summary>
        /// Sette opp detaljpanelet
		/// </summary>
        protected override bool SetDetPanel()
        {
            Boolean b_ret = base.SetDetPanel();

            if (b_ret)
            {
                base.Controls.Add(pan_detpanel);

                if (pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((Control)pan_detpanel.ListGrids[i]).Name == "SKJEMA_BTN")
                        {
                            grid_skjema_btn = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            ((GridView)grid_skjema_btn.MainView).OptionsView.ShowGroupPanel = true;

                            // KNAPPER is searched only inside SKJEMA_BTN's detail panel, not in
                            // the form's own panel, so it is found only when that detail panel
                            // exists and holds a grid with that name.
                            QuadaNix.cDetPanel detpanel_tmp = grid_skjema_btn.GridControlDetPanel;

                            if (detpanel_tmp != null)
                            {
                                if (detpanel_tmp.ListGrids != null)
                                {
                                    for (int j = 0; j < detpanel_tmp.ListGrids.Count; j++)
                                    {
                                        if (((Control)detpanel_tmp.ListGrids[j]).Name == "KNAPPER")
                                        {
                                            grid_knapper = (cJTDetailGridControl)detpanel_tmp.ListGrids[j];
                                            // Sharing dbval_object ties the nested grid's rows to
                                            // the same data object the form saves.
                                            grid_knapper.DBValObject = dbval_object;
                                            grid_knapper.jtgridcolumnenter += new System.EventHandler(grid_knapper_jtgridcolumnenter);
                                            grid_knapper.jtgridcellvalidating += new System.EventHandler(grid_knapper_jtgridcellvalidating);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (s_formmode == "Get")
            {
                SetFields();
            }

            return b_ret;
        }

        private void grid_knapper_jtgridcellvalidating(object sender, System.EventArgs e)
        {
            DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs BCVEventArgs = (DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs)e;
            // The focused column's Tag holds its cControl, whose FieldName decides whether the
            // check applies; only HENDELSE edits are checked.
            cControl jt_column = (cControl)((GridView)grid_knapper.MainView).FocusedColumn.Tag;

            if (jt_column.FieldName.ToUpper() == "HENDELSE")
            {
                DataRow dr_tmp = ((GridView)grid_knapper.MainView).GetDataRow(((GridView)grid_knapper.MainView).FocusedRowHandle);

                String s_val_edit = BCVEventArgs.Value.ToString();
                String s_open_skjema = dr_tmp["open_skjemaid"].ToString();
                String s_open_kurve = dr_tmp["open_kurveid"].ToString();

                // HENDELSE C means open a curve and S means open a schema; each is refused when
                // the other target is already filled. For example, typing C on a row with a
                // non-blank open_skjemaid sets the value back to S, marks it invalid and shows the
                // error text. A blank or whitespace-only target lets the value through.
                if (s_val_edit == "C" && s_open_skjema != null && s_open_skjema.Trim() != String.Empty)
                {
                    BCVEventArgs.Value = "S";
                    BCVEventArgs.Valid = false;
                    BCVEventArgs.ErrorText = "Man kan ikke sette hendelse til åpne kurve når et skjema er valgt";
                }
                else if (s_val_edit == "S" && s_open_kurve != null && s_open_kurve.Trim() != String.Empty)
                {
                    BCVEventArgs.Value = "C";
                    BCVEventArgs.Valid = false;
                    BCVEventArgs.ErrorText = "Man kan ikke sette hendelse til åpne skjema når en kurve er valgt";
                }
            }
        }

        private void grid_knapper_jtgridcolumnenter(object sender, System.EventArgs e)
        {
            // Runs on entering a cell of the nested grid and only warns; the user can still edit
            // the field after the message.
            cControl jt_column = (cControl)((GridView)grid_knapper.MainView).FocusedColumn.Tag;
            DataRow dr_tmp = ((GridView)grid_knapper.MainView).GetDataRow(((GridView)grid_knapper.MainView).FocusedRowHandle);

            if (jt_column.FieldName.ToUpper() == "OPEN_SKJEMAID")
            {
                // Entering open_skjemaid on a row whose HENDELSE is C, or open_kurveid on one
                // whose HENDELSE is S, shows a message that the link does not fit the chosen
                // event. Both compare HENDELSE case-insensitively.
                if (dr_tmp["HENDELSE"].ToString().ToUpper() == "C")
                {
                    cUserMessage.ShowMessage("Hendelse er satt til å åpne kurve og man kan derfor ikke knytte til skjema");
                }
            }
            else if (jt_column.FieldName.ToUpper() == "OPEN_KURVEID")
            {
                if (dr_tmp["HENDELSE"].ToString().ToUpper() == "S")
                {
                    cUserMessage.ShowMessage("Hendelse er satt til å åpne skjema og man kan derfor ikke knytte til kurve");
                }
            }
        }

        /// <summary>
        /// Sette tilganger
        /// </summary>
        private void SetFields()
        {

        }
    }
}
