/*
 * Three ribbon windows handle RTF text. cJTRTFLOV hosts a text archive form and keeps the
 * archive's RTF text when the dialog is confirmed. cJTRTFForm hosts the first rich edit ribbon
 * field of its detail panel and works in one of two modes. It either copies binding settings from
 * a source control passed in, so it can load and save against the database, or it seeds the editor
 * with plain text. cJTRTFEditor wraps cJTRTFForm in a maximized window, saves on confirm, and
 * closes itself if the inner form was disposed during construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;

using DevExpress.XtraLayout;

using CommonLibraries.DatabaseManager;

using GalbeLor;
using FDVLib;
using FDVSQL;

using FDVUserMessage;

using WelriLix;

namespace QuadaNix
{
	/// <summary>
	/// Dialog for picking a text from the text archive.
	/// </summary>
	public class cJTRTFLOV : cJTRibbonFormWindow
	{
        /// <summary>
        /// Filled only by the dialog-enter handler, so RTFText stays null if the window closes any
        /// other way.
        /// </summary>
        string s_rtftext;

        cTextArchiveForm ctl_form;

        public string RTFText
        {
            get
            {
                return s_rtftext;
            }
        }

		public cJTRTFLOV(DatabaseHandler conn)
		{
            this.InitializeRibbonForm("LOV");

            // The archive form is opened on a node with category "KODE_TA" and an empty node name.
            cNodeType node = new cNodeType();
            node.ObjectCatType = "KODE_TA";
            node.NodeName = "";
            this.ctl_form = new cTextArchiveForm(conn, node, "Arbeidsbeskrivelser");

            ctl_form.Dock = System.Windows.Forms.DockStyle.Fill;

            this.Controls.Add(ctl_form);
            this.jtdialogenter += new System.EventHandler(cJTRTFEditor_jtdialogenter);
            
            this.AddRibbon();
            // AddRibbon must run first because Ribbon.Height is read here; a 600x400 archive form
            // yields 620 wide and 625 plus the ribbon height tall.
            this.Size = new Size(this.ctl_form.FormWidth + 20, this.ctl_form.FormHeight + 25+this.Ribbon.Height + 200);
        }

        private void cJTRTFEditor_jtdialogenter(object sender, System.EventArgs e)
        {
            // When the window is shown modally, setting DialogResult closes it after this handler
            // returns, so s_rtftext is already set when the caller reads RTFText.
            this.DialogResult = DialogResult.OK;

            s_rtftext = ctl_form.RTFTextBox.RTFText;
        }
	}

    public class cJTRTFForm : cForm
    {
        string s_datafield;
        /// <summary>
        /// Source control whose binding settings are copied; null means plain-text mode.
        /// </summary>
        cJTRichEditControlRibbon fromrtf = null;
        cJTRichEditControlRibbon thisrtf = null;

        /// <summary>
        /// Initial text, used only in plain-text mode.
        /// </summary>
        string rtfrowedittext;

        public cJTRichEditControlRibbon RichEditControlRibbon
        {
            get
            {
                return thisrtf;
            }
        }

        public string RTFEditText
        {
            get
            {
                return thisrtf.RTFText;
            }
        }

        protected override bool SetDetPanel()
        {
            bool b = base.SetDetPanel();
            if (b)
            {
                this.Controls.Add(pan_detpanel);
                if (pan_detpanel.RTFEditRibbonFields.Count > 0)
                {
                    // Only the first rich edit ribbon field is used; RichEditControlRibbon and
                    // RTFEditText return it.
                    thisrtf = (cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0];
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
                        // Both names are compared ignoring case.
                        if (fromrtf.IDFieldName.ToUpper() == "TEKST" && fromrtf.IDTableName.ToLower() == "t29jobb_spesifikasjon")
                        {
                            // The extra list is added only when the "t168rcm_jobb" table in the
                            // form's data set has rows.
                            if (dbval_object.DSObject.Tables["t168rcm_jobb"].Rows.Count > 0)
                            {
                                ((cJTRichEditControlRibbon)pan_detpanel.RTFEditRibbonFields[0]).AddRCMLOV();
                            }
                        }
                        // The form's object ID is the first element of the source's TextID.
                        if (fromrtf.TextID != null)
                            this.FormObjectID = fromrtf.TextID[0];
                        // Panel data is reloaded after the binding and object ID are set, so the
                        // editor shows the bound text.
                        this.UpdatePanelData();
                        return b;
                    }
                    else
                    {
                        // A null text leaves the editor as the panel built it.
                        if (rtfrowedittext != null)
                        {
                            thisrtf.RTFText = rtfrowedittext;
                        }
                    }
                }
            }
            return b;
        }

        public override bool Save()
        {
            // Saving happens only with a source control and when the form is not read-only; in
            // plain-text mode this always returns false, and the text is read through RTFEditText
            // instead.
            if(fromrtf != null)
            {
                if (!b_readonly)
                    return base.Save();
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="fromobj"></param>
        /// <param name="conn"></param>
        /// <param name="dbval"></param>
        /// <param name="s_fieldname"></param>
        /// <param name="s_rtftext"></param>
        public cJTRTFForm(object fromobj, DatabaseHandler conn, cObject dbval, string s_fieldname, string s_rtftext)
        {
            // The fields are assigned before SetDetPanel because it reads fromrtf, rtfrowedittext
            // and dbval_object.
            try
            {
                if (fromobj != null)
                {
                    fromrtf = (cJTRichEditControlRibbon)fromobj;
                    // The read-only flag comes from the source control and is checked by Save.
                    b_readonly = fromrtf.ReadOnly;
                }

                this.rtfrowedittext = s_rtftext;
                formactiveconn = conn;

                if (dbval != null)
                {
                    this.dbval_object = dbval;
                }
                else
                {
                    // A null data object is replaced by an empty cObject, so later code reading
                    // dbval_object gets an instance.
                    this.dbval_object = new cObject();
                }

                this.FormCategory = "RTF";
                this.FormObjectVariant = "EDITOR";

                s_datafield = s_fieldname;
                this.SetDetPanel();
            }
            catch (DatabaseException DbException)
            {
                cUserMessage.ShowMessage(DbException.DatabaseMessage);
            }
            catch (Exception e)
            {
                // "FileNotFound" rolls back the connection before disposing. "DataNotFound",
                // "NoPrivilegies" and "NotValidEvent" dispose silently, and any other message is
                // shown first. A DatabaseException shows its message without disposing, and
                // callers detect failure through IsDisposed.
                if (e.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    this.Dispose();
                }
                else
                {
                    if (e.Message == "DataNotFound")
                    {
                        this.Dispose();
                    }
                    else
                    {
                        if (e.Message == "NoPrivilegies")
                        {
                            this.Dispose();
                        }
                        else
                        {
                            if (e.Message == "NotValidEvent")
                            {
                                this.Dispose();
                            }
                            else
                            {
                                cUserMessage.ShowMessage(e.Message);
                                this.Dispose();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // References are cleared before the base class disposes.
            dbval_object = null;

            formactiveconn = null;

            base.Dispose(disposing);
        }
    }

    public class cJTRTFEditor : cJTRibbonFormWindow
    {
        cJTRTFForm editor;

        public string RTFEditText
        {
            get
            {
                return editor.RTFEditText;
            }
        }

        /// <summary>
        /// Plain-text mode on the active database handler, with no source control, data object or
        /// field name.
        /// </summary>
        public cJTRTFEditor(string s_rtftext)
            : this(null, ActiveDatabase.DatabaseHandler, null, null, null, s_rtftext)
        {
            
        }

		public cJTRTFEditor(object fromobj, DatabaseHandler conn, cObject dbval, string s_tab, string s_fie, string s_rtftext)
		{
            this.InitializeRibbonForm("EDITOR");
            editor = new cJTRTFForm(fromobj, conn, dbval, s_fie, s_rtftext);
            // A disposed inner form means construction failed; the close is deferred to Load, so
            // the window shuts as soon as it is shown.
            if (editor.IsDisposed)
            {
                this.Load += delegate { this.Close(); };
                return;
            }

            editor.Dock = System.Windows.Forms.DockStyle.Fill;

            this.Controls.Add(editor);
            this.jtdialogenter += new System.EventHandler(cJTRTFEditor_jtdialogenter);
            
            this.AddRibbon();
            // Same sizing as cJTRTFLOV; maximizing afterwards makes this the restored size.
            this.Size = new Size(this.editor.FormWidth +20, this.editor.FormHeight+25 + this.Ribbon.Height+200);
            
            this.WindowState = FormWindowState.Maximized;
		}
        
        private void cJTRTFEditor_jtdialogenter(object sender, System.EventArgs e)
        {
            // The result of Save is not checked, so the dialog returns OK even when nothing was
            // saved, as in plain-text mode.
            editor.Save();

            this.DialogResult = DialogResult.OK;
        }

        public void RemoveDoubleClickHandlerFromEditor()
        {
            // This relies on SetDetPanel having found a rich edit ribbon field.
            editor.RichEditControlRibbon.RemoveDoubleClickEventHandlerFromRichEditControl();
        }
    }
}
