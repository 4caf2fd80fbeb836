/*
 * A cForm whose constructor hands its arguments to the base and then builds the detail panel
 * through SetDetPanel. The form disposes itself when that returns false. A cDBException only shows
 * its message and leaves the form alive. The messages "DataNotFound" and "NoPrivilegies" dispose
 * the form silently, and any other exception is reported before disposal. CloseForm returns
 * "StaticFormClosed" without calling the base.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Layout;
using JTUserMessage;
using JTDBConn;
using WELDEBEX;

namespace SeldaNex
{
    public class cStaticForm : cForm
    {
        /// <summary>
        /// pan_detpanel is added to Controls only when the base call returns true.
        /// </summary>
        protected override bool SetDetPanel()
        {
            bool Returverdi = base.SetDetPanel();
            if(Returverdi)
            {
                this.Controls.Add(pan_detpanel);
                for (int Loop = 0; Loop < this.pan_detpanel.TextControlsVal.Count; Loop++)
		        {
		        }
		        for (int Loop = 0; Loop < this.pan_detpanel.CheckEdits.Count; Loop++)
		        {
		        }
		        for (int Loop = 0; Loop < this.pan_detpanel.ButtonEdits.Count; Loop++)
		        {
		        }
		        for (int Loop = 0; Loop < this.pan_detpanel.SpecialComboBoxes.Count; Loop++)
		        {
		        }
                if (this.pan_detpanel.SubForms.Count > 0)
                {
                }
            }
            return Returverdi;
        }
        public override string CloseForm(string s_event)
        {
            return "StaticFormClosed";
        }
        public cStaticForm(cDBConn conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            try
            {
                // A null s_objevent, or one under three characters, throws here and falls to the
                // general catch, which reports the error and disposes the form.
                if (s_objevent.Substring(0, 3) == "New")
                {
                }
                else if (s_objevent.Substring(0, 3) == "Get")
                {
                }
                if (!SetDetPanel())
                    this.Dispose();
            }
            catch (cDBException Ex)
            {
                cUserMessage.ShowMessage(Ex.JTMessage);
            }
            catch(Exception Ex)
            { 
                if(Ex.Message == "DataNotFound")
                   this.Dispose();
                else if (Ex.Message == "NoPrivilegies")
                    this.Dispose();                
                else
                {
                    cUserMessage.ExceptionHandling(Ex);
                    this.Dispose();
                }
            }
        }
    }
}
