/*
 * A supplier form built on cForm. The constructor takes one of two start-up paths: it prepares a
 * new record, or it loads an existing one by the form's object ID. It then sets up the detail
 * panel. SetDetPanel adds the panel to the form and finds the text control named LEV_K, and
 * SetFields decides whether that control is read-only from the form mode and a start parameter.
 * Save checks privileges, then opens a transaction and hands off to base.Save. Errors during
 * construction dispose the form, and errors during saving return false.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraLayout;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;


using FDVLib;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using GalbeLor;
using ElneRel;
using SeldaNex;

namespace QuadaNix
{
    public class cSupplierForm : cForm
    {
        // Fields
        private cJTTextEdit txt_levk;
        private System.ComponentModel.IContainer components;
        // constructor
        public cSupplierForm( DatabaseHandler conn, cNodeType jtnode, string s_cat, string s_event )
            : base( conn, jtnode, s_cat, s_event )
        {
            try
            {
                this.InitializeComponent();
                // Only the first three characters of the event are compared, so "NewX" counts as
                // "New". An event shorter than three characters throws, and the general catch
                // shows that message and disposes the form. Any other prefix skips both branches
                // and goes straight to panel setup.
                this.s_db_event = s_event;
                // starting event
                if (this.s_db_event.Substring(0, 3) == "New")
                {
                    this.NewData(this.FormCategory, this.FormObjectID);
                }
                else if (this.s_db_event.Substring(0, 3) == "Get")
                {
                    // A "Get" event without an object ID is handled the same as a record that was
                    // not found.
                    if ((this.FormObjectID != null) && (FormObjectID.Length > 0))
                    {
                        if (!this.GetData(this.FormObjectID))
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new Exception("DataNotFound");
                    }
                }

                this.SetDetPanel();


            }
            catch (DatabaseException exc)
            {
                cUserMessage.ShowMessage(exc.DatabaseMessage);
                base.Dispose();
            }
            catch (Exception excp)
            {
                // Exception messages act as codes here. Known codes dispose the form without a
                // message; any other message is shown before disposing.
                if (excp.Message == "FileNotFound")
                {
                    // Only this code rolls back the active connection before disposing.
                    this.formactiveconn.Rollback();
                    base.Dispose();
                }
                else if (excp.Message == "DataNotFound")
                {
                    base.Dispose();
                }
                else if (excp.Message == "NoPrivilegies")
                {
                    base.Dispose();
                }
                else if (excp.Message == "NotValidEvent")
                {
                    base.Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(excp.Message);
                    base.Dispose();
                }
            }
            
        }

        public override bool GetData(string s_nodecode)
        {
            // Returns the base lookup unchanged. When it returns false, the constructor turns that
            // into "DataNotFound" and the form is disposed.
            return base.GetData(s_nodecode);
        }
       
        public override bool Save()
        {
            // Every branch below assigns this, so the initial true is never returned on its own.
            bool b_saved = true;

            try
            {

                if ( cSupplier.CheckPriv( this.formactiveconn ) )
                {
                   
                    // The transaction begins only after the privilege check passes. Without
                    // rights, nothing is opened and false is returned.
                    this.formactiveconn.BeginTransaction();
                    // Whatever base.Save returns becomes the result of this method.
                    b_saved = base.Save();
                   
                }
                else
                {
                   cUserMessage.ShowMessage( cJTApplicationText.GetUserMessage( "NOTPRIV" ) );
                   b_saved = false;
                   
                }

            }
            catch ( DatabaseException dbexp )
            {
                // Rolls back the transaction begun before base.Save when the database reports an
                // error.
                this.formactiveconn.Rollback();
                b_saved = false;

               cUserMessage.ShowMessage( dbexp.DatabaseMessage );

            }
            catch ( Exception exp )
            {
               // Any other exception is handed to cUserMessage.ExceptionHandling, and the method
               // reports failure.
               b_saved = false;
               cUserMessage.ExceptionHandling( exp );
            }

            return b_saved;
        }

        protected override bool SetDetPanel()
        {
            bool b_ret = base.SetDetPanel();

            if (b_ret)
            {
                // The handler attached here takes no action on panel updates.
                this.pan_detpanel.jtdetpaneldataupdated += new EventHandler(pan_detpanel_jtdetpaneldataupdated);
                // The panel is added to the form only after the base setup reports success.
                base.Controls.Add(this.pan_detpanel);

                if (this.pan_detpanel.TextControlsVal != null)
                {

                    // If several controls are named "LEV_K", the last one wins. If none is found,
                    // txt_levk stays null and SetFields changes nothing.
                    for (int i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++)
                    {
                        if (((Control)this.pan_detpanel.TextControlsVal[i]).Name == "LEV_K")
                        {
                            this.txt_levk = (SeldaNex.cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
                        }
                    }
                }
            }

            // Runs even when the base panel setup fails.
            this.SetFields(this.s_formmode);
            return b_ret;
        }

        private void cSupplierForm_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {

        }
        
        private void pan_detpanel_jtdetpaneldataupdated(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// In "Get" mode the LEV_K code is always locked. In "New" mode it is locked only when the
        /// AUT_SUPPLIER parameter is "true". Any other mode leaves its read-only state as the panel
        /// set it.
        /// </summary>
        private void SetFields(string s_formmode)
        {
            if ( this.txt_levk != null )
            {
                if (s_formmode == "Get")
                {
                    this.txt_levk.Properties.ReadOnly = true;
                }
                else if (s_formmode == "New")
                {
                    // The comparison is exact and case-sensitive. Any other value leaves the code
                    // editable for new suppliers.
                    if (cStartData.GetJTParameter("AUT_SUPPLIER") == "true")
                    {
                        this.txt_levk.Properties.ReadOnly = true;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The component container is released only on an explicit dispose, not on a finalizer
            // call, and the base cleanup runs in both cases.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and sets font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
