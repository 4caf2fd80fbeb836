/*
 * Rich-text editing form built on cForm: the base class builds the detail panel, and SetDetPanel
 * adds it and takes its first rich-edit field as the editor. When opened from an existing
 * rich-edit control, it copies that control's binding so Save writes through the base form. When
 * opened with plain text only, it just shows that text and Save returns false. The constructor
 * stores its inputs before calling SetDetPanel, and on recognized failures it disposes itself,
 * which cJTRTFEditor detects through IsDisposed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;

using WELDEBEX;
using JTDBConn;
using JTLib;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
    public class cJTRTFForm : cForm
    {
        private string s_datafield;
        /// <summary>
        /// Source control the editor was opened from; null when only text is edited.
        /// </summary>
        private cJTRichEditControlRibbon fromrtf = null;
        private cJTRichEditControlRibbon thisrtf = null;
        /// <summary>
        /// Text to show when there is no source control.
        /// </summary>
        private string rtfrowedittext = null;
        
        #region Properties

        public string RTFEditText
        {
            get
            {
                return thisrtf.RTFText;
            }
        }
        #endregion
        #region Protected methods
        protected override bool SetDetPanel()
        {
            // Utvider med legging til av RTF-komponent i editor
            bool b = base.SetDetPanel();
            // base.SetDetPanel builds pan_detpanel, and the rest runs only when it reports
            // success.
            if (b)
            {
                this.Controls.Add(pan_detpanel);
                if (pan_detpanel.RTFEditRibbonFields.Count > 0)
                {
                    // Only the first rich-edit field of the panel is taken as the editor.
                    thisrtf = (cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0];
                    // Copying the source's data field, table, type, format, ID field and table,
                    // read-only flag and text ID binds the editor to the same stored text before
                    // UpdatePanelData loads it.
                    if (fromrtf != null)
                    {
                        ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).DataFieldName = fromrtf.DataFieldName;
                        ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).TableName = fromrtf.TableName;
                        ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).FieldType = fromrtf.FieldType;
                        ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).FileFormat = fromrtf.FileFormat;
                        ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).IDFieldName = fromrtf.IDFieldName;
                        ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).IDTableName = fromrtf.IDTableName;
                        ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).ReadOnly = fromrtf.ReadOnly;
                        ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).TextID = fromrtf.TextID;
                        // The RCM list is added only when the ID field is TEKST in any case, the
                        // ID table is t29jobb_spesifikasjon, and the data object's t168rcm_jobb
                        // table has rows.
                        if (fromrtf.IDFieldName.ToUpper() == "TEKST" && fromrtf.IDTableName.ToLower() == "t29jobb_spesifikasjon")
                        {
                            // sjekker om RCM er benyttet
                            if (dbval_object.DSObject.Tables["t168rcm_jobb"].Rows.Count > 0)
                            {
                                ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).AddRCMLOV();
                            }
                        }
                        if (fromrtf.TextID != null)
                        {
                            // The form object ID is the first entry of the source's text ID.
                            FormObjectID = fromrtf.TextID[0];
                        }
                        UpdatePanelData();
                    }
                    else if (rtfrowedittext != null)
                    {
                        // Reached only without a source control; the given text is placed in the
                        // editor.
                        thisrtf.RTFText = rtfrowedittext;
                    }
                }
            }
            return b;
        }
        #endregion
        #region Public methods

        public override bool Save()
        {
            // Saving needs a source control and write access; read-only or text-only editing
            // returns false without saving.
            if (fromrtf != null)
            {
                if (!b_readonly)
                {
                    bool b_save = base.Save();
                    return b_save;
                }
                else
                {
                    // Exiting form, readonly rtf
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion
        #region Constructors
        public cJTRTFForm(object fromobj, cDBConn conn, cObject dbval, string s_fieldname, string s_rtftext)
            : base()
        {
            try
            {
                if (fromobj != null)
                {
                    // fromobj must be a cJTRichEditControlRibbon. Any other type throws here and
                    // ends in the general handler below, which shows the message and disposes the
                    // form.
                    fromrtf = (cJTRichEditControlRibbon)fromobj;
                    b_readonly = fromrtf.ReadOnly;
                }
                rtfrowedittext = s_rtftext;
                formactiveconn = conn;
                if (dbval != null)
                {
                    dbval_object = dbval;
                }
                else
                {
                    dbval_object = new cObject();
                }
                // Category and variant are set before SetDetPanel runs.
                FormCategory = "RTF";
                FormObjectVariant = "EDITOR";
                s_datafield = s_fieldname;
                if (!SetDetPanel())
                {
                }
            }
            catch (cDBException e)
            {
                // Database errors are shown, but the form is not disposed.
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                // "FileNotFound" rolls back the connection before disposing, while "DataNotFound",
                // "NoPrivilegies" and "NotValidEvent" dispose silently. Any other message is shown
                // and then the form is disposed.
                if (e.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    this.Dispose();
                }
                else
                    if (e.Message == "DataNotFound")
                    {
                        this.Dispose();
                    }
                    else if (e.Message == "NoPrivilegies")
                    {
                        this.Dispose();
                    }
                    else if (e.Message == "NotValidEvent")
                    {
                        this.Dispose();
                    }
                // Generell exception
                    else
                    {
                        cUserMessage.ShowMessage(e.Message);
                        this.Dispose();
                    }
            }
        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            // Only the references to the data object and to the connection passed in are cleared
            // here.
            dbval_object = null;
            formactiveconn = null;
            base.Dispose(disposing);
        }
    }
}
