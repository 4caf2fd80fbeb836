/*
 * A borderless, always-on-top dialog that shows the descriptions of a given file list in a
 * read-only list box with OK and Cancel buttons, and reports the user's choice through
 * DialogResult. SaveDocuments works on the same list: it stores each file on the server as an
 * image or a document, based on its extension, using one of two save objects. It then exposes what
 * each object saved through AddedImgIds and AddedDocIds. Both properties stay null until
 * SaveDocuments finishes without throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GalbeLor;
using FDVLib;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraTab;
using ElneRel;
using QuadaNix;
using CommonLibraries.DatabaseManager;
using FDVDBLobs.DTOs.DocAndImage;
using SeldaNex;


namespace QuadaNix
{
    public class AddedDocuments : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Assigned only at the end of SaveDocuments, from the document save object; null before
        /// that.
        /// </summary>
        private System.Collections.ArrayList al_added;
        private System.Collections.ArrayList al_addedimg;
        /// <summary>
        /// Shared by the constructor and SaveDocuments: the list shows each entry's description,
        /// while saving uses each entry's ToString() as the file path and extension source.
        /// </summary>
        private List<ISYFileList> files;
        

        # region component designer generated fields

        private DevExpress.XtraEditors.GroupControl grp_reg;
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

  
        #region public properties

        public System.Collections.ArrayList AddedImgIds
        {
            get{return al_addedimg;}
        }

        public System.Collections.ArrayList AddedDocIds
        {
            get{return al_added;}
        }

        #endregion

    
        #region construction and destruction

        /// <summary>
        /// A null list throws at the foreach below, because nothing checks it first.
        /// </summary>
        public AddedDocuments(List<ISYFileList> in_files)
        {

            files = in_files;


            this.InitializeComponent();
            // CenterParent takes effect when the form is shown with an owner, as with ShowDialog.
            this.StartPosition=FormStartPosition.CenterParent;

            //*********************************************************************************************
            // Lag egne knapper med teksten som skal vises sentrert nedenfor først liste, deretter OK-Cancel
            //*********************************************************************************************

            // Buttonpanelet blir lagt på formet
            cJTPanelControl cPl1 = new cJTPanelControl();
            cPl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            cPl1.Dock = DockStyle.Bottom;
            cPl1.Height = 45;

            // ok knapp
            DevExpress.XtraEditors.SimpleButton cBtnOk = new DevExpress.XtraEditors.SimpleButton();
            cBtnOk.Size   = new System.Drawing.Size(60,25);
            // The buttons are 60 wide at x 175 and x 255, so the pair spans 175 to 315 and centres
            // near 245, half the 490-pixel form width.
            cBtnOk.Location = new System.Drawing.Point(175,10);
            cBtnOk.Text   = cJTApplicationText.GetUserMessage("OK");
            cBtnOk.Click += new System.EventHandler(this.btnok_Click);
            cPl1.Controls.Add(cBtnOk);

            // cancel knapp
            DevExpress.XtraEditors.SimpleButton cBtnCancel = new DevExpress.XtraEditors.SimpleButton();
            cBtnCancel.Size   = new System.Drawing.Size(60,25);
            cBtnCancel.Location = new System.Drawing.Point(255,10);
            cBtnCancel.Text   = cJTApplicationText.GetUserMessage("CANCEL");
            cBtnCancel.Click+=new System.EventHandler(this.btncancel_Click);
            cPl1.Controls.Add(cBtnCancel);

            //*********************************************************************************************
            // Legg til alle restriksjoner på formet
            //*********************************************************************************************

            Size = new Size(490,400);
            ClientSize = new Size(490,400);
            ShowIcon      = false;
            MinimizeBox   = false;
            MaximizeBox   = false;
            ControlBox    = false;
            this.CloseBox = false;

            // With no border and no control box, the two buttons are the only way to close the
            // dialog.
            this.FormBorderStyle = FormBorderStyle.None;
            this.TopMost         = true;

            grp_reg             = new DevExpress.XtraEditors.GroupControl();
            // Docked to Fill, so the size and location below are overridden by layout.
            grp_reg.Dock        = DockStyle.Fill;
            grp_reg.Size        = new System.Drawing.Size(320,320);
            grp_reg.Location    = new System.Drawing.Point(0,0);
            grp_reg.Text        = "Legger til følgende filer";

            //initiate a list that will hold the document names
            List<string> filesAdded = new List<string>();

            foreach (ISYFileList myItem in files)
            {

                filesAdded.Add(myItem.description);
            }


            DevExpress.XtraEditors.ListBoxControl lst_caseFormula = new DevExpress.XtraEditors.ListBoxControl();


            // Disabled so the list only displays the names and cannot be selected.
            lst_caseFormula.Enabled = false;
            // Bound to a snapshot of descriptions taken here; later changes to the file list are
            // not shown.
            lst_caseFormula.DataSource = filesAdded;


            lst_caseFormula.Location         = new System.Drawing.Point(10,40);
            lst_caseFormula.Size             = new System.Drawing.Size(470,270);

            grp_reg.Controls.Add(lst_caseFormula);

            // The group is added before the bottom panel so the panel is docked first and the fill
            // group takes the space that remains.
            this.Controls.Add(grp_reg);
            this.Controls.Add(cPl1);
        }
        #endregion

        #region button events
        
        private void btncancel_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a modal form closes it with that result.
            DialogResult=DialogResult.Cancel;        
        }

        private void btnok_Click(object sender, System.EventArgs e)
        {
            DialogResult=DialogResult.OK;        
        }
        #endregion

        #region public methods

        /// <summary>
        /// Files are saved in list order; the first failure throws, leaving earlier files stored
        /// but neither id property assigned.
        /// </summary>
        public void SaveDocuments()
        {
            // Lagre evt valgt dokument i dokumenttabellen
            cJTSaveDocObject cSaveDocObject = new cJTSaveDocObject(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
            cJTSaveDocObject cSaveImgObject = new cJTSaveDocObject(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);

            for (int i = 0; i < files.Count; i++)
            { 

            

            // The update privilege for documents is checked again for each file, and lacking it
            // aborts with a plain exception.
            if (cStartData.CheckUpdatePriv("dokument"))
            {
                // Reset to 0 for each file and passed by reference; its value after the call is
                // not read.
                int artindex = 0;

                // The comparison is case-insensitive: "scan.TIFF" gives ".tiff" and is saved as an
                // image, while "notes.pdf" goes to the document branch.
                if((System.IO.Path.GetExtension(files[i].ToString()).ToLower() == ".jpg") || (System.IO.Path.GetExtension(files[i].ToString()).ToLower() == ".jpeg") || (System.IO.Path.GetExtension(files[i].ToString()).ToLower() == ".bmp") || (System.IO.Path.GetExtension(files[i].ToString()).ToLower() == ".png") || (System.IO.Path.GetExtension(files[i].ToString()).ToLower() == ".tif") || (System.IO.Path.GetExtension(files[i].ToString()).ToLower() == ".tiff"))
                {
                    // Legg filen på serveren
                    string rettur2 = cSaveImgObject.SaveNewDocFromFile(ref artindex, "IMAGE", files[i].ToString());
                    // Any return value other than "OK" is treated as the error text.
                    if (rettur2 != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(rettur2);
                }
                else
                {

                    // Legg filen på serveren
                    string rettur = cSaveDocObject.SaveNewDocFromFile(ref artindex, "DOCUMENT", files[i].ToString());
                    if (rettur != "OK")
                        throw new CommonLibraries.DatabaseManager.DatabaseException(rettur);

                }
                
            }
            else
                throw new System.Exception("NoPrivilegies");
        }

            // Read after the loop, so each list holds every object its save object stored across
            // all files.
            al_added = cSaveDocObject.SavedDocObjects;
            al_addedimg = cSaveImgObject.SavedDocObjects;
        }

        #endregion



        #region layout generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing) 
                if (components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }


        #endregion

    }
}
