/*
 * Loads the organisation row of jt_kunde (filtered on pos = '1') into a DataSet and binds the
 * editors on the data and address tabs to its columns. Save first pushes the bound, modified row
 * through UpdateTable and then writes the footnote editor's content. The footnote, logo and icon
 * are separate blob columns. They are read at construction and written directly by their own
 * handlers through cDBDoc.UpdateBlobText, without going through the DataSet. A separate modal
 * dialog lists def_images; double-clicking a row replaces that row's full image and thumbnail. The
 * grid and ds_defimg fields hold the state of the most recently opened dialog, and its Shown and
 * DoubleClick handlers rely on them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraRichEdit;

using JTDBConn;
using JTLib;


using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Edits the organisation's own record, the single jt_kunde row with pos = '1', and the
    /// def_images library of default pictures.
    /// </summary>
    public class cCustomerSetup : DevExpress.XtraEditors.XtraUserControl
  {
    /// <summary>
    /// Container for designer components. Dispose releases it only when it is non-null.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Created only by the constructor that takes a connection. GetRTFFootNote fills it, and
    /// SaveRTFText reads its change flag before writing the WOFOOTNOTE blob.
    /// </summary>
    private cJTRichEditControlRibbon rtf_fotnote;
    /// <summary>
    /// Connection used for the jt_kunde reads and writes and for the def_images blob updates. The
    /// def_images list queries go through cActiveConn.ActiveConn instead.
    /// </summary>
    private cDBConn formactiveconn;
    /// <summary>
    /// Holds the table named "jt_kunde" with the pos = '1' row. It is the source of every
    /// DataBinding and the table that Save writes back.
    /// </summary>
    private DataSet ds_cust;

    /// <summary>
    /// Supplies the base select text for jt_kunde, to which the constructor appends the pos filter.
    /// </summary>
    private cObjectConfig objconf;

    /// <summary>
    /// Replaced each time the default-images dialog opens. frm_Shown and grid_DoubleClick read this
    /// field rather than their sender, so they act on the latest dialog's grid.
    /// </summary>
    private DevExpress.XtraGrid.GridControl grid;
    /// <summary>
    /// Rows of def_images (id, name, thumbnail) shown in the dialog grid. It is cleared and
    /// refilled after each image replacement.
    /// </summary>
    private DataSet ds_defimg;

    /// <summary>
    /// Builds the controls only. With no connection, nothing is loaded or bound, and the labels
    /// keep their designer placeholder text.
    /// </summary>
    public cCustomerSetup()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The order matters. Texts are set first, then the row is loaded so the bindings have a table
    /// to resolve against. The rich-text editor is created before GetRTFFootNote, which writes into
    /// it.
    /// </summary>
    public cCustomerSetup(cDBConn conn)
      : this()
    {
      this.formactiveconn = conn;

      // The first four captions come from GetJTText and the rest from GetUserMessage. Only the
      // first five captions get a trailing ":".
      this.lab_custno.Text = cJTApplicationText.GetJTText("LabelCustNo") + ":";
      this.lab_custname.Text = cJTApplicationText.GetJTText("LabelOrgName") + ":";
      this.lab_nolis.Text = cJTApplicationText.GetJTText("LabelAntLis") + ":";
      this.lab_lisno.Text = cJTApplicationText.GetJTText("LabelLicense") + ":";
      this.lab_dbver.Text = cJTApplicationText.GetUserMessage("LAB_DBVERSION") + ":";
      this.lab_logo.Text = cJTApplicationText.GetUserMessage("LAB_CUSTLOGO");
      this.lab_icon.Text = cJTApplicationText.GetUserMessage("LAB_CUSTICON");
      this.btn_setdefimages.Text = cJTApplicationText.GetUserMessage("SETDEFIMAGES");
      this.btn_fetchlogo.Text = cJTApplicationText.GetUserMessage("FETCHLOGO");
      this.btn_fetchicon.Text = cJTApplicationText.GetUserMessage("FETCHICON");
      this.btn_save.Text = cJTApplicationText.GetUserMessage("MSave");
      this.xtraTabPage5.Text = cJTApplicationText.GetUserMessage("TAB_CUSTDATA");
      this.xtraTabPage6.Text = cJTApplicationText.GetUserMessage("TAB_ADRESS");
      this.xtraTabPage8.Text = cJTApplicationText.GetUserMessage("TAB_FOTNOTE");

      this.lab_lev.Text = cJTApplicationText.GetUserMessage("LabelLevAddress");
      this.lab_lev_ref_pers.Text = cJTApplicationText.GetUserMessage("LabelRefPers");
      this.lab_lev_adr_t1.Text = cJTApplicationText.GetUserMessage("LabelAddress");
      this.lab_lev_adr_t2.Text = "";
      this.lab_lev_adr_t3.Text = "";
      this.lab_lev_adr_t4.Text = "";
      this.lab_lev_adr_t5.Text = "";
      this.lab_lev_adr_t6.Text = "";
      this.lab_lev_adr_t7.Text = "";
      this.lab_lev_adr_t8.Text = "";
      this.lab_lev_tlf.Text = cJTApplicationText.GetUserMessage("LabelPhone");
      this.lab_lev_fax.Text = cJTApplicationText.GetUserMessage("LabelFax");
      this.lab_lev_epost.Text = cJTApplicationText.GetUserMessage("LabeEMail");
      this.isynavn_label.Text = cJTApplicationText.GetUserMessage("AppNavn");

      this.lab_fak.Text = cJTApplicationText.GetUserMessage("LabelFakAddress");
      this.lab_fak_ref_pers.Text = cJTApplicationText.GetUserMessage("LabelRefPers");
      this.lab_fak_adr_t1.Text = cJTApplicationText.GetUserMessage("LabelAddress");
      this.lab_fak_adr_t2.Text = "";
      this.lab_fak_adr_t3.Text = "";
      this.lab_fak_adr_t4.Text = "";
      this.lab_fak_adr_t5.Text = "";
      this.lab_fak_adr_t6.Text = "";
      this.lab_fak_adr_t7.Text = "";
      this.lab_fak_adr_t8.Text = "";
      this.lab_fak_tlf.Text = cJTApplicationText.GetUserMessage("LabelPhone");
      this.lab_fak_fax.Text = cJTApplicationText.GetUserMessage("LabelFax");
      this.lab_fak_epost.Text = cJTApplicationText.GetUserMessage("LabeEMail");
      this.lab_ExecutTxt.Text = cJTApplicationText.GetUserMessage("LabeSTDExeTxt");

      // The DataSet must exist before GetDataSet, because it is passed by ref to be filled.
      this.ds_cust = new DataSet();

      this.objconf = new cObjectConfig();

      // Only the row with pos = '1' is loaded; every binding below and the blob reads further down
      // rely on that single row.
      conn.GetDataSet(ref this.ds_cust, "jt_kunde", this.objconf.sel_jt_kunde + " where pos = '1'");

      // These bindings resolve against the "jt_kunde" table name given to GetDataSet above;
      // renaming one without the other breaks the binding.
      this.cust_no.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.kundenr");
      this.cust_name.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.navn");
      this.cust_nolis.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.antlis");
      this.cust_lisno.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lisensid");
      this.cust_dbver.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.dbversjon");
      this.memoExecutTxt.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.stdexecutiontxt");

      this.lev_ref_pers.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_ref_pers");
      this.lev_adr_t1.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_adr_t1");
      this.lev_adr_t2.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_adr_t2");
      this.lev_adr_t3.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_adr_t3");
      this.lev_adr_t4.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_adr_t4");
      this.lev_adr_t5.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_adr_t5");
      this.lev_adr_t6.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_adr_t6");
      this.lev_adr_t7.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_adr_t7");
      this.lev_adr_t8.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_adr_t8");
      this.lev_tlf.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_tlf");
      this.lev_fax.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_fax");
      this.lev_epost.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.lev_epost");

      this.fak_ref_pers.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_ref_pers");
      this.fak_adr_t1.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_adr_t1");
      this.fak_adr_t2.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_adr_t2");
      this.fak_adr_t3.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_adr_t3");
      this.fak_adr_t4.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_adr_t4");
      this.fak_adr_t5.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_adr_t5");
      this.fak_adr_t6.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_adr_t6");
      this.fak_adr_t7.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_adr_t7");
      this.fak_adr_t8.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_adr_t8");
      this.fak_tlf.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_tlf");
      this.fak_fax.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_fax");
      this.fak_epost.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.fak_epost");

      this.com_isynavn.DataBindings.Add("EditValue", this.ds_cust, "jt_kunde.appnavn");

      // The rich-text editor is created in code rather than by the designer, so it has to be added
      // to the footnote tab here.
      this.rtf_fotnote = new cJTRichEditControlRibbon(this.formactiveconn, "jt_kunde", "wofootnote", false, false);

      // Fill docking makes the editor take the whole footnote tab, which holds no designer
      // controls.
      this.rtf_fotnote.Dock = DockStyle.Fill;

      this.xtraTabPage8.Controls.Add(this.rtf_fotnote);

      // The footnote, logo and icon are each loaded in their own step and are not part of ds_cust;
      // they are written directly to their blob columns, not through Save.
      this.GetRTFFootNote();

      this.FetchLogoFromdb();

      this.FetchIconFromdb();
    }

    /// <summary>
    /// Builds a 600x500 modal form at run time with a grid over def_images. ShowDialog blocks until
    /// the user closes it, so the grid and DataSet fields stay in use by the handlers for that
    /// whole time.
    /// </summary>
    private void btn_setdefimages_Click(object sender, EventArgs e)
    {
      DevExpress.XtraEditors.XtraForm frm = new DevExpress.XtraEditors.XtraForm();

      // The form is centred on its parent because ShowDialog is called without an explicit owner.
      frm.StartPosition = FormStartPosition.CenterParent;

      frm.Size = new Size(600, 500);

      // Column setup waits for Shown because the grid view and its columns are only created once
      // the grid is bound and displayed.
      frm.Shown += this.frm_Shown;

      this.grid = new DevExpress.XtraGrid.GridControl();

      this.grid.Dock = DockStyle.Fill;

      // Double-clicking anywhere in the grid replaces the image of the focused row. See
      // grid_DoubleClick.
      this.grid.DoubleClick += this.grid_DoubleClick;

      this.ds_defimg = new DataSet();

      // The thumbnail column is selected but the full image column is not, which keeps the grid
      // query small.
      cActiveConn.ActiveConn.GetDataSet(ref this.ds_defimg, "def_images", "select im_id, navn, data_thb from def_images order by 2");

      // DataSource takes the whole DataSet. DataMember below must match the "def_images" table
      // name given to GetDataSet, or the grid shows no rows.
      this.grid.DataSource = this.ds_defimg;

      this.grid.DataMember = "def_images";


      frm.Controls.Add(this.grid);


      frm.ShowDialog();


    }

    /// <summary>
    /// Runs once the dialog is visible. The 60-pixel row height gives the thumbnail column room to
    /// show. Columns other than the three named ones keep their defaults.
    /// </summary>
    void frm_Shown(object sender, EventArgs e)
    {
      if (this.grid.MainView != null)
      {
        ((GridView)this.grid.MainView).RowHeight = 60;

        foreach (DevExpress.XtraGrid.Columns.GridColumn col in ((GridView)this.grid.MainView).Columns)
        {

          // Field names are compared in lower case so the match does not depend on the case the
          // database returns.
          if (col.FieldName.ToLower() == "data_thb")
          {
            // Clip mode shows the thumbnail at its own pixel size, cropped to the 100-wide,
            // 60-high cell instead of being scaled.
            DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit pe = new RepositoryItemPictureEdit();

            pe.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Clip;
            
            col.Caption = "";

            col.ColumnEdit = pe;

            col.Width = 100;
          }
          else if (col.FieldName.ToLower() == "im_id")
          {
            // im_id stays in the data for the update on double-click but is hidden from the user.
            col.Visible = false;
          }
          else if (col.FieldName.ToLower() == "navn")
          {
            // The caption is a fixed literal, unlike the other texts on this screen, which come
            // from the application text lookup.
            col.Caption = "Navn";

            col.Width = 300;
          }

        }
      }
    }


    

    /// <summary>
    /// Lets the user pick a file and writes its bytes as the focused row's full image. It then
    /// decodes the same bytes, builds a thumbnail, writes that too, and reloads the list. Any
    /// exception, including a non-"OK" status turned into cDBException, goes to
    /// cUserMessage.ExceptionHandling.
    /// </summary>
    private void grid_DoubleClick(object sender, EventArgs e)
    {

      // Status string from the blob calls. "OK" is success, and any other value is thrown as the
      // message of a cDBException.
      string rc = "OK";
      try
      {


        OpenFileDialog openFileDialog1 = new OpenFileDialog();


        if (openFileDialog1.ShowDialog() == DialogResult.OK)
        {
          string thefilenavn = openFileDialog1.FileName;

          // The whole file is read into memory in one call, sized from the file's byte length.
          FileStream fileStream = new FileStream(thefilenavn, FileMode.Open, FileAccess.Read);
          BinaryReader binReader = new BinaryReader(fileStream);
          byte[] bin = binReader.ReadBytes((int)fileStream.Length);
          binReader.Close();
          fileStream.Close();


          // The same byte buffer backs the stream that is written as the full image and then
          // decoded for the thumbnail.
          MemoryStream mstream = new MemoryStream(bin);

          // The image replaced is the one in the focused row; the double-click carries no row of
          // its own.
          string[] ids = { ((GridView)this.grid.MainView).GetFocusedDataRow()["im_id"].ToString() };


          // The full image is written first and the thumbnail second, each checked in turn, so a
          // failure on the thumbnail leaves the new full image saved alongside the old thumbnail.
          rc = cDBDoc.UpdateBlobText(this.formactiveconn, ref mstream, ids, "DEF_IMAGES", "data", "");

          if (rc != "OK")
          {
            throw new cDBException(rc);
          }


          // mstream is read again here after being passed by ref to the update, so the same bytes
          // feed both the stored image and the thumbnail.
          Image bm = Image.FromStream(mstream);

          // Gets both the file name and the decoded image, and returns the thumbnail bytes that
          // are stored in data_thb.
          byte[] thumb_nailImg = cImages.createThumbnail(thefilenavn, bm);

          MemoryStream mstream_thb = new MemoryStream(thumb_nailImg);


          rc = cDBDoc.UpdateBlobText(this.formactiveconn, ref mstream_thb, ids, "DEF_IMAGES", "data_thb", "");

          if (rc != "OK")
          {
            throw new cDBException(rc);
          }


          //refresh datasettet
          ds_defimg.Clear();

          // Refilling the DataSet the grid is already bound to makes the new thumbnail appear
          // without rebinding.
          cActiveConn.ActiveConn.GetDataSet(ref this.ds_defimg, "def_images", "select im_id, navn, data_thb from def_images order by 2");

        }

        // Reached whether or not a file was chosen, so a cancelled dialog is released as well.
        openFileDialog1.Dispose();

        openFileDialog1 = null;

      }
      catch (Exception ex1)
      {
        // Reports errors from both the file read and the database writes.
        cUserMessage.ExceptionHandling(ex1);
      }
    }

    /// <summary>
    /// Same file read as grid_DoubleClick, but it writes only the firmalogo column of JT_KUNDE,
    /// with no thumbnail, then redisplays the logo from the database.
    /// </summary>
    private void btn_fetchlogo_Click(object sender, EventArgs e)
    {

      string rc = "OK";
      try
      {


        OpenFileDialog openFileDialog1 = new OpenFileDialog();


        if (openFileDialog1.ShowDialog() == DialogResult.OK)
        {
          string thefilenavn = openFileDialog1.FileName;

          FileStream fileStream = new FileStream(thefilenavn, FileMode.Open, FileAccess.Read);
          BinaryReader binReader = new BinaryReader(fileStream);
          byte[] bin = binReader.ReadBytes((int)fileStream.Length);
          binReader.Close();
          fileStream.Close();


          // Wraps the file bytes so UpdateBlobText can take them by ref as a stream.
          MemoryStream mstream = new MemoryStream(bin);

          // An id of "" is passed for rows of JT_KUNDE, unlike the numeric id used for the
          // footnote.
          string[] ids = { "" };


          rc = cDBDoc.UpdateBlobText(this.formactiveconn, ref mstream, ids, "JT_KUNDE", "firmalogo", "");

          if (rc != "OK")
          {
            throw new cDBException(rc);
          }

          // The logo is read back from the database after saving instead of from the chosen file,
          // so the picture shows what was actually stored.
          this.FetchLogoFromdb();

        }

        // The dialog is released after use on the path where no exception occurs.
        openFileDialog1.Dispose();

        openFileDialog1 = null;

      }
      catch (Exception ex1)
      {

      }
    }

    /// <summary>
    /// Same flow as the logo button, writing to the firmaikon column and refreshing the icon
    /// picture.
    /// </summary>
    private void btn_fetchicon_Click(object sender, EventArgs e)
    {

      string rc = "OK";
      try
      {


        OpenFileDialog openFileDialog1 = new OpenFileDialog();


        if (openFileDialog1.ShowDialog() == DialogResult.OK)
        {
          string thefilenavn = openFileDialog1.FileName;

          FileStream fileStream = new FileStream(thefilenavn, FileMode.Open, FileAccess.Read);
          BinaryReader binReader = new BinaryReader(fileStream);
          byte[] bin = binReader.ReadBytes((int)fileStream.Length);
          binReader.Close();
          fileStream.Close();


          MemoryStream mstream = new MemoryStream(bin);

          string[] ids = { "" };


          // The same "" id form as the logo write, so the icon blob is stored in the same JT_KUNDE
          // row.
          rc = cDBDoc.UpdateBlobText(this.formactiveconn, ref mstream, ids, "JT_KUNDE", "firmaikon", "");

          if (rc != "OK")
          {
            throw new cDBException(rc);
          }

          // As with the logo, the icon is reloaded from the database after the write.
          this.FetchIconFromdb();

        }


      }
      catch (Exception ex1)
      {

      }
    }

    /// <summary>
    /// Writes the footnote editor's content to JT_KUNDE.WOFOOTNOTE when it has changed. It returns
    /// "OK" or an error text and does not throw, which lets Save treat it like its own status
    /// checks.
    /// </summary>
    protected string SaveRTFText()
    {
      string rc = "OK";

      try
      {

        string id = this.rtf_fotnote.IDFieldName;

        string tabellnavn = this.rtf_fotnote.TableName;

        string format = this.rtf_fotnote.FileFormat;

        // Nothing is written when the text is unchanged, so opening and saving the screen does not
        // rewrite the footnote blob.
        if (this.rtf_fotnote.RTFTextChanged == true)
        {
          // A fresh stream receives the editor's saved content. It is then handed to
          // UpdateBlobText as the data to store.
          MemoryStream mstream = new MemoryStream();

          rtf_fotnote.SaveFile(mstream);
          
          // The id is passed as the number 1 here, while the image calls pass a string array; the
          // footnote is written to the WOFOOTNOTE column of JT_KUNDE in rtf format.
          rc = cDBDoc.UpdateBlobText(this.formactiveconn, ref mstream, 1, "JT_KUNDE", "WOFOOTNOTE", "rtf");
          
          if (rc != "OK")
          {
            throw new cDBException(rc);
          }

          // The flag is cleared only after a successful write, so a failed save leaves the text
          // marked as changed and it is written again on the next Save.
          this.rtf_fotnote.RTFTextChanged = false;
        }
      }
      catch (cDBException ex)
      {
        // A cDBException yields its JTMessage, and any other exception yields its Message. Either
        // way the text is returned to the caller.
        rc = ex.JTMessage;
      }
      catch (Exception ex)
      {
        rc = ex.Message;
      }

      return rc;
    }

    /// <summary>
    /// Fills the footnote editor from the WOFOOTNOTE blob. The constructor calls it once, after
    /// rtf_fotnote has been created and added to its tab.
    /// </summary>
    protected void GetRTFFootNote()
    {
      string rc = "OK";

      try
      {
        // Passed by ref so GetTextFromDB can fill it with the stored blob.
        MemoryStream mstream = new MemoryStream();

        string[] ids = { "0" };

        rc = cDBDoc.GetTextFromDB(this.formactiveconn, ref mstream, ids, "JT_KUNDE", "WOFOOTNOTE");

        // A "NotFound" result is treated as an empty footnote rather than an error, so a customer
        // with no footnote opens an empty editor that is still marked loaded.
        if (rc == "NotFound")
        {
          this.rtf_fotnote.Text = "";

          this.rtf_fotnote.RTFStatus = "Loaded";

          // TextID is set to the same id in both branches, so a later save from the editor targets
          // the same record.
          this.rtf_fotnote.TextID = ids;

          // After the text is set to "", Clear also empties any other content the editor holds.
          this.rtf_fotnote.Clear();
        }
        else if (mstream != null && this.rtf_fotnote != null)
        {
          // The blob is loaded as RTF, matching the "rtf" format that SaveRTFText passes when
          // writing.
          this.rtf_fotnote.LoadFile(mstream, DevExpress.XtraRichEdit.DocumentFormat.Rtf);

          this.rtf_fotnote.RTFStatus = "Loaded";

          this.rtf_fotnote.TextID = ids;
        }
      }
      catch (Exception ex)
      {
        // On an exception, RTFStatus and TextID are not set, because both assignments sit inside
        // the try.
        cUserMessage.ExceptionHandling(ex);
      }
    }



    /// <summary>
    /// Public entry point used by the Save button. It writes bound field changes first and the
    /// footnote second. Logo and icon are not touched here, since their buttons write them right
    /// away.
    /// </summary>
    public void Save()
    {

      string rc = "OK";
      try
      {
        // The parameterless constructor leaves ds_cust null. In that case the table step is
        // skipped and only the footnote step runs.
        if (this.ds_cust != null)
        {

          DataTable thetable_changed = this.ds_cust.Tables["jt_kunde"];

          // EndCurrentEdit has to run before HasChanges, otherwise the value still being typed in
          // the focused editor has not reached the row and would not be saved.
          this.BindingContext[this.ds_cust, "jt_kunde"].EndCurrentEdit();

          // EndEdit on each row commits any row still in edit mode, so its state becomes Modified
          // and the check below sees it.
          foreach (DataRow row in thetable_changed.Rows)
          {
            row.EndEdit();
          }

          // Only modified rows are written; the grid holds a single row loaded with pos = '1', so
          // rows are never added or deleted here.
          if (this.ds_cust.HasChanges(DataRowState.Modified))
          {

            // The update command for the table is set on the connection just before UpdateTable
            // uses it.
            WELDEBEX.cObjectConfig.Set_jt_kunde_UpdateCommand(this.formactiveconn);

            // The table is passed by ref and written with the update command set just above. A
            // non-"OK" status ends the save before the footnote is written.
            rc = this.formactiveconn.UpdateTable(ref thetable_changed);

            if (rc != "OK")
            {
              throw new cDBException(rc);
            }
          }
        }

        // The footnote is saved even when the table had no changes, and a failure to save it is
        // shown to the user in the same message box as table errors.
        rc = this.SaveRTFText();

        if (rc != "OK")
        {
          throw new cDBException(rc);
        }

      }
      catch (cDBException ex)
      {
        // Save has no return value and does not rethrow, so callers learn of a failure only
        // through this message.
        cUserMessage.ShowMessage(ex.JTMessage);
      }
      catch (Exception ex)
      {
        cUserMessage.ShowMessage(ex.Message);
      }
    }


    /// <summary>
    /// Delegates to Save, so the button and any outside caller share one save path.
    /// </summary>
    private void btn_save_Click(object sender, EventArgs e)
    {

      this.Save();

    }


    /// <summary>
    /// Shows the stored logo scaled to fit at most 400 wide and 200 high. It is called at
    /// construction and again after each logo upload.
    /// </summary>
    private void FetchLogoFromdb()
    {

      string rc = "OK";
      try
      {

        // Starts as null so that a query returning no row leaves it null and the display step is
        // skipped.
        MemoryStream memStrm = null;

        // The filter on dbms_lob.getlength skips an empty blob, so the stream stays null and the
        // picture keeps whatever it showed before.
        rc = this.formactiveconn.ReadBlob("select firmalogo from jt_kunde where dbms_lob.getlength(firmalogo) > 0 and pos = '1'", ref memStrm);

        if (rc != "OK")
        {
          throw new cDBException(rc);
        }

        if (memStrm != null)
        {
          Image img = null;

          // The bitmap is built from the stream before the stream is closed; any exception here,
          // including an unreadable image, is swallowed and the logo is left unchanged.
          Bitmap bmp = new Bitmap(memStrm);

          img = new Bitmap(bmp);

          bmp.Dispose();

          // The image shown is a copy, so the stream and the bitmap read from it can be closed.
          memStrm.Close();

          //Logoen skal være maksimalt  200 høyde og 400 bred.

          int currentheight = 200;

          // Height is fixed at 200 and width follows the aspect ratio, e.g. a 1000x250 image gives
          // 200 * 4.0 = 800 wide, then halving once gives 400x100. Both sides are halved together
          // so the ratio is kept while the width is brought to 400 or less.
          int currentwidth = (int)(200.0 * ((double)img.Width / (double)img.Height));

          // Loop flag. For example, a 400x300 image gives (int)(200 * 1.333) = 266, which is not
          // over 400, so the loop exits at once with 266x200.
          bool fortsette = true;

          // The loop only ever halves, so a wide logo can end up much lower than 200; a 3000x100
          // image gives 6000 wide and needs four halvings, ending at 375x12.
          while (fortsette)
          {
            if (currentwidth > 400)
            {
              currentheight = currentheight / 2;
              currentwidth = currentwidth / 2;
            }
            else
            {
              fortsette = false;
            }

          }

          // The picture box is resized to the computed size. Stretch then fills it exactly, so the
          // image keeps its aspect ratio.
          this.cust_logo.Height = currentheight;

          this.cust_logo.Width = currentwidth;

          this.cust_logo.Image = img;

          this.cust_logo.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
        }
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// Shows the stored icon. It is called at construction and again after each icon upload.
    /// </summary>
    private void FetchIconFromdb()
    {

      string rc = "OK";
      try
      {

        MemoryStream memStrm = null;

        // Same query shape as the logo; an icon with a zero-length blob counts as absent and is
        // not shown.
        rc = this.formactiveconn.ReadBlob("select firmaikon from jt_kunde where dbms_lob.getlength(firmaikon) > 0 and pos = '1'", ref memStrm);

        if (rc != "OK")
        {
          throw new cDBException(rc);
        }

        if (memStrm != null)
        {
          Image img = null;

          // As with the logo, a copy of the bitmap is kept so the stream can be closed afterwards.
          Bitmap bmp = new Bitmap(memStrm);

          img = new Bitmap(bmp);

          bmp.Dispose();

          memStrm.Close();

          // The icon is stretched into the fixed 100x100 box set in the designer; no size
          // calculation is made, unlike the logo.
          this.cust_icon.Image = img;

          this.cust_icon.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
        }
      }
      catch (Exception ex)
      {
      }
    }

    private void FetchFootnoteFromdb()
    {

      string rc = "OK";
      try
      {

        MemoryStream memStrm = null;

        rc = this.formactiveconn.ReadBlob("select wofootnote from jt_kunde where dbms_lob.getlength(wofootnote) > 0 and pos = '1'", ref memStrm);

        if (rc != "OK")
        {
          throw new cDBException(rc);
        }

        if (memStrm != null)
        {
          Image img = null;

          Bitmap bmp = new Bitmap(memStrm);

          img = bmp;


          memStrm.Close();

          this.cust_icon.Image = img;

          this.cust_icon.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
        }
      }
      catch (Exception ex)
      {
      }
    }

    #region Component Designer generated code

    /// <summary>
    /// Disposes the designer container when disposing. Base disposal then releases the child
    /// controls, including the rich-text editor added to the footnote tab.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.lab_custname = new DevExpress.XtraEditors.LabelControl();
        this.cust_name = new DevExpress.XtraEditors.TextEdit();
        this.lab_nolis = new DevExpress.XtraEditors.LabelControl();
        this.cust_nolis = new DevExpress.XtraEditors.TextEdit();
        this.lab_lisno = new DevExpress.XtraEditors.LabelControl();
        this.cust_lisno = new DevExpress.XtraEditors.TextEdit();
        this.lab_dbver = new DevExpress.XtraEditors.LabelControl();
        this.cust_dbver = new DevExpress.XtraEditors.TextEdit();
        this.cust_icon = new DevExpress.XtraEditors.PictureEdit();
        this.cust_logo = new DevExpress.XtraEditors.PictureEdit();
        this.lab_logo = new DevExpress.XtraEditors.LabelControl();
        this.lab_icon = new DevExpress.XtraEditors.LabelControl();
        this.btn_setdefimages = new DevExpress.XtraEditors.SimpleButton();
        this.btn_fetchlogo = new DevExpress.XtraEditors.SimpleButton();
        this.btn_fetchicon = new DevExpress.XtraEditors.SimpleButton();
        this.btn_save = new DevExpress.XtraEditors.SimpleButton();
        this.lab_lev_ref_pers = new DevExpress.XtraEditors.LabelControl();
        this.lev_ref_pers = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_adr_t1 = new DevExpress.XtraEditors.LabelControl();
        this.lev_adr_t1 = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_adr_t3 = new DevExpress.XtraEditors.LabelControl();
        this.lev_adr_t3 = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_adr_t2 = new DevExpress.XtraEditors.LabelControl();
        this.lev_adr_t2 = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_epost = new DevExpress.XtraEditors.LabelControl();
        this.lev_epost = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_fax = new DevExpress.XtraEditors.LabelControl();
        this.lev_fax = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_tlf = new DevExpress.XtraEditors.LabelControl();
        this.lev_tlf = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_adr_t4 = new DevExpress.XtraEditors.LabelControl();
        this.lev_adr_t4 = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_epost = new DevExpress.XtraEditors.LabelControl();
        this.fak_epost = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_fax = new DevExpress.XtraEditors.LabelControl();
        this.fak_fax = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_tlf = new DevExpress.XtraEditors.LabelControl();
        this.fak_tlf = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_adr_t4 = new DevExpress.XtraEditors.LabelControl();
        this.fak_adr_t4 = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_adr_t3 = new DevExpress.XtraEditors.LabelControl();
        this.fak_adr_t3 = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_adr_t2 = new DevExpress.XtraEditors.LabelControl();
        this.fak_adr_t2 = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_adr_t1 = new DevExpress.XtraEditors.LabelControl();
        this.fak_adr_t1 = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_ref_pers = new DevExpress.XtraEditors.LabelControl();
        this.fak_ref_pers = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev = new DevExpress.XtraEditors.LabelControl();
        this.lab_fak = new DevExpress.XtraEditors.LabelControl();
        this.lab_lev_adr_t8 = new DevExpress.XtraEditors.LabelControl();
        this.lev_adr_t8 = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_adr_t7 = new DevExpress.XtraEditors.LabelControl();
        this.lev_adr_t7 = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_adr_t6 = new DevExpress.XtraEditors.LabelControl();
        this.lev_adr_t6 = new DevExpress.XtraEditors.TextEdit();
        this.lab_lev_adr_t5 = new DevExpress.XtraEditors.LabelControl();
        this.lev_adr_t5 = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_adr_t8 = new DevExpress.XtraEditors.LabelControl();
        this.fak_adr_t8 = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_adr_t7 = new DevExpress.XtraEditors.LabelControl();
        this.fak_adr_t7 = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_adr_t6 = new DevExpress.XtraEditors.LabelControl();
        this.fak_adr_t6 = new DevExpress.XtraEditors.TextEdit();
        this.lab_fak_adr_t5 = new DevExpress.XtraEditors.LabelControl();
        this.fak_adr_t5 = new DevExpress.XtraEditors.TextEdit();
        this.xtraTabPage8 = new DevExpress.XtraTab.XtraTabPage();
        this.xtraTabPage6 = new DevExpress.XtraTab.XtraTabPage();
        this.xtraTabPage5 = new DevExpress.XtraTab.XtraTabPage();
        this.lab_ExecutTxt = new DevExpress.XtraEditors.LabelControl();
        this.memoExecutTxt = new DevExpress.XtraEditors.MemoEdit();
        this.lab_custno = new DevExpress.XtraEditors.LabelControl();
        this.cust_no = new DevExpress.XtraEditors.TextEdit();
        this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
        this.isynavn_label = new DevExpress.XtraEditors.LabelControl();
        this.com_isynavn = new DevExpress.XtraEditors.ComboBoxEdit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_name.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_nolis.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_lisno.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_dbver.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_icon.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_logo.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_ref_pers.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t1.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t3.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t2.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_epost.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_fax.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_tlf.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t4.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_epost.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_fax.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_tlf.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t4.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t3.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t2.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t1.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_ref_pers.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t8.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t7.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t6.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t5.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t8.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t7.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t6.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t5.Properties)).BeginInit();
        this.xtraTabPage6.SuspendLayout();
        this.xtraTabPage5.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.memoExecutTxt.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_no.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
        this.xtraTabControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.com_isynavn.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // lab_custname
        // 
        this.lab_custname.Location = new System.Drawing.Point(17, 54);
        this.lab_custname.Name = "lab_custname";
        this.lab_custname.Size = new System.Drawing.Size(63, 13);
        this.lab_custname.TabIndex = 3;
        this.lab_custname.Text = "labelControl2";
        // 
        // cust_name
        // 
        this.cust_name.Location = new System.Drawing.Point(157, 54);
        this.cust_name.Name = "cust_name";
        this.cust_name.Size = new System.Drawing.Size(100, 20);
        this.cust_name.TabIndex = 2;
        // 
        // lab_nolis
        // 
        this.lab_nolis.Location = new System.Drawing.Point(17, 84);
        this.lab_nolis.Name = "lab_nolis";
        this.lab_nolis.Size = new System.Drawing.Size(63, 13);
        this.lab_nolis.TabIndex = 5;
        this.lab_nolis.Text = "labelControl3";
        // 
        // cust_nolis
        // 
        this.cust_nolis.Location = new System.Drawing.Point(157, 84);
        this.cust_nolis.Name = "cust_nolis";
        this.cust_nolis.Properties.ReadOnly = true;
        this.cust_nolis.Size = new System.Drawing.Size(100, 20);
        this.cust_nolis.TabIndex = 4;
        // 
        // lab_lisno
        // 
        this.lab_lisno.Location = new System.Drawing.Point(17, 115);
        this.lab_lisno.Name = "lab_lisno";
        this.lab_lisno.Size = new System.Drawing.Size(63, 13);
        this.lab_lisno.TabIndex = 7;
        this.lab_lisno.Text = "labelControl4";
        // 
        // cust_lisno
        // 
        this.cust_lisno.Location = new System.Drawing.Point(157, 115);
        this.cust_lisno.Name = "cust_lisno";
        this.cust_lisno.Properties.ReadOnly = true;
        this.cust_lisno.Size = new System.Drawing.Size(100, 20);
        this.cust_lisno.TabIndex = 6;
        // 
        // lab_dbver
        // 
        this.lab_dbver.Location = new System.Drawing.Point(17, 145);
        this.lab_dbver.Name = "lab_dbver";
        this.lab_dbver.Size = new System.Drawing.Size(63, 13);
        this.lab_dbver.TabIndex = 9;
        this.lab_dbver.Text = "labelControl5";
        // 
        // cust_dbver
        // 
        this.cust_dbver.Location = new System.Drawing.Point(157, 145);
        this.cust_dbver.Name = "cust_dbver";
        this.cust_dbver.Properties.ReadOnly = true;
        this.cust_dbver.Size = new System.Drawing.Size(100, 20);
        this.cust_dbver.TabIndex = 8;
        // 
        // cust_icon
        // 
        this.cust_icon.Location = new System.Drawing.Point(317, 45);
        this.cust_icon.Name = "cust_icon";
        this.cust_icon.Size = new System.Drawing.Size(100, 100);
        this.cust_icon.TabIndex = 10;
        // 
        // cust_logo
        // 
        this.cust_logo.Location = new System.Drawing.Point(17, 253);
        this.cust_logo.Name = "cust_logo";
        this.cust_logo.Size = new System.Drawing.Size(400, 200);
        this.cust_logo.TabIndex = 11;
        // 
        // lab_logo
        // 
        this.lab_logo.Location = new System.Drawing.Point(17, 234);
        this.lab_logo.Name = "lab_logo";
        this.lab_logo.Size = new System.Drawing.Size(63, 13);
        this.lab_logo.TabIndex = 12;
        this.lab_logo.Text = "labelControl6";
        // 
        // lab_icon
        // 
        this.lab_icon.Location = new System.Drawing.Point(317, 25);
        this.lab_icon.Name = "lab_icon";
        this.lab_icon.Size = new System.Drawing.Size(63, 13);
        this.lab_icon.TabIndex = 13;
        this.lab_icon.Text = "labelControl7";
        // 
        // btn_setdefimages
        // 
        this.btn_setdefimages.Location = new System.Drawing.Point(244, 471);
        this.btn_setdefimages.Name = "btn_setdefimages";
        this.btn_setdefimages.Size = new System.Drawing.Size(250, 25);
        this.btn_setdefimages.TabIndex = 14;
        this.btn_setdefimages.Text = "btn_setdefimages";
        this.btn_setdefimages.Click += new System.EventHandler(this.btn_setdefimages_Click);
        // 
        // btn_fetchlogo
        // 
        this.btn_fetchlogo.Location = new System.Drawing.Point(44, 471);
        this.btn_fetchlogo.Name = "btn_fetchlogo";
        this.btn_fetchlogo.Size = new System.Drawing.Size(150, 25);
        this.btn_fetchlogo.TabIndex = 14;
        this.btn_fetchlogo.Text = "simpleButton1";
        this.btn_fetchlogo.Click += new System.EventHandler(this.btn_fetchlogo_Click);
        // 
        // btn_fetchicon
        // 
        this.btn_fetchicon.Location = new System.Drawing.Point(317, 151);
        this.btn_fetchicon.Name = "btn_fetchicon";
        this.btn_fetchicon.Size = new System.Drawing.Size(100, 25);
        this.btn_fetchicon.TabIndex = 15;
        this.btn_fetchicon.Text = "simpleButton2";
        this.btn_fetchicon.Click += new System.EventHandler(this.btn_fetchicon_Click);
        // 
        // btn_save
        // 
        this.btn_save.Location = new System.Drawing.Point(48, 543);
        this.btn_save.Name = "btn_save";
        this.btn_save.Size = new System.Drawing.Size(100, 25);
        this.btn_save.TabIndex = 16;
        this.btn_save.Text = "simpleButton3";
        this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
        // 
        // lab_lev_ref_pers
        // 
        this.lab_lev_ref_pers.Location = new System.Drawing.Point(23, 56);
        this.lab_lev_ref_pers.Name = "lab_lev_ref_pers";
        this.lab_lev_ref_pers.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_ref_pers.TabIndex = 18;
        this.lab_lev_ref_pers.Text = "labelControl1";
        // 
        // lev_ref_pers
        // 
        this.lev_ref_pers.Location = new System.Drawing.Point(163, 56);
        this.lev_ref_pers.Name = "lev_ref_pers";
        this.lev_ref_pers.Size = new System.Drawing.Size(209, 20);
        this.lev_ref_pers.TabIndex = 17;
        // 
        // lab_lev_adr_t1
        // 
        this.lab_lev_adr_t1.Location = new System.Drawing.Point(23, 86);
        this.lab_lev_adr_t1.Name = "lab_lev_adr_t1";
        this.lab_lev_adr_t1.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_adr_t1.TabIndex = 20;
        this.lab_lev_adr_t1.Text = "labelControl2";
        // 
        // lev_adr_t1
        // 
        this.lev_adr_t1.Location = new System.Drawing.Point(163, 86);
        this.lev_adr_t1.Name = "lev_adr_t1";
        this.lev_adr_t1.Size = new System.Drawing.Size(209, 20);
        this.lev_adr_t1.TabIndex = 19;
        // 
        // lab_lev_adr_t3
        // 
        this.lab_lev_adr_t3.Location = new System.Drawing.Point(23, 146);
        this.lab_lev_adr_t3.Name = "lab_lev_adr_t3";
        this.lab_lev_adr_t3.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_adr_t3.TabIndex = 24;
        this.lab_lev_adr_t3.Text = "labelControl3";
        // 
        // lev_adr_t3
        // 
        this.lev_adr_t3.Location = new System.Drawing.Point(163, 146);
        this.lev_adr_t3.Name = "lev_adr_t3";
        this.lev_adr_t3.Size = new System.Drawing.Size(209, 20);
        this.lev_adr_t3.TabIndex = 23;
        // 
        // lab_lev_adr_t2
        // 
        this.lab_lev_adr_t2.Location = new System.Drawing.Point(23, 116);
        this.lab_lev_adr_t2.Name = "lab_lev_adr_t2";
        this.lab_lev_adr_t2.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_adr_t2.TabIndex = 22;
        this.lab_lev_adr_t2.Text = "labelControl4";
        // 
        // lev_adr_t2
        // 
        this.lev_adr_t2.Location = new System.Drawing.Point(163, 116);
        this.lev_adr_t2.Name = "lev_adr_t2";
        this.lev_adr_t2.Size = new System.Drawing.Size(209, 20);
        this.lev_adr_t2.TabIndex = 21;
        // 
        // lab_lev_epost
        // 
        this.lab_lev_epost.Location = new System.Drawing.Point(23, 372);
        this.lab_lev_epost.Name = "lab_lev_epost";
        this.lab_lev_epost.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_epost.TabIndex = 32;
        this.lab_lev_epost.Text = "labelControl5";
        // 
        // lev_epost
        // 
        this.lev_epost.Location = new System.Drawing.Point(163, 372);
        this.lev_epost.Name = "lev_epost";
        this.lev_epost.Size = new System.Drawing.Size(209, 20);
        this.lev_epost.TabIndex = 31;
        // 
        // lab_lev_fax
        // 
        this.lab_lev_fax.Location = new System.Drawing.Point(23, 342);
        this.lab_lev_fax.Name = "lab_lev_fax";
        this.lab_lev_fax.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_fax.TabIndex = 30;
        this.lab_lev_fax.Text = "labelControl6";
        // 
        // lev_fax
        // 
        this.lev_fax.Location = new System.Drawing.Point(163, 342);
        this.lev_fax.Name = "lev_fax";
        this.lev_fax.Size = new System.Drawing.Size(209, 20);
        this.lev_fax.TabIndex = 29;
        // 
        // lab_lev_tlf
        // 
        this.lab_lev_tlf.Location = new System.Drawing.Point(23, 312);
        this.lab_lev_tlf.Name = "lab_lev_tlf";
        this.lab_lev_tlf.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_tlf.TabIndex = 28;
        this.lab_lev_tlf.Text = "labelControl7";
        // 
        // lev_tlf
        // 
        this.lev_tlf.Location = new System.Drawing.Point(163, 312);
        this.lev_tlf.Name = "lev_tlf";
        this.lev_tlf.Size = new System.Drawing.Size(209, 20);
        this.lev_tlf.TabIndex = 27;
        // 
        // lab_lev_adr_t4
        // 
        this.lab_lev_adr_t4.Location = new System.Drawing.Point(23, 173);
        this.lab_lev_adr_t4.Name = "lab_lev_adr_t4";
        this.lab_lev_adr_t4.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_adr_t4.TabIndex = 26;
        this.lab_lev_adr_t4.Text = "labelControl8";
        // 
        // lev_adr_t4
        // 
        this.lev_adr_t4.Location = new System.Drawing.Point(163, 173);
        this.lev_adr_t4.Name = "lev_adr_t4";
        this.lev_adr_t4.Size = new System.Drawing.Size(209, 20);
        this.lev_adr_t4.TabIndex = 25;
        // 
        // lab_fak_epost
        // 
        this.lab_fak_epost.Location = new System.Drawing.Point(405, 372);
        this.lab_fak_epost.Name = "lab_fak_epost";
        this.lab_fak_epost.Size = new System.Drawing.Size(63, 13);
        this.lab_fak_epost.TabIndex = 48;
        this.lab_fak_epost.Text = "labelControl9";
        // 
        // fak_epost
        // 
        this.fak_epost.Location = new System.Drawing.Point(545, 372);
        this.fak_epost.Name = "fak_epost";
        this.fak_epost.Size = new System.Drawing.Size(179, 20);
        this.fak_epost.TabIndex = 47;
        // 
        // lab_fak_fax
        // 
        this.lab_fak_fax.Location = new System.Drawing.Point(405, 342);
        this.lab_fak_fax.Name = "lab_fak_fax";
        this.lab_fak_fax.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_fax.TabIndex = 46;
        this.lab_fak_fax.Text = "labelControl10";
        // 
        // fak_fax
        // 
        this.fak_fax.Location = new System.Drawing.Point(545, 342);
        this.fak_fax.Name = "fak_fax";
        this.fak_fax.Size = new System.Drawing.Size(179, 20);
        this.fak_fax.TabIndex = 45;
        // 
        // lab_fak_tlf
        // 
        this.lab_fak_tlf.Location = new System.Drawing.Point(405, 312);
        this.lab_fak_tlf.Name = "lab_fak_tlf";
        this.lab_fak_tlf.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_tlf.TabIndex = 44;
        this.lab_fak_tlf.Text = "labelControl11";
        // 
        // fak_tlf
        // 
        this.fak_tlf.Location = new System.Drawing.Point(545, 312);
        this.fak_tlf.Name = "fak_tlf";
        this.fak_tlf.Size = new System.Drawing.Size(179, 20);
        this.fak_tlf.TabIndex = 43;
        // 
        // lab_fak_adr_t4
        // 
        this.lab_fak_adr_t4.Location = new System.Drawing.Point(405, 173);
        this.lab_fak_adr_t4.Name = "lab_fak_adr_t4";
        this.lab_fak_adr_t4.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_adr_t4.TabIndex = 42;
        this.lab_fak_adr_t4.Text = "labelControl12";
        // 
        // fak_adr_t4
        // 
        this.fak_adr_t4.Location = new System.Drawing.Point(545, 173);
        this.fak_adr_t4.Name = "fak_adr_t4";
        this.fak_adr_t4.Size = new System.Drawing.Size(179, 20);
        this.fak_adr_t4.TabIndex = 41;
        // 
        // lab_fak_adr_t3
        // 
        this.lab_fak_adr_t3.Location = new System.Drawing.Point(405, 146);
        this.lab_fak_adr_t3.Name = "lab_fak_adr_t3";
        this.lab_fak_adr_t3.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_adr_t3.TabIndex = 40;
        this.lab_fak_adr_t3.Text = "labelControl13";
        // 
        // fak_adr_t3
        // 
        this.fak_adr_t3.Location = new System.Drawing.Point(545, 146);
        this.fak_adr_t3.Name = "fak_adr_t3";
        this.fak_adr_t3.Size = new System.Drawing.Size(179, 20);
        this.fak_adr_t3.TabIndex = 39;
        // 
        // lab_fak_adr_t2
        // 
        this.lab_fak_adr_t2.Location = new System.Drawing.Point(405, 116);
        this.lab_fak_adr_t2.Name = "lab_fak_adr_t2";
        this.lab_fak_adr_t2.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_adr_t2.TabIndex = 38;
        this.lab_fak_adr_t2.Text = "labelControl14";
        // 
        // fak_adr_t2
        // 
        this.fak_adr_t2.Location = new System.Drawing.Point(545, 116);
        this.fak_adr_t2.Name = "fak_adr_t2";
        this.fak_adr_t2.Size = new System.Drawing.Size(179, 20);
        this.fak_adr_t2.TabIndex = 37;
        // 
        // lab_fak_adr_t1
        // 
        this.lab_fak_adr_t1.Location = new System.Drawing.Point(405, 86);
        this.lab_fak_adr_t1.Name = "lab_fak_adr_t1";
        this.lab_fak_adr_t1.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_adr_t1.TabIndex = 36;
        this.lab_fak_adr_t1.Text = "labelControl15";
        // 
        // fak_adr_t1
        // 
        this.fak_adr_t1.Location = new System.Drawing.Point(545, 86);
        this.fak_adr_t1.Name = "fak_adr_t1";
        this.fak_adr_t1.Size = new System.Drawing.Size(179, 20);
        this.fak_adr_t1.TabIndex = 35;
        // 
        // lab_fak_ref_pers
        // 
        this.lab_fak_ref_pers.Location = new System.Drawing.Point(405, 56);
        this.lab_fak_ref_pers.Name = "lab_fak_ref_pers";
        this.lab_fak_ref_pers.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_ref_pers.TabIndex = 34;
        this.lab_fak_ref_pers.Text = "labelControl16";
        // 
        // fak_ref_pers
        // 
        this.fak_ref_pers.Location = new System.Drawing.Point(545, 56);
        this.fak_ref_pers.Name = "fak_ref_pers";
        this.fak_ref_pers.Size = new System.Drawing.Size(179, 20);
        this.fak_ref_pers.TabIndex = 33;
        // 
        // lab_lev
        // 
        this.lab_lev.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        this.lab_lev.Location = new System.Drawing.Point(23, 26);
        this.lab_lev.Name = "lab_lev";
        this.lab_lev.Size = new System.Drawing.Size(75, 13);
        this.lab_lev.TabIndex = 49;
        this.lab_lev.Text = "labelControl1";
        // 
        // lab_fak
        // 
        this.lab_fak.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        this.lab_fak.Location = new System.Drawing.Point(405, 26);
        this.lab_fak.Name = "lab_fak";
        this.lab_fak.Size = new System.Drawing.Size(75, 13);
        this.lab_fak.TabIndex = 50;
        this.lab_fak.Text = "labelControl1";
        // 
        // lab_lev_adr_t8
        // 
        this.lab_lev_adr_t8.Location = new System.Drawing.Point(23, 286);
        this.lab_lev_adr_t8.Name = "lab_lev_adr_t8";
        this.lab_lev_adr_t8.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_adr_t8.TabIndex = 58;
        this.lab_lev_adr_t8.Text = "labelControl8";
        // 
        // lev_adr_t8
        // 
        this.lev_adr_t8.Location = new System.Drawing.Point(163, 286);
        this.lev_adr_t8.Name = "lev_adr_t8";
        this.lev_adr_t8.Size = new System.Drawing.Size(209, 20);
        this.lev_adr_t8.TabIndex = 57;
        // 
        // lab_lev_adr_t7
        // 
        this.lab_lev_adr_t7.Location = new System.Drawing.Point(23, 259);
        this.lab_lev_adr_t7.Name = "lab_lev_adr_t7";
        this.lab_lev_adr_t7.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_adr_t7.TabIndex = 56;
        this.lab_lev_adr_t7.Text = "labelControl3";
        // 
        // lev_adr_t7
        // 
        this.lev_adr_t7.Location = new System.Drawing.Point(163, 259);
        this.lev_adr_t7.Name = "lev_adr_t7";
        this.lev_adr_t7.Size = new System.Drawing.Size(209, 20);
        this.lev_adr_t7.TabIndex = 55;
        // 
        // lab_lev_adr_t6
        // 
        this.lab_lev_adr_t6.Location = new System.Drawing.Point(23, 229);
        this.lab_lev_adr_t6.Name = "lab_lev_adr_t6";
        this.lab_lev_adr_t6.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_adr_t6.TabIndex = 54;
        this.lab_lev_adr_t6.Text = "labelControl4";
        // 
        // lev_adr_t6
        // 
        this.lev_adr_t6.Location = new System.Drawing.Point(163, 229);
        this.lev_adr_t6.Name = "lev_adr_t6";
        this.lev_adr_t6.Size = new System.Drawing.Size(209, 20);
        this.lev_adr_t6.TabIndex = 53;
        // 
        // lab_lev_adr_t5
        // 
        this.lab_lev_adr_t5.Location = new System.Drawing.Point(23, 199);
        this.lab_lev_adr_t5.Name = "lab_lev_adr_t5";
        this.lab_lev_adr_t5.Size = new System.Drawing.Size(63, 13);
        this.lab_lev_adr_t5.TabIndex = 52;
        this.lab_lev_adr_t5.Text = "labelControl2";
        // 
        // lev_adr_t5
        // 
        this.lev_adr_t5.Location = new System.Drawing.Point(163, 199);
        this.lev_adr_t5.Name = "lev_adr_t5";
        this.lev_adr_t5.Size = new System.Drawing.Size(209, 20);
        this.lev_adr_t5.TabIndex = 51;
        // 
        // lab_fak_adr_t8
        // 
        this.lab_fak_adr_t8.Location = new System.Drawing.Point(405, 286);
        this.lab_fak_adr_t8.Name = "lab_fak_adr_t8";
        this.lab_fak_adr_t8.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_adr_t8.TabIndex = 66;
        this.lab_fak_adr_t8.Text = "labelControl12";
        // 
        // fak_adr_t8
        // 
        this.fak_adr_t8.Location = new System.Drawing.Point(545, 286);
        this.fak_adr_t8.Name = "fak_adr_t8";
        this.fak_adr_t8.Size = new System.Drawing.Size(179, 20);
        this.fak_adr_t8.TabIndex = 65;
        // 
        // lab_fak_adr_t7
        // 
        this.lab_fak_adr_t7.Location = new System.Drawing.Point(405, 259);
        this.lab_fak_adr_t7.Name = "lab_fak_adr_t7";
        this.lab_fak_adr_t7.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_adr_t7.TabIndex = 64;
        this.lab_fak_adr_t7.Text = "labelControl13";
        // 
        // fak_adr_t7
        // 
        this.fak_adr_t7.Location = new System.Drawing.Point(545, 259);
        this.fak_adr_t7.Name = "fak_adr_t7";
        this.fak_adr_t7.Size = new System.Drawing.Size(179, 20);
        this.fak_adr_t7.TabIndex = 63;
        // 
        // lab_fak_adr_t6
        // 
        this.lab_fak_adr_t6.Location = new System.Drawing.Point(405, 229);
        this.lab_fak_adr_t6.Name = "lab_fak_adr_t6";
        this.lab_fak_adr_t6.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_adr_t6.TabIndex = 62;
        this.lab_fak_adr_t6.Text = "labelControl14";
        // 
        // fak_adr_t6
        // 
        this.fak_adr_t6.Location = new System.Drawing.Point(545, 229);
        this.fak_adr_t6.Name = "fak_adr_t6";
        this.fak_adr_t6.Size = new System.Drawing.Size(179, 20);
        this.fak_adr_t6.TabIndex = 61;
        // 
        // lab_fak_adr_t5
        // 
        this.lab_fak_adr_t5.Location = new System.Drawing.Point(405, 199);
        this.lab_fak_adr_t5.Name = "lab_fak_adr_t5";
        this.lab_fak_adr_t5.Size = new System.Drawing.Size(69, 13);
        this.lab_fak_adr_t5.TabIndex = 60;
        this.lab_fak_adr_t5.Text = "labelControl15";
        // 
        // fak_adr_t5
        // 
        this.fak_adr_t5.Location = new System.Drawing.Point(545, 199);
        this.fak_adr_t5.Name = "fak_adr_t5";
        this.fak_adr_t5.Size = new System.Drawing.Size(179, 20);
        this.fak_adr_t5.TabIndex = 59;
        // 
        // xtraTabPage8
        // 
        this.xtraTabPage8.Name = "xtraTabPage8";
        this.xtraTabPage8.Size = new System.Drawing.Size(994, 459);
        this.xtraTabPage8.Text = "xtraTabPage8";
        // 
        // xtraTabPage6
        // 
        this.xtraTabPage6.Controls.Add(this.lev_ref_pers);
        this.xtraTabPage6.Controls.Add(this.lab_fak_adr_t8);
        this.xtraTabPage6.Controls.Add(this.fak_adr_t8);
        this.xtraTabPage6.Controls.Add(this.lab_lev_ref_pers);
        this.xtraTabPage6.Controls.Add(this.lab_fak_adr_t7);
        this.xtraTabPage6.Controls.Add(this.lev_adr_t1);
        this.xtraTabPage6.Controls.Add(this.fak_adr_t7);
        this.xtraTabPage6.Controls.Add(this.lab_lev_adr_t1);
        this.xtraTabPage6.Controls.Add(this.lab_fak_adr_t6);
        this.xtraTabPage6.Controls.Add(this.lev_adr_t2);
        this.xtraTabPage6.Controls.Add(this.fak_adr_t6);
        this.xtraTabPage6.Controls.Add(this.lab_lev_adr_t2);
        this.xtraTabPage6.Controls.Add(this.lab_fak_adr_t5);
        this.xtraTabPage6.Controls.Add(this.lev_adr_t3);
        this.xtraTabPage6.Controls.Add(this.fak_adr_t5);
        this.xtraTabPage6.Controls.Add(this.lab_lev_adr_t3);
        this.xtraTabPage6.Controls.Add(this.lab_lev_adr_t8);
        this.xtraTabPage6.Controls.Add(this.lev_adr_t4);
        this.xtraTabPage6.Controls.Add(this.lev_adr_t8);
        this.xtraTabPage6.Controls.Add(this.lab_lev_adr_t4);
        this.xtraTabPage6.Controls.Add(this.lab_lev_adr_t7);
        this.xtraTabPage6.Controls.Add(this.lev_tlf);
        this.xtraTabPage6.Controls.Add(this.lev_adr_t7);
        this.xtraTabPage6.Controls.Add(this.lab_lev_tlf);
        this.xtraTabPage6.Controls.Add(this.lab_lev_adr_t6);
        this.xtraTabPage6.Controls.Add(this.lev_fax);
        this.xtraTabPage6.Controls.Add(this.lev_adr_t6);
        this.xtraTabPage6.Controls.Add(this.lab_lev_fax);
        this.xtraTabPage6.Controls.Add(this.lab_lev_adr_t5);
        this.xtraTabPage6.Controls.Add(this.lev_epost);
        this.xtraTabPage6.Controls.Add(this.lev_adr_t5);
        this.xtraTabPage6.Controls.Add(this.lab_lev_epost);
        this.xtraTabPage6.Controls.Add(this.lab_fak);
        this.xtraTabPage6.Controls.Add(this.fak_ref_pers);
        this.xtraTabPage6.Controls.Add(this.lab_lev);
        this.xtraTabPage6.Controls.Add(this.lab_fak_ref_pers);
        this.xtraTabPage6.Controls.Add(this.lab_fak_epost);
        this.xtraTabPage6.Controls.Add(this.fak_adr_t1);
        this.xtraTabPage6.Controls.Add(this.fak_epost);
        this.xtraTabPage6.Controls.Add(this.lab_fak_adr_t1);
        this.xtraTabPage6.Controls.Add(this.lab_fak_fax);
        this.xtraTabPage6.Controls.Add(this.fak_adr_t2);
        this.xtraTabPage6.Controls.Add(this.fak_fax);
        this.xtraTabPage6.Controls.Add(this.lab_fak_adr_t2);
        this.xtraTabPage6.Controls.Add(this.lab_fak_tlf);
        this.xtraTabPage6.Controls.Add(this.fak_adr_t3);
        this.xtraTabPage6.Controls.Add(this.fak_tlf);
        this.xtraTabPage6.Controls.Add(this.lab_fak_adr_t3);
        this.xtraTabPage6.Controls.Add(this.lab_fak_adr_t4);
        this.xtraTabPage6.Controls.Add(this.fak_adr_t4);
        this.xtraTabPage6.Name = "xtraTabPage6";
        this.xtraTabPage6.Size = new System.Drawing.Size(994, 459);
        this.xtraTabPage6.Text = "xtraTabPage6";
        // 
        // xtraTabPage5
        // 
        this.xtraTabPage5.Controls.Add(this.com_isynavn);
        this.xtraTabPage5.Controls.Add(this.isynavn_label);
        this.xtraTabPage5.Controls.Add(this.lab_ExecutTxt);
        this.xtraTabPage5.Controls.Add(this.memoExecutTxt);
        this.xtraTabPage5.Controls.Add(this.lab_custno);
        this.xtraTabPage5.Controls.Add(this.cust_no);
        this.xtraTabPage5.Controls.Add(this.cust_nolis);
        this.xtraTabPage5.Controls.Add(this.cust_name);
        this.xtraTabPage5.Controls.Add(this.lab_custname);
        this.xtraTabPage5.Controls.Add(this.lab_nolis);
        this.xtraTabPage5.Controls.Add(this.cust_logo);
        this.xtraTabPage5.Controls.Add(this.cust_lisno);
        this.xtraTabPage5.Controls.Add(this.lab_lisno);
        this.xtraTabPage5.Controls.Add(this.cust_dbver);
        this.xtraTabPage5.Controls.Add(this.lab_dbver);
        this.xtraTabPage5.Controls.Add(this.cust_icon);
        this.xtraTabPage5.Controls.Add(this.lab_logo);
        this.xtraTabPage5.Controls.Add(this.lab_icon);
        this.xtraTabPage5.Controls.Add(this.btn_fetchicon);
        this.xtraTabPage5.Controls.Add(this.btn_fetchlogo);
        this.xtraTabPage5.Controls.Add(this.btn_setdefimages);
        this.xtraTabPage5.Name = "xtraTabPage5";
        this.xtraTabPage5.Size = new System.Drawing.Size(994, 506);
        this.xtraTabPage5.Text = "xtraTabPage5";
        // 
        // lab_ExecutTxt
        // 
        this.lab_ExecutTxt.Location = new System.Drawing.Point(520, 23);
        this.lab_ExecutTxt.Name = "lab_ExecutTxt";
        this.lab_ExecutTxt.Size = new System.Drawing.Size(63, 13);
        this.lab_ExecutTxt.TabIndex = 18;
        this.lab_ExecutTxt.Text = "labelControl1";
        // 
        // memoExecutTxt
        // 
        this.memoExecutTxt.Location = new System.Drawing.Point(520, 42);
        this.memoExecutTxt.Name = "memoExecutTxt";
        this.memoExecutTxt.Size = new System.Drawing.Size(399, 134);
        this.memoExecutTxt.TabIndex = 17;
        // 
        // lab_custno
        // 
        this.lab_custno.Location = new System.Drawing.Point(17, 23);
        this.lab_custno.Name = "lab_custno";
        this.lab_custno.Size = new System.Drawing.Size(63, 13);
        this.lab_custno.TabIndex = 3;
        this.lab_custno.Text = "labelControl1";
        // 
        // cust_no
        // 
        this.cust_no.Location = new System.Drawing.Point(157, 23);
        this.cust_no.Name = "cust_no";
        this.cust_no.Properties.ReadOnly = true;
        this.cust_no.Size = new System.Drawing.Size(100, 20);
        this.cust_no.TabIndex = 2;
        // 
        // xtraTabControl1
        // 
        this.xtraTabControl1.Location = new System.Drawing.Point(3, 3);
        this.xtraTabControl1.Name = "xtraTabControl1";
        this.xtraTabControl1.SelectedTabPage = this.xtraTabPage5;
        this.xtraTabControl1.Size = new System.Drawing.Size(1000, 534);
        this.xtraTabControl1.TabIndex = 67;
        this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage5,
            this.xtraTabPage6,
            this.xtraTabPage8});
        // 
        // isynavn_label
        // 
        this.isynavn_label.Location = new System.Drawing.Point(17, 171);
        this.isynavn_label.Name = "isynavn_label";
        this.isynavn_label.Size = new System.Drawing.Size(63, 13);
        this.isynavn_label.TabIndex = 20;
        this.isynavn_label.Text = "labelControl5";
        // 
        // com_isynavn
        // 
        this.com_isynavn.Location = new System.Drawing.Point(157, 171);
        this.com_isynavn.Name = "com_isynavn";
        this.com_isynavn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        this.com_isynavn.Properties.Items.AddRange(new object[] {
            "FENRIVIO",
            "GARDETOEiendom",
            "GARDETODravoRia",
            "GARDETOPark"});
        this.com_isynavn.Size = new System.Drawing.Size(100, 20);
        this.com_isynavn.TabIndex = 21;
        // 
        // cCustomerSetup
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.xtraTabControl1);
        this.Controls.Add(this.btn_save);
        this.Name = "cCustomerSetup";
        this.Size = new System.Drawing.Size(1162, 807);
        ((System.ComponentModel.ISupportInitialize)(this.cust_name.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_nolis.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_lisno.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_dbver.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_icon.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_logo.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_ref_pers.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t1.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t3.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t2.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_epost.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_fax.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_tlf.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t4.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_epost.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_fax.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_tlf.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t4.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t3.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t2.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t1.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_ref_pers.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t8.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t7.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t6.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.lev_adr_t5.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t8.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t7.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t6.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.fak_adr_t5.Properties)).EndInit();
        this.xtraTabPage6.ResumeLayout(false);
        this.xtraTabPage6.PerformLayout();
        this.xtraTabPage5.ResumeLayout(false);
        this.xtraTabPage5.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.memoExecutTxt.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.cust_no.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
        this.xtraTabControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.com_isynavn.Properties)).EndInit();
        this.ResumeLayout(false);

    }

    #endregion
    private LabelControl lab_custname;
    private TextEdit cust_name;
    private LabelControl lab_nolis;
    /// <summary>
    /// Set read-only in the designer. The licence count, licence id, database version and customer
    /// number are shown from the row but cannot be edited here.
    /// </summary>
    private TextEdit cust_nolis;
    private LabelControl lab_lisno;
    private TextEdit cust_lisno;
    private LabelControl lab_dbver;
    private TextEdit cust_dbver;
    /// <summary>
    /// Fixed 100x100 box in the designer. The icon is stretched into it without any size
    /// calculation.
    /// </summary>
    private PictureEdit cust_icon;
    /// <summary>
    /// Designer size of 400x200, which FetchLogoFromdb replaces with the computed logo size.
    /// </summary>
    private PictureEdit cust_logo;
    private LabelControl lab_logo;
    private LabelControl lab_icon;
    private SimpleButton btn_setdefimages;
    private SimpleButton btn_fetchlogo;
    private SimpleButton btn_fetchicon;
    /// <summary>
    /// Placed outside the tab control, so it stays visible on every tab.
    /// </summary>
    private SimpleButton btn_save;
    private LabelControl lab_lev_ref_pers;
    private TextEdit lev_ref_pers;
    private LabelControl lab_lev_adr_t1;
    private TextEdit lev_adr_t1;
    private LabelControl lab_lev_adr_t3;
    private TextEdit lev_adr_t3;
    private LabelControl lab_lev_adr_t2;
    private TextEdit lev_adr_t2;
    private LabelControl lab_lev_epost;
    private TextEdit lev_epost;
    private LabelControl lab_lev_fax;
    private TextEdit lev_fax;
    private LabelControl lab_lev_tlf;
    private TextEdit lev_tlf;
    private LabelControl lab_lev_adr_t4;
    private TextEdit lev_adr_t4;
    private LabelControl lab_fak_epost;
    private TextEdit fak_epost;
    private LabelControl lab_fak_fax;
    private TextEdit fak_fax;
    private LabelControl lab_fak_tlf;
    private TextEdit fak_tlf;
    private LabelControl lab_fak_adr_t4;
    private TextEdit fak_adr_t4;
    private LabelControl lab_fak_adr_t3;
    private TextEdit fak_adr_t3;
    private LabelControl lab_fak_adr_t2;
    private TextEdit fak_adr_t2;
    private LabelControl lab_fak_adr_t1;
    private TextEdit fak_adr_t1;
    private LabelControl lab_fak_ref_pers;
    private TextEdit fak_ref_pers;
    private LabelControl lab_lev;
    private LabelControl lab_fak;
    private LabelControl lab_lev_adr_t8;
    private TextEdit lev_adr_t8;
    private LabelControl lab_lev_adr_t7;
    private TextEdit lev_adr_t7;
    private LabelControl lab_lev_adr_t6;
    private TextEdit lev_adr_t6;
    private LabelControl lab_lev_adr_t5;
    private TextEdit lev_adr_t5;
    private LabelControl lab_fak_adr_t8;
    private TextEdit fak_adr_t8;
    private LabelControl lab_fak_adr_t7;
    private TextEdit fak_adr_t7;
    private LabelControl lab_fak_adr_t6;
    private TextEdit fak_adr_t6;
    private LabelControl lab_fak_adr_t5;
    private TextEdit fak_adr_t5;
    /// <summary>
    /// Footnote tab. It has no designer controls and receives the rich-text editor in the
    /// constructor.
    /// </summary>
    private DevExpress.XtraTab.XtraTabPage xtraTabPage8;
    /// <summary>
    /// Address tab holding both the lev and the fak blocks of reference person, eight address
    /// lines, phone, fax and e-mail.
    /// </summary>
    private DevExpress.XtraTab.XtraTabPage xtraTabPage6;
    /// <summary>
    /// Customer data tab holding the identity fields, the execution text, the logo, the icon and
    /// the image buttons.
    /// </summary>
    private DevExpress.XtraTab.XtraTabPage xtraTabPage5;
    private LabelControl lab_custno;
    private TextEdit cust_no;
    private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
    /// <summary>
    /// Multi-line editor bound to jt_kunde.stdexecutiontxt, saved with the rest of the row by Save.
    /// </summary>
    private MemoEdit memoExecutTxt;
    private LabelControl lab_ExecutTxt;
    private LabelControl isynavn_label;
    /// <summary>
    /// Bound to jt_kunde.appnavn. Its item list is fixed in the designer.
    /// </summary>
    private ComboBoxEdit com_isynavn;
  }
}
