/*
 * Builds a form around cForm's detail panel and attaches the panel once the base setup succeeds.
 * The constructor runs the panel setup and disposes the form when it fails or throws a known
 * exception. Database errors only show a message to the user.
 */
using System;
using System.Windows.Forms;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors;
using MIMEZAUserMessage;
using FDVDBLobs;
using FDVDBLobs.TypedDataSets.InitiativeTypedDataSets;
using FDVDBLobs.TypedDataSetAdapters.InitiativeTableAdapters;

namespace QuadaNix
{
    #region cStaticForm
    public class cStaticForm : cForm
    {
        protected override bool SetDetPanel()
        {
            // The base method creates pan_detpanel. The panel is added to this form's controls
            // only when that setup reports success.
            bool b_OK = base.SetDetPanel();

            if (b_OK)
            {
                this.Controls.Add(pan_detpanel);
            }
            return b_OK;
        }

        public override string CloseForm(string s_event)
        {
            // Ignores s_event and returns the same status string on every call.
            return "StaticFormClosed";
        }

        public cStaticForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                // A false result leaves the form without a panel, so it disposes itself and
                // callers may be holding a disposed instance.
                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                // "DataNotFound" and "NoPrivilegies" are matched by exact message text and dispose
                // silently. Any other exception is reported first.
                if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ExceptionHandling(e);
                    this.Dispose();
                }
            }
        }
    }
    #endregion
}
