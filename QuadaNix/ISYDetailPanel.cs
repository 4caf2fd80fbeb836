using System;
using System.Data;
using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using GalbeLor;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using DevExpress.UserSkins;
using DevExpress.LookAndFeel;
using DevExpress.XtraCharts;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraBars;
using DevExpress.XtraNavBar;
using DevExpress.XtraReports;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTreeList;
using DevExpress.XtraScheduler;
using DevExpress.XtraLayout.Utils;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    #region Class Definition

    /// <summary>
    /// Main class for EPOPUP-forms.
    /// </summary>
    /// <remarks>
    /// Used to display small window forms on top of InfoPortal forms for,
    /// for example, data lookup, input data etc.
    /// </remarks>
    public class cISYEPopupForm : cForm
    {

        #region Methods

        protected override bool SetDetPanel()
        {
            bool retval = base.SetDetPanel();

            if (retval)
            {
                // The panel is added to the form only when the base setup succeeded.
                this.Controls.Add(pan_detpanel);
            }
            return retval;
        }

        public override bool Save()
        {
            if (cStartData.CheckUpdatePriv("utstyr"))
            {
                // The transaction is opened before base.Save so that the save runs inside it.
                formactiveconn.BeginTransaction();
                bool retval = base.Save();

                if (retval)
                {
                    // The detail panel is refreshed only after a successful save.
                    pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
                }
                return retval;
            }
            else
            {
                // Brukeren har ikke rettigheter
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                return false;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Public constructor of cISYEPopupForm.
        /// </summary>
        /// <param name="conn">
        /// Current database connection.
        /// (Get -forms might use private temporary connection due to performance.)
        /// </param>
        /// <param name="jtnode">
        /// Active node object in InfoPortal.
        /// </param>
        /// <param name="scat">
        /// Active form category.
        /// (New or Get)
        /// </param>
        /// <param name="s_objevent">
        /// Active form event type.
        /// </param>
        /// <param name="ds">
        /// Reference to active data set.
        /// </param>
        public cISYEPopupForm(DatabaseHandler conn, cNodeType jtnode, string scat, string s_objevent, DataSet ds)
            : base(conn, jtnode, scat, s_objevent)
        {
            try
            {
                // The prefix check is case-sensitive and assumes at least three characters. A
                // shorter event makes Substring throw, and that is handled by the general catch
                // below. Events starting with neither "New" nor "Get" skip data loading.
                if (s_objevent.Substring(0, 3) == "New")
                {
                    if (cStartData.CheckUpdatePriv("utstyr"))
                    {
                        NewData(FormCategory, FormObjectID);
                    }
                    else
                    {
                        // Brukeren har ikke rettigheter til å definere nytt utstyr
                        throw (new Exception(cJTApplicationText.GetUserMessage("NOTPRIV")));
                    }
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("utstyr"))
                    {
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
                            if (!GetData(FormObjectID))
                            {
                                throw (new Exception("DataNotFound"));
                            }
                        }
                        else
                        {
                            // Ingen data funnet å åpne gui-ISYE for
                            throw (new Exception("DataNotFound"));
                        }
                    }
                    else
                    {
                        // Brukeren har ikke rettigheter til å se på utstyr
                        throw (new Exception(cJTApplicationText.GetUserMessage("NOTPRIV")));
                    }
                }
                // FormCategory is overwritten with the event only after NewData has used the
                // category value.
                FormCategory = s_objevent;
                FormObjectVariant = jtnode.ObjectCatType;

                ((cISYEObject)(object)dbval_object).GetPopUpData(ds, jtnode);

                // Her opprettes detaljpanelet
                XtraUserControl xpg1 = new XtraUserControl();
                xpg1.Dock = DockStyle.Fill;
                // This needs the table "fs_tools" in ds with at least one row. Otherwise an
                // exception is thrown and handled by the general catch.
                string t_codetype = ds.Tables["fs_tools"].Rows[0]["fsnav_node_id"].ToString();
                // "0" is the node parameter when no node is given.
                string t_param = "0";
                if (jtnode != null)
                {
                    t_param = jtnode.NodeCode;
                }

                DataSet ddd = dbval_object.DSObject;
                // The grid control builds its content into xpg1, which is passed by ref. Only xpg1
                // is added to the form.
                cJTDetailGridControl jtgc = new cJTDetailGridControl(conn, ref ddd, t_param, t_codetype, "STD", "ISYE" + t_codetype, false, 1000, false, ref xpg1);

                // The detail panel is added after the popup data has been loaded into the object.
                this.Controls.Add(xpg1);
            }
            catch (DatabaseException de)
            {
                // Vanlig databasefeilmelding
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception ex)
            {
                // Branches are chosen by the exception message text, so these strings must match
                // the text thrown above exactly.
                if (ex.Message == "DataNotFound")
                {
                    // Fant ikke objekt i database
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    // Brukeren har ikke rettigheter
                    this.Dispose();
                    // Marks the form as not to be shown, in addition to disposing it.
                    CancelFormShow = true;
                }
                else
                {
                    // Ny generell brukermelding. Feilmelding føres til applikasjonslogg og til konsoll, der
                    // det er mulig å vise en detaljert feilmelding i trace-mode.
                    cUserMessage.ExceptionHandling(ex);
                    this.Dispose();
                }
            }
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// Main class for EPROP-forms.
    /// </summary>
    /// <remarks>
    /// Used to display property windows for single InfoPortal objects.
    /// </remarks>
    public class cISYEPropForm : cForm
    {

        #region Methods

        protected override bool SetDetPanel()
        {
            bool retval = base.SetDetPanel();

            if (retval)
            {
                // The panel is added to the form only when the base setup succeeded.
                this.Controls.Add(pan_detpanel);
            }
            return retval;
        }

        public override bool Save()
        {
            if (cStartData.CheckUpdatePriv("utstyr"))
            {
                // The transaction is opened before base.Save so that the save runs inside it.
                formactiveconn.BeginTransaction();
                bool retval = base.Save();

                if (retval)
                {
                    // The detail panel is refreshed only after a successful save.
                    pan_detpanel.UpdatePanelData(FormObjectID, FormCategory, FormObjectPropType);
                }
                return retval;
            }
            else
            {
                // Brukeren har ikke rettigheter
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                return false;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Public constructor of cISYEPropForm.
        /// </summary>
        /// <param name="conn">
        /// Current database connection.
        /// (Get -forms might use private temporary connection due to performance.)
        /// </param>
        /// <param name="jtnode">
        /// Active node object in InfoPortal.
        /// </param>
        /// <param name="s_category">
        /// Object category.
        /// (Commonly "XA-XZ".)
        /// </param>
        /// <param name="s_objevent">
        /// Form event for current object.
        /// (Commonly "GET", "NEW" or "DELETE".)
        /// </param>
        public cISYEPropForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                if (s_objevent.Substring(0, 3) == "New")
                {
                    if (cStartData.CheckUpdatePriv("utstyr"))
                    {
                        NewData(FormCategory, FormObjectID);
                    }
                    else
                    {
                        // Brukeren har ikke rettigheter til å definere nytt utstyr
                        throw (new Exception(cJTApplicationText.GetUserMessage("NOTPRIV")));
                    }
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                    if (cStartData.CheckSelectPriv("utstyr"))
                    {

                        // Root nodes of type "ISYEROOT" may open with an empty object id. All
                        // other nodes need an id.
                        if ((FormObjectID != null && FormObjectID.Length > 0) || (jtnode != null && jtnode.NodeType.StartsWith("ISYEROOT")))
                        {
                            if (!GetData(FormObjectID))
                            {
                                throw (new Exception("DataNotFound"));
                            }
                        }
                        else
                        {
                            // Ingen data funnet å åpne gui-ISYE for
                            throw (new Exception("DataNotFound"));
                        }
                    }
                    else
                    {
                        // Brukeren har ikke rettigheter til å se på utstyr
                        throw (new Exception(cJTApplicationText.GetUserMessage("NOTPRIV")));
                    }
                }
                FormObjectVariant = jtnode.ObjectCatType;

                // If the detail panel cannot be set up, the form is disposed rather than shown
                // empty.
                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (DatabaseException de)
            {
                // Vanlig databasefeilmelding
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception ex)
            {
                // Branches are chosen by the exception message text, so these strings must match
                // the text thrown above exactly.
                if (ex.Message == "DataNotFound")
                {
                    // Fant ikke objekt i database
                    this.Dispose();
                }
                else if (ex.Message == "NoPrivilegies")
                {
                    // Brukeren har ikke rettigheter
                    this.Dispose();
                    // Marks the form as not to be shown, in addition to disposing it.
                    CancelFormShow = true;
                }
                else
                {
                    // Ny generell brukermelding. Feilmelding føres til applikasjonslogg og til konsoll, der
                    // det er mulig å vise en detaljert feilmelding i trace-mode.
                    cUserMessage.ExceptionHandling(ex);
                    this.Dispose();
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Dispatches an equipment tool event. It either opens an object window or a list view for a
    /// category, or runs a configured database procedure. All the work is done in the constructor.
    /// </summary>
    public class cISYETools
    {
        #region Variable_declarations

        DatabaseHandler activeconn;
        #endregion

        #region Constructors
        /// <summary>
        /// Public constructor of class cISYETools
        /// </summary>
        /// <remarks>
        /// Using this constructor will detect whether the tool shall open in an object window or an
        /// infoportal list. A "proc" event executes the command of the menu event against the database.
        /// </remarks>
        /// <param name="conn">
        /// Current database handler
        /// </param>
        /// <param name="jtnode">
        /// Current node object
        /// </param>
        /// <param name="s_event">
        /// Requested event (ISYETOOLpopup, ISYETOOLpopup_ObjectCat, ISYETOOLproc ...)
        /// </param>
        /// <param name="s_param">
        /// Additional parameter in certain requested events
        /// </param>
        /// <param name="o_mev">
        /// Menu event holding the command for the proc event
        /// </param>
        public cISYETools(DatabaseHandler conn, cNodeType jtnode, string s_event, string s_param, object o_mev)
        {
            activeconn = conn;
            bool shown = false;
            string s_action = s_event;
            string s_source = s_param;
            // The event is split at the first underscore, e.g. "ISYETOOLpopup_XA" gives action
            // "ISYETOOLpopup" and source "XA". With no underscore, or one at position 0, the whole
            // event is the action and s_param is the source.
            int i = s_event.IndexOf("_");
            if (i > 0)
            {
                s_action = s_event.Substring(0, i);
                s_source = s_event.Substring(i + 1);
            }
            if (s_action == "ISYETOOLpopup")
            {
                if (s_source != null && s_source.Length > 0)
                {
                    string t_objcat = "";
                    // Apostrophes in the category are doubled before they go into the SQL literal.
                    // Only categories marked as a main table ('J') come back.
                    activeconn.GetText("select kategori from objektklassedefinisjon where kategori = '" + s_source.Replace("'", "''") + "' and hovedtabell = 'J'", ref t_objcat);
                    // An unknown or non-main category leaves t_objcat unequal to the source, so
                    // the list view below is opened instead.
                    if (t_objcat == s_source)
                    {
                        cNodeType jnode = null;
                        if (jtnode != null)
                        {
                            // The node is copied so that setting the category and caller here does
                            // not change the caller's node.
                            jnode = cNodeType.CopyNode(jtnode);
                            jnode.ObjectCategory = s_source;
                            jnode.CalledFromObject = "TOOL";
                        }
                        cObjectWindow inmain = new cObjectWindow(conn, jnode, "Get");
                        // A window that disposed itself during construction is not shown, and
                        // shown stays false, so the list view is used instead.
                        if (!inmain.IsDisposed)
                        {
                            inmain.ShowDialog();
                            shown = true;
                        }
                    }
                }
                // This list view is used when there is no source category, when the category is
                // not a main table, or when the object window could not be shown.
                if (!shown)
                {
                    bool editform = false;
                    if (jtnode != null && jtnode.CalledFromObject != null && jtnode.CalledFromObject == "IsMainForm")
                    {
                        editform = true;
                    }
                    ISYMain inmain = new ISYMain(@"List", false, editform);
                    inmain.UpdateList(jtnode);
                    // A non-short-circuit | is used here, so both operands are evaluated. The list
                    // opens modally when the setting is "J" or when the call came from the main
                    // form.
                    if (cStartData.ShowAllWindowsAsDialog == "J" | editform == true)
                    {
                        inmain.ShowDialog();
                        // ShowDialog returns only after the window is closed, so it is disposed
                        // here. A modeless window stays open and is not disposed here.
                        inmain.Dispose(); inmain = null;
                    }
                    else
                    {
                        inmain.Show();
                        inmain.Focus();
                        inmain = null;
                    }
                    if (jtnode != null)
                    {
                        // The node event is cleared only after the list window has been opened or
                        // closed.
                        jtnode.NodeEvent = "";
                    }
                }
            }
            else if (s_action == "ISYETOOLproc" && o_mev != null && ((cJTMenuEvent)o_mev).s_command.Length > 0)
            {
                // Kontrollerer og erstatter data og benytter deretter SQL-streng til EXECUTE AS SQL
                string c_sql = ((cJTMenuEvent)o_mev).s_command;
                if (jtnode != null)
                {
                    // Placeholders are substituted from the node only when there is one. Without a
                    // node, the configured command runs as written.
                    c_sql = cJTGetDataLists.ParseSelectStmt(jtnode, c_sql, null);
                }
                // The value starts as "OK" and is replaced by the procedure's return value.
                string s_returnstring = "OK";        // Benyttes til retur fra prosedyren
                try
                {
                    int rowsupdated = 0;
                    conn.NewStoredProcedureCommand(c_sql);
                    s_returnstring = conn.ExecuteStoredProcedureSQL(ref rowsupdated);
                    // The procedure reports failure through its return string. Anything other than
                    // "OK" is shown to the user as a database error message.
                    if (s_returnstring != "OK")
                    {
                        throw new DatabaseException(s_returnstring);
                    }
                }
                catch (DatabaseException de)
                {
                    // Database errors, including a non-OK return from the procedure, are shown
                    // wrapped in the general error message text.
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("JPLANGENERROR", de.DatabaseMessage));
                }
                catch (Exception ex)
                {
                    // Ny generell brukermelding. Feilmelding føres til applikasjonslogg og til konsoll, der
                    // det er mulig å vise en detaljert feilmelding i trace-mode.
                    cUserMessage.ExceptionHandling(ex);
                }
            }
        }
        #endregion
    }
}
