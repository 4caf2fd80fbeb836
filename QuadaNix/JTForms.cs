/*
 * Wraps WinForms and DevExpress controls in subclasses that add this program's behaviour. The main
 * one is a popup container editor. It gets its display text from a database validation call and
 * hands its popup list to a companion repository item. It also passes that item's close, popup and
 * value-change notices on as its own events. The editor and the repository share the object id set
 * through SetObjId. Until that call, validation runs with an empty id. The other classes add
 * function-key routing to a tab control, build a three-part status bar, or set scroll and font
 * defaults on panels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraBars;
using DevExpress.XtraTab;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraBars.Ribbon;

using DevExpress.Data;
using WelriLix;

using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Popup editor whose stored value is a key and whose shown text comes from
    /// FDVSQL.cObject.ValidateValue. The popup list itself is run by the repository item created in
    /// the constructor.
    /// </summary>
    public class cJTPopupContainerEdit : PopupContainerEdit
    {
        
        private string s_listsql;
        private DatabaseHandler activeconn;
        private FDVLib.cControl fieldtag;
        /// <summary>
        /// Stays empty until SetObjId is called, and is passed to ValidateValue on every
        /// display-text request.
        /// </summary>
        private string s_ctlobjid = "";
        private cJTRepositoryItemPopupContainerEdit thisrepository;
        /// <summary>
        /// Checked only by Validate; the display-text validation uses fieldtag.MandatoryField
        /// instead, so the two can disagree.
        /// </summary>
        private bool b_mand;

        /// <summary>
        /// Raised both for the editor's own value changes (unless the repository reports
        /// ListUpdating) and when the repository sends an "EditValueChanged" notice.
        /// </summary>
        public event EventHandler jtcombochanged;
        public event EventHandler jtpopupeditpopup;
        
        public bool Mandatory
        {
            get
            {
                return b_mand;
            }

            set
            {
                b_mand = value;
            }
        }


        /// <summary>
        /// Returns "OK" when the value passes, otherwise the missing-value message, and mirrors the
        /// result into ErrorText.
        /// </summary>
        public string Validate()
        {
            // EditValue.ToString() needs a non-null value. A mandatory editor whose value has been
            // cleared to null (by Delete, Backspace or a failed lookup) counts as missing a value.
            if (b_mand && (this.EditValue == null || this.EditValue.ToString().Length==0))
            {
                ErrorText = FDVLib.cJTApplicationText.GetUserMessage("MISSINGVALUE");
                return ErrorText;
            }
            // Clearing ErrorText removes the error marker left by an earlier failed call.
            ErrorText = "";
            return "OK";
        }

        public cJTPopupContainerEdit(DatabaseHandler conn, FDVLib.cControl jt_ctl)
        {
            fieldtag = jt_ctl;
            activeconn = conn;
            s_listsql = fieldtag.ControlLOV;

            // Each editor gets its own tooltip controller so that BeforeShow can suppress its tips
            // under the global setting.
            this.ToolTipController = new DevExpress.Utils.ToolTipController();
            this.ToolTipController.BeforeShow += new ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);

            // An empty NullText makes a null value show as blank rather than as DevExpress's
            // default placeholder.
            this.Properties.NullText = string.Empty;

            // The repository receives this editor's Properties, so both work on the same settings
            // object.
            this.thisrepository = new cJTRepositoryItemPopupContainerEdit(conn, fieldtag, this.Properties);
            this.thisrepository.jtpopupreturn += new EventHandler(thisrepository_jtpopupreturn);

            this.QueryDisplayText += new DevExpress.XtraEditors.Controls.QueryDisplayTextEventHandler(cJTPopupContainerEdit_QueryDisplayText);
            this.QueryPopUp += new System.ComponentModel.CancelEventHandler(cJTPopupContainerEdit_QueryPopUp);

            this.KeyDown += new System.Windows.Forms.KeyEventHandler(cJTLookUpEdit_KeyDown);
            this.EditValueChanged += new System.EventHandler(this.cJTLookUpEdit_EditValueChanged);

        }

        /// <summary>
        /// Dispatches on the EventType string; any other type is ignored. The cast throws
        /// InvalidCastException if the repository ever raises plain EventArgs.
        /// </summary>
        private void thisrepository_jtpopupreturn(object sender, EventArgs e)
        {           
            FDVSQL.cJTEventArgs args = (FDVSQL.cJTEventArgs)e;
            if (args.EventType == "ClosePopup")
            {
                // The value is set before the popup closes. Setting it raises EditValueChanged,
                // which can fire jtcombochanged through cJTLookUpEdit_EditValueChanged.
                this.EditValue = args.EventParameter;
                this.ClosePopup();
            }
            else if (args.EventType == "QueryPopup")
            {
                // If no handler is attached, the notice is dropped silently; the same holds for
                // the EditValueChanged branch.
                if (this.jtpopupeditpopup != null)
                {
                    this.jtpopupeditpopup(this, e);
                    return;
                }
            }
            else if (args.EventType == "EditValueChanged")
            {
                if (this.jtcombochanged != null)
                {
                    this.jtcombochanged(this, e);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs before every popup opens. The list is reset first and then, when a value exists,
        /// told the current key so it can mark it. With a null value only the reset happens.
        /// </summary>
        private void cJTPopupContainerEdit_QueryPopUp(object sender, CancelEventArgs e)
        {
            this.thisrepository.ResetPopup();

            if (this.EditValue!=null)
                this.thisrepository.SetActiveValue(this.EditValue.ToString());
        }

        /// <summary>
        /// Each display request validates the stored key in "Get" mode, and ValidateValue fills
        /// s_dispval through the ref parameter. On failure the user sees the message, the value is
        /// cleared and no text is shown. A later request with the now-null value skips validation.
        /// </summary>
        private void cJTPopupContainerEdit_QueryDisplayText(object sender, DevExpress.XtraEditors.Controls.QueryDisplayTextEventArgs e)
        {
            if (e.EditValue != null)
            {
                //Validate the edit value
                string s_dispval="";
                string s_valret = FDVSQL.cObject.ValidateValue(activeconn,
                                                    this.s_ctlobjid,
                                                    this.fieldtag.ControlValidateType,
                                                    this.fieldtag.ControlValidate,
                                                    e.EditValue.ToString(),
                                                    this.fieldtag.MandatoryField,
                                                    ref s_dispval,
                                                    "Get");
                if (s_valret != "OK")
                {
                    FDVUserMessage.cUserMessage.ShowMessage(s_valret);
                    this.EditValue = null;
                    e.DisplayText = null;
                    return;
                }
                e.DisplayText = s_dispval;
            }
        }

        public void SetDisplayValue()
        {
            object s = this.EditValue;
        }

        /// <summary>
        /// Forwards the change only while the repository is not refilling its list, so a list
        /// reload does not look like a user edit to subscribers.
        /// </summary>
        private void cJTLookUpEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (this.jtcombochanged != null)
            {
                if (!this.thisrepository.ListUpdating)
                {
                    this.jtcombochanged(sender, e);
                }
            }
        }
        /// <summary>
        /// Delete and Backspace clear the whole value instead of editing characters, because the
        /// editor holds a key rather than free text.
        /// </summary>
        private void cJTLookUpEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                this.EditValue = null;
            }

            // Function keys go to the shared cFunctionKeys routine; the key is marked handled only
            // when that routine returns true.
            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                if (cFunctionKeys.JTControlKeys(e.KeyCode, sender as Control))
                    e.Handled = true;
            }  

        }
        /// <summary>
        /// With b_DB true the text is used as given; otherwise it is treated as a key into the
        /// application message texts.
        /// </summary>
        public void ToolTipTxt(string TipText, bool b_DB)
        {
            if (b_DB)
                this.ToolTip = TipText;
            else
                this.ToolTip = FDVLib.cJTApplicationText.GetUserMessage(TipText);
        }
        /// <summary>
        /// The id is stored in both places because the editor uses it for display-text validation
        /// and the repository for its list.
        /// </summary>
        public void SetObjId(string s_objid)
        {
            this.s_ctlobjid = s_objid;
            thisrepository.SetObjId(s_objid);
        }
        public void SetDataSet(DataSet ds)
        {
            this.thisrepository.SetDataSet(ds);
        }
        public void UpdateData(string s_newobj)
        {
            this.thisrepository.UpdateData(s_newobj);
        }

        /// <summary>
        /// ShowToolTip is read each time a tip is about to show, so changing the global flag takes
        /// effect without rebuilding the editor.
        /// </summary>
        private void ToolTipController_BeforeShow(object sender, ToolTipControllerShowEventArgs e)
        {
            if (!FDVLib.cStartData.ShowToolTip)
            {
                e.Show = false;
            }
        }        
    }


    public class cJTXtraTabControl : XtraTabControl
    {
        public cJTXtraTabControl()
        {
            // Every instance gets the same fixed Name.
            Name = "JTTABCONTROL";
        }
    }

    public class cJTXtraTabPage : XtraTabPage
    {
        public cJTXtraTabPage()
        {
        }
    }
    public class cJTTabControl : TabControl
    {
        public cJTTabControl()
        {
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cJTTabControl_KeyDown);

        }
        /// <summary>
        /// Routes function keys through cFunctionKeys in the same way as the popup editor.
        /// </summary>
        private void cJTTabControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                if (cFunctionKeys.JTControlKeys(e.KeyCode, sender as Control))
                    e.Handled = true;
                
            }  

        }

    }

    public class cJTRibbonStatusBar : RibbonStatusBar
    {
        public cJTRibbonStatusBar()
        {
        }
    }


    /// <summary>
    /// Status strip docked at the bottom, holding user text, a stretching error area and the
    /// connection label with a database icon.
    /// </summary>
    public class cJTStatusBar : StatusStrip
    {
        private System.Windows.Forms.ToolStripStatusLabel tst_conn_info;
        private System.Windows.Forms.ToolStripStatusLabel tst_user_info;
        private System.Windows.Forms.ToolStripStatusLabel tst_error_info;

        private System.Windows.Forms.ImageList imgl_status;


        /// <summary>
        /// Write-only; the user label can be replaced but not read back through this class.
        /// </summary>
        public string UserInfo
        {
            set 
            { 
                this.tst_user_info.Text = value; 
            }
        }

        public cJTStatusBar()
        {
            this.Dock = DockStyle.Bottom;

            this.imgl_status = new System.Windows.Forms.ImageList();
            
            this.ImageList = this.imgl_status;

            this.tst_conn_info = new System.Windows.Forms.ToolStripStatusLabel();
            this.tst_user_info = new System.Windows.Forms.ToolStripStatusLabel();
            this.tst_error_info = new System.Windows.Forms.ToolStripStatusLabel();

            // The array order fixes the left-to-right layout: user, then error, then connection.
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] 
            { this.tst_user_info,this.tst_error_info,  this.tst_conn_info});


            this.tst_user_info.BackColor = System.Drawing.SystemColors.Control;
            this.tst_user_info.Name = "tst_user_info";
            this.tst_user_info.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;

			this.tst_error_info.BackColor = System.Drawing.SystemColors.Control;
            this.tst_error_info.Name = "tst_error_info";
            this.tst_error_info.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
			// Spring makes the error label take all spare width, which pushes the connection label
			// to the right edge.
			tst_error_info.Spring = true;

            this.tst_conn_info.BackColor = System.Drawing.SystemColors.Control;
            this.tst_conn_info.Name = "tst_conn_info";
            // Filled once at construction, so a later change to cStartData's user or database name
            // is not shown.
            this.tst_conn_info.Text = FDVLib.cStartData.JTUser + "/" + FDVLib.cStartData.JTDBName; 
            this.tst_conn_info.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tst_conn_info.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.imgl_status.Images.Add(cFDVImageRes.GetJTImage("DBAccess"));
            // Index 0 is valid because the DBAccess image is the only one added to the list, just
            // above.
            this.tst_conn_info.ImageIndex = 0;
            
        }
    }


    public class cJTSplitContainerControl : SplitContainerControl
    {
        public cJTSplitContainerControl()
        {
        }
    }

    public class cJTSplitContainer : SplitContainer
    {
        public cJTSplitContainer()
        {
        }
    }

    public class cJTGroupControl : GroupControl
    {
        public cJTGroupControl()
        {
        }
    }

    /// <summary>
    /// DevExpress panel with no border that adds scroll bars when its content overflows.
    /// </summary>
    public class cJTPanelControl : PanelControl
    {
        public cJTPanelControl()
        {
            this.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.AutoScroll = true;
        }
    }

    public class cJTPanel : Panel
    {
        /// <summary>
        /// Exposes the protected VScroll and HScroll members of ScrollableControl so outside code
        /// can read and set them.
        /// </summary>
        public bool VertScroll
        {
            get { return VScroll; }
            set { VScroll = value; }
        }

        public bool HorScroll
        {
            get { return HScroll; }
            set { HScroll = value; }
        }

        public cJTPanel()
        {
            // Child controls that do not set their own font inherit this application-wide font.
            this.Font = FDVLib.cJTFonts.JTFont;

            this.HScroll = true;
            this.VScroll = true;
        }

    }
}
