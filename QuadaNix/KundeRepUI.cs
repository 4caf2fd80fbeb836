/*
 * A WinForms property form for creating or editing one ecorep record. The constructor loads a
 * KundeRep data object, binds its data set to a CustomerProperties panel, and adds either a Save
 * toolbar or an OK/Cancel button strip. It then finds the panel controls by name and attaches
 * handlers to them. Choosing a customer type can fill in a generated rep_ident. A rep_ident is
 * checked for duplicates on validation and again on save, and archiving is refused while leaserep
 * rows point at the record. Records whose created_by equals the IntegrationServiceDatabaseUser
 * parameter open in a restricted mode that locks key fields and address rows, and contact types
 * hide several fields.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FDVLib;
using GaldeVik;
using QuadaNix;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix {
  public class KundeRepUI : cForm, IISYPropertyForm {
    /// <summary>
    /// Set for each StyleEdits entry in the constructor; after the loop it holds the last one.
    /// </summary>
    GaldeVik.JTStyleView styleview;
    /// <summary>
    /// Created only when the form is not a dialog, so it stays null in dialog mode.
    /// </summary>
    cJTDevExToolStrip det_tstr;
    cJTPanelControl pan_main = new cJTPanelControl();
    /// <summary>
    /// The detail grid named REPADDRESS in any letter case, or null when the panel has none, which
    /// is why SetupGridControls checks it first.
    /// </summary>
    private cJTDetailGridControl gridaddress;
    /// <summary>
    /// Becomes true once KundeRep.Save has returned "OK"; btnok_Click reads it to decide whether to
    /// close the dialog with OK.
    /// </summary>
    private bool savedok = false;
    /// <summary>
    /// Fixed in the constructor before SetupGridControls reads it; true when the loaded record's
    /// created_by equals the integration user parameter.
    /// </summary>
    private bool restrictedMode;

    /// <summary>
    /// Called at the end of the constructor, so gridaddress and restrictedMode are already set
    /// here.
    /// </summary>
    private void SetupGridControls() {
      if (gridaddress != null) {
        this.gridaddress.Name = "gridaddress";
        ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridaddress.MainView).OptionsView.RowAutoHeight = true; // Turn on the gv.OptionsView.RowAutoHeight setting.

        this.gridaddress.RemoveDoubleClickEvent();
        this.gridaddress.ShowGridGroupPanel = false;

        // Only records created by the integration user get handlers that lock integration-made
        // address rows and reject the integration address type.
        if (restrictedMode) {
          ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridaddress.MainView).ShowingEditor += gridaddress_ShowingEditor;
          ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridaddress.MainView).CellValueChanged += gridaddress_CellValueChanged;
        }
      }
    }

    /// <summary>
    /// Rejects choosing, in the repaddress_type column, the type named by the
    /// RepAddressTypeInvoiceAddress parameter. For example, with the parameter "F", picking "F"
    /// shows a message and clears the cell, while any other value is kept. A blank parameter turns
    /// the check off.
    /// </summary>
    private void gridaddress_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e) {
      var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;

      var integrationAddressType = cStartData.GetJTParameter("RepAddressTypeInvoiceAddress");
      if (restrictedMode && e.Column.Name == "repaddress_type" && !String.IsNullOrWhiteSpace(integrationAddressType) && Convert.ToString(e.Value) == integrationAddressType) {
        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotCreateIntegrationAddress"));
        // Writing null raises this event again, but Convert.ToString(null) gives an empty string,
        // which never equals a non-blank parameter, so the handler does not loop.
        view.SetRowCellValue(e.RowHandle, view.Columns["repaddress_type"], null);
      }
    }

    /// <summary>
    /// Cancelling here stops the cell editor from opening on the focused row, so no column of an
    /// integration-made address row can be edited.
    /// </summary>
    private void gridaddress_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e) {
      var view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
      if (IsRestrictedRow(view, view.FocusedRowHandle)) {
        e.Cancel = true;
      }
    }

    // Cant change address if they are made by the integration service.
    private bool IsRestrictedRow(DevExpress.XtraGrid.Views.Grid.GridView view, int row) {
      // The comparison uses string.Equals, so it is case-sensitive, and a blank parameter means no
      // row is restricted.
      var username_column = view.Columns["created_by"];
      var username = Convert.ToString(view.GetRowCellValue(row, username_column));

      var integrationDatabaseUsername = cStartData.GetJTParameter("IntegrationServiceDatabaseUser");

      return (!String.IsNullOrWhiteSpace(integrationDatabaseUsername) && integrationDatabaseUsername.Equals(username));
    }

    public string ObjectUserPriv() {
      return "Slett";
    }

    public void UpdateForm(cNodeType jtnode) {
    }

    /// <summary>
    /// Returns true only when KundeRep.Save returned "OK". A DatabaseException from any step is
    /// shown to the user and yields false.
    /// </summary>
    public override bool Save() {
      var saveOk = false;
      // Starts as true so that a form without a REP_IDENT control still saves.
      var isValidCustomerNumber = true;

      try {
        // Throw exception if trying to save a customer of type ecorep with a ecorep_type
        // that is being used in the rental module.
        if (EcorepTypeIsUsedinRentalModule(GetCustomerTypeControl) && !CustomerNumberFieldIsReadOnly()) {
          throw new CommonLibraries.DatabaseManager.DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("CannotCreateNewEcorep"));
        }

        // From here until Commit, every failure rolls the transaction back. A DatabaseException is
        // shown to the user; any other exception type is rethrown after the rollback.
        ActiveDatabase.DatabaseHandler.BeginTransaction();
        PostFormDataSet();

        // ValidateForm returns "OK" or a message, and that message becomes the text shown after
        // the rollback.
        string is_ok = ValidateForm("Save");
        if (is_ok != "OK") {
          throw new CommonLibraries.DatabaseManager.DatabaseException(is_ok);
        }


        var customerNumberText = GetCustomerNumberControl;

        // Validate the new customer number from above
        if (customerNumberText != null) {
          // If a duplicate number has no auto-generation to fall back on, this returns false.
          // Nothing is saved, the transaction is still committed, and the field stays editable.
          isValidCustomerNumber = ValidateCustomerNumber(customerNumberText);
        }

        if (isValidCustomerNumber) {
          is_ok = ((FDVSQL.Objektklasser.KundeRep)dbval_object).Save();

          if (is_ok != "OK") {
            throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage(is_ok));
          }
          // savedok is never set back to false here, so it keeps the result of the first
          // successful save.
          savedok = true;
          saveOk = true;
        }
        ActiveDatabase.DatabaseHandler.Commit();
        // Locking rep_ident after a successful save makes CustomerNumberFieldIsReadOnly true and
        // makes ValidateCustomerNumber skip its checks, so later saves of the same record bypass
        // both.
        if (customerNumberText != null && isValidCustomerNumber) {
          customerNumberText.ReadOnly = true;
        }
      } catch (DatabaseException dbe) {
        ActiveDatabase.DatabaseHandler.Rollback();
        // An exception with an empty message rolls back without showing anything.
        if (dbe.DatabaseMessage.Length > 0) {
          cUserMessage.ShowMessage(dbe.DatabaseMessage);
        }
        saveOk = false;
      } catch (Exception) {
        ActiveDatabase.DatabaseHandler.Rollback();
        throw;
      }
      return saveOk;
    }

    /// <summary>
    /// Looks at the first text control named REP_IDENT in any letter case; false when there is
    /// none.
    /// </summary>
    private bool CustomerNumberFieldIsReadOnly() {
      if (this.pan_detpanel.TextControlsVal.Count > 0) {
        for (var i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++) {
          if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "REP_IDENT") {
            var text = (cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
            return text.ReadOnly;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// True only when prevent_manual_registration is 1 for the selected type; a null selection
    /// gives false. Single quotes are doubled so the value stays one SQL literal, e.g. O'Neil
    /// becomes 'O''Neil'.
    /// </summary>
    private bool EcorepTypeIsUsedinRentalModule(cJTLookUpEdit customerTypeControl) {
      if (customerTypeControl.EditValue != null) {
        var customerType = customerTypeControl.EditValue.ToString();
        return HelpClasses.GetDBInt(String.Format("select prevent_manual_registration from ecoreptype where ecorep_type = '{0}'", customerType.Replace("'", "''"))) == 1;
      }

      return false;
    }

    /// <summary>
    /// Ending the current edit on every table pushes values still in bound controls into the data
    /// set, so HasChanges and Save see them.
    /// </summary>
    private void PostFormChanges() {
      foreach (DataTable t in FormDataSet.Tables) {
        BindingContext[FormDataSet, t.TableName].EndCurrentEdit();
      }
    }

    /// <summary>
    /// Posts pending edits before Save, so a value still being typed is included.
    /// </summary>
    public bool SaveForm() {
      try {
        PostFormChanges();
        return Save();
      } catch (Exception) {
        throw;
      }
    }

    /// <summary>
    /// Returns whether the form may close. With no changes it returns true. Yes returns the save
    /// result, No returns true and drops the changes, and Cancel returns false.
    /// </summary>
    public bool Close() {
      bool close = true;
      PostFormChanges();
      if (FormDataSet.HasChanges()) {
        string svar = "Yes";

        svar = cUserMessage.AskMessageYesNoCancel(FDVLib.cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);

        switch (svar) {
        case "Yes":
          close = SaveForm();
          break;
        case "Cancel":
          close = false;
          break;
        }
      }
      return close;
    }

    public void SetReadOnly(bool b_ro)
    {}
    /// <summary>
    /// The same category string is passed to the CustomerProperties panel in the constructor.
    /// </summary>
    public string Category() {
      return "ECOREP";
    }

    /// <summary>
    /// Runs when focus leaves the REP_IDENT field and skips read-only fields. If any ecorep row
    /// already has the entered rep_ident, it shows a message, sets the error text and cancels, so
    /// focus stays in the field.
    /// </summary>
    private void CustomerNumberTextEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
      cJTTextEdit ctrl = (cJTTextEdit)sender;
      if (ctrl.Properties.ReadOnly)
        return;

      if (HelpClasses.GetDBInt(String.Format("select count(*) from ecorep where rep_ident = '{0}'", ctrl.EditValue.ToString().Replace("'", "''"))) == 0)
        return;

      string message = FDVLib.cJTApplicationText.GetUserMessage("CustomerNumberAlreadyExists");
      cUserMessage.ShowMessage(message);
      ctrl.ErrorText = message;
      e.Cancel = true;
    }

    /// <summary>
    /// Only the item tagged "Save" is handled; its result is ignored because Save already shows its
    /// own messages.
    /// </summary>
    private void det_tstr_ItemClicked(object sender, System.EventArgs e) {
      var senderControl = (DevExpress.XtraBars.ItemClickEventArgs)e;
      string s_tag = senderControl.Item.Tag.ToString();
      if (s_tag == "Save") {
        SaveForm();
      }
    }

    private void btncancel_Click(object sender, EventArgs e) {
      // Casts the direct parent to a Form, so the control must sit directly in a Form; setting
      // DialogResult on a modal form closes it.
      var parentWindow = (System.Windows.Forms.Form)base.Parent;
      parentWindow.DialogResult = DialogResult.Cancel;
    }

    private void btnok_Click(object sender, EventArgs e) {
      SaveForm();
      // The dialog closes with OK only after a successful save; otherwise it stays open with the
      // messages Save showed.
      if (savedok) {
        var parentWindow = (System.Windows.Forms.Form)base.Parent;
        parentWindow.DialogResult = DialogResult.OK;
      }
    }

    // Event handler
    public void CustomerTypeCombo_Changed(object sender, EventArgs e) {
      // Runs when the ecorep_type lookup changes. If the selected type's
      // AUTOGENERATECUSTOMERNUMBER is "J", it builds a number from CUSTOMERNUMBERFORMAT, then
      // writes it into the row and the REP_IDENT field only while rep_ident is still empty.
      // Existing numbers are therefore not overwritten.
      cJTLookUpEdit customerTypeCombo = (cJTLookUpEdit)sender;
      string customerNumber = "";

      if (customerTypeCombo.EditValue != null && !string.IsNullOrEmpty(customerTypeCombo.EditValue.ToString())) {
        // Generate Customer Number If Plugin Exists
        if (ShouldAutoGenerateCustomerNumber(customerTypeCombo)) {
          object customerNumberFormat = customerTypeCombo.Properties.GetDataSourceValue("CUSTOMERNUMBERFORMAT", customerTypeCombo.ItemIndex);

          if (!string.IsNullOrEmpty(customerNumberFormat.ToString())) {
            string prefix = (GetPrefixOfCustomerFormat(customerNumberFormat.ToString()));
            // The digit count is whatever follows the prefix. For the format "K****", the prefix
            // is "K" and numberLength is 4, so GetAutoNumber gets "4" and "K".
            int numberLength = customerNumberFormat.ToString().Length - prefix.Length;

            customerNumber = HelpClasses.GetAutoNumber("ecorep", "rep_ident", numberLength.ToString(), prefix, "");
          }
          // No customer number format exists, and number is not filled in by user
          else if (string.IsNullOrEmpty(FormDataSet.Tables["ecorep"].Rows[0]["rep_ident"].ToString())) {
            cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("MISSINGCUSTFORMAT"));
          }
        }

        // Each TextControlsVal entry is cast to cJTTextEdit. The name match here is exact
        // uppercase, unlike the ToUpper comparisons elsewhere.
        foreach (cJTTextEdit textControl in this.pan_detpanel.TextControlsVal) {
          // Insert Customer Number if Field is Empty
          if (textControl.Name == "REP_IDENT") {
            if (string.IsNullOrEmpty(textControl.Text)) {
              DataTable ecorepTable = FormDataSet.Tables["ecorep"];
              // Insert customer number if new object
              if (string.IsNullOrEmpty(ecorepTable.Rows[0]["rep_ident"].ToString())) {
                string newCustomerType = customerTypeCombo.EditValue.ToString();
                // Detaches this handler while writing the row, so a change echoed back to the
                // combo through binding does not run it again. It is attached again right after.
                customerTypeCombo.jtcombochanged -= CustomerTypeCombo_Changed;
                // rep_ident gets the generated number, or an empty string when nothing was
                // generated; ecorep_type is written together with it.
                ecorepTable.Rows[0]["rep_ident"] = customerNumber;
                ecorepTable.Rows[0]["ecorep_type"] = newCustomerType;
                customerTypeCombo.jtcombochanged += CustomerTypeCombo_Changed;
              }
            }
            // The field is set to customerNumber only when a number was generated.
            if (!string.IsNullOrEmpty(customerNumber))
              textControl.EditValue = customerNumber;
            // Only the first REP_IDENT control is handled.
            break;
          }
        }
      }
    }

    /// <summary>
    /// Repeats the generation branch of CustomerTypeCombo_Changed for ValidateCustomerNumber. It
    /// returns an empty string when the selected type has no format.
    /// </summary>
    private string AutoGenerateCustomerNumber(cJTLookUpEdit customerTypeCombo) {
      string customerNumber = "";
      object customerNumberFormat = customerTypeCombo.Properties.GetDataSourceValue("CUSTOMERNUMBERFORMAT", customerTypeCombo.ItemIndex);
      if (!string.IsNullOrEmpty(customerNumberFormat.ToString())) {
        string prefix = (GetPrefixOfCustomerFormat(customerNumberFormat.ToString()));
        int numberLength = customerNumberFormat.ToString().Length - prefix.Length;

        customerNumber = HelpClasses.GetAutoNumber("ecorep", "rep_ident", numberLength.ToString(), prefix, "");
      }
      // No customer number format exists, and number is not filled in by user
      else if (string.IsNullOrEmpty(FormDataSet.Tables["ecorep"].Rows[0]["rep_ident"].ToString())) {
        cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("MISSINGCUSTFORMAT"));
      }
      return customerNumber;
    }

    /// <summary>
    /// Returns the text before the first '*'. For example, "AB***" gives "AB" and "***" gives "".
    /// </summary>
    private string GetPrefixOfCustomerFormat(string customerNumberFormat) {
      int indexOfPrefixEnd = customerNumberFormat.IndexOf('*');
      return customerNumberFormat.Substring(0, indexOfPrefixEnd);
    }

    /// <summary>
    /// True only when the selected item's AUTOGENERATECUSTOMERNUMBER is exactly "J"; a null control
    /// or null value gives false.
    /// </summary>
    private bool ShouldAutoGenerateCustomerNumber(cJTLookUpEdit customerTypeCombo) {
      if (customerTypeCombo != null) {
        object generateNumber = customerTypeCombo.Properties.GetDataSourceValue("AUTOGENERATECUSTOMERNUMBER", customerTypeCombo.ItemIndex);
        if (generateNumber != null)
          if ((generateNumber.ToString()).Equals("J"))
            return true;
      }
      return false;
    }

    /// <summary>
    /// Checks only a non-empty, editable rep_ident on a record not yet stored. It scans every
    /// existing rep_ident for an exact match. On a match with auto-generation it replaces the value
    /// with a new number and returns true; without auto-generation it returns false. When nothing
    /// matches it returns true.
    /// </summary>
    private bool ValidateCustomerNumber(cJTTextEdit customerNumberText) {
      if (!string.IsNullOrEmpty(customerNumberText.EditValue.ToString()) && !customerNumberText.Properties.ReadOnly) {
        var customerNumbers = HelpClasses.GetDataTable(ActiveDatabase.DatabaseHandler, "Select rep_ident from ecorep");
        // HasChanges(Added) covers every table in the data set, so IsAnyRowAddedToTable narrows
        // the check to new rows in ecorep.
        if (dbval_object.DSObject.HasChanges(DataRowState.Added) && IsAnyRowAddedToTable("ecorep")) {
          for (var i = 0; i < customerNumbers.Rows.Count; i++) {
            var customerNumber = customerNumbers.Rows[i][0].ToString();
            if (!string.IsNullOrEmpty(customerNumber) && customerNumberText.EditValue.ToString() == customerNumber) {
              if (ShouldAutoGenerateCustomerNumber(GetCustomerTypeControl)) {
                var autoGenereatedCustomerNumber = AutoGenerateCustomerNumber(GetCustomerTypeControl);
                customerNumberText.EditValue = autoGenereatedCustomerNumber;
                customerNumberText.Text = autoGenereatedCustomerNumber;
                cUserMessage.ShowMessage("Kundenummeret eksisterer allerede, kunden er nå lagret med et nytt kundenummer.");
                // Posts the replacement number into the bound row so that the KundeRep.Save that
                // follows stores it instead of the duplicate.
                PostFormChanges();
                return true;
              } else {
                cUserMessage.ShowMessage("Kundenummeret eksisterer allerede, du må bruke et kundenummer som ikke er i bruk.");
                return false;
              }
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// True as soon as one row in the named table has the Added state.
    /// </summary>
    private bool IsAnyRowAddedToTable(string tableName) {
      foreach (DataRow row in this.dbval_object.DSObject.Tables[tableName].Rows) {
        if (row.RowState == DataRowState.Added)
          return true;
      }
      return false;
    }

    #region Properties
    /// <summary>
    /// The ecorep_id of the first ecorep row as a string, or null when the table is empty.
    /// </summary>
    public string ChosenCustomer {
      get {
        if (this.FormDataSet.Tables["ecorep"].Rows.Count > 0) {
          return this.FormDataSet.Tables["ecorep"].Rows[0]["ecorep_id"].ToString();
        }
        return null;
      }
    }

    /// <summary>
    /// The first REP_IDENT text control in any letter case, or null; Save checks for null before
    /// validating the number.
    /// </summary>
    public cJTTextEdit GetCustomerNumberControl {
      get {
        if (this.pan_detpanel.TextControlsVal.Count > 0) {
          for (var i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++) {
            if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "REP_IDENT") {
              return (cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
            }
          }
        }
        return null;
      }
    }

    /// <summary>
    /// The first ECOREP_TYPE lookup in any letter case, or null when the panel has none.
    /// </summary>
    public cJTLookUpEdit GetCustomerTypeControl {
      get {
        if (this.pan_detpanel.LookupEdits.Count > 0) {
          for (var i = 0; i < this.pan_detpanel.LookupEdits.Count; i++) {
            if (((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "ECOREP_TYPE") {
              return (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
            }
          }
        }
        return null;
      }
    }
    #endregion

    /// <summary>
    /// The order of steps matters. The data object and FormDataSet must exist before restrictedMode
    /// is computed and the panel is built. The panel must be bound before its controls are looked
    /// up by name. restrictedMode must be set before SetupGridControls.
    /// </summary>
    public KundeRepUI(cNodeType jtnode, string sevent, bool b_dialog) {
      cJTPanelControl pan_ok = null;

      this.pan_main.Dock = DockStyle.Fill;
      this.pan_main.Name = "pan_main";

      if (!b_dialog) {
        // Non-dialog mode gets a toolbar with a single Save item, handled by det_tstr_ItemClicked.
        this.det_tstr = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "MANUAL", "Get", jtnode);
        this.det_tstr.Name = "det_tstr";
        det_tstr.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
        this.det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
        this.det_tstr.Dock = DockStyle.Top;
      } else {
        // Dialog mode gets a 45-pixel strip along the bottom with OK at x 325 and Cancel at x 505.
        pan_ok = new cJTPanelControl();
        pan_ok.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
        pan_ok.Dock = DockStyle.Bottom;
        pan_ok.Height = 45;

        DevExpress.XtraEditors.SimpleButton btnok = new DevExpress.XtraEditors.SimpleButton();
        btnok.Size = new System.Drawing.Size(60, 25);
        btnok.Location = new System.Drawing.Point(325, 10);
        btnok.Text = cJTApplicationText.GetUserMessage("OK");
        btnok.Click += new System.EventHandler(this.btnok_Click);
        pan_ok.Controls.Add(btnok);

        DevExpress.XtraEditors.SimpleButton btncancel = new DevExpress.XtraEditors.SimpleButton();
        btncancel.Size = new System.Drawing.Size(60, 25);
        btncancel.Location = new System.Drawing.Point(505, 10);
        btncancel.Text = cJTApplicationText.GetUserMessage("CANCEL");

        btncancel.Click += new System.EventHandler(this.btncancel_Click);
        pan_ok.Controls.Add(btncancel);
      }

      // Later code reads Rows[0] of the ecorep table, so the model must contain at least one
      // ecorep row.
      dbval_object = new FDVSQL.Objektklasser.KundeRep(jtnode, sevent);
      FormDataSet = ((FDVSQL.Objektklasser.KundeRep)dbval_object).DataModel;

      var integrationDatabaseUsername = cStartData.GetJTParameter("IntegrationServiceDatabaseUser");
      // A null FormDataSet or an empty parameter leaves restrictedMode false.
      this.restrictedMode = (!String.IsNullOrEmpty(integrationDatabaseUsername) && FormDataSet != null && FormDataSet.Tables["ecorep"].Rows[0]["created_by"].ToString().Equals(integrationDatabaseUsername));


      this.pan_detpanel = new QuadaNix.Egenskapsbilder.CustomerProperties(ActiveDatabase.DatabaseHandler, null, dbval_object, "ECOREP", "STD", null, "ecorep");

      if (this.pan_detpanel.THB != null) {
        ContextMenu picturehandlecmenu = new ContextMenu();

        MenuItem insert = new MenuItem();
        insert.Text = cJTApplicationText.GetUserMessage("CONNIMAGE");
        insert.Index = 0;

        picturehandlecmenu.MenuItems.Add(0, insert);

        this.pan_detpanel.THB.ContextMenu = picturehandlecmenu;
      }

      this.pan_detpanel.Dock = DockStyle.Fill;
      this.Controls.Add(this.pan_detpanel);

      // The toolbar or button strip is added after the fill-docked panel, so WinForms docks it
      // first and the detail panel fills the remaining space.
      if (!b_dialog) {
        this.Controls.Add(det_tstr);
      }else this.Controls.Add(pan_ok);
      this.pan_detpanel.UpdatePanelBinding(dbval_object.DSObject);

      
      // If several grids are named REPADDRESS, the last one is kept.
      if (this.pan_detpanel.ListGrids.Count > 0) {
        for (int i = 0; i < this.pan_detpanel.ListGrids.Count; i++) {
          if (((cJTDetailGridControl)this.pan_detpanel.ListGrids[i]).Name.ToUpper() == "REPADDRESS") {
            gridaddress = (cJTDetailGridControl)this.pan_detpanel.ListGrids[i];
          }
        }
      }

      // Each style edit is updated from the first ecorep row.
      for (int i = 0; i < pan_detpanel.StyleEdits.Count; i++) {
        System.Data.DataRow dr = dbval_object.DSObject.Tables["ecorep"].Rows[0];
        styleview = (JTStyleView)pan_detpanel.StyleEdits[i];
        styleview.UpdateStyle(dr);
      }

      // A node type of "OBJEKTER" or an empty string switches the customer type list to the
      // filtered query.
      if (jtnode != null && IsCalledFromHireContractWindow(jtnode.NodeType)) {
        ChangeSqlOfLookUpEditAccordingToHire();
      }

      // Only ECOREP_TYPE lookups trigger number generation.
      if (this.pan_detpanel.LookupEdits.Count > 0) {
        for (var i = 0; i < this.pan_detpanel.LookupEdits.Count; i++) {
          if (((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "ECOREP_TYPE") {
            ((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]).jtcombochanged += new EventHandler(CustomerTypeCombo_Changed);
          }
        }
      }

      if (this.pan_detpanel.TextControlsVal.Count > 0) {
        for (var i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++) {
          if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "REP_IDENT") {
            var text = (cJTTextEdit)this.pan_detpanel.TextControlsVal[i];
            text.Validating += new System.ComponentModel.CancelEventHandler(this.CustomerNumberTextEdit_Validating);
          }
        }
      }

      // Archiving through DELETE_FLAG is checked against leaserep before the new value is
      // accepted.
      if (this.pan_detpanel.CheckEdits.Count > 0) {
        for (var i = 0; i < this.pan_detpanel.CheckEdits.Count; i++) {
          if (((cJTCheckEdit)this.pan_detpanel.CheckEdits[i]).Name.ToUpper() == "DELETE_FLAG") {
            var check = (cJTCheckEdit)this.pan_detpanel.CheckEdits[i];
            check.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.checkeditdelete_EditValueChanging);
          }
        }
      }

      var isKont = IsContact();

      // The type lookup and the org, pers, internal id and contact fields are hidden and made
      // non-mandatory so they no longer have to be filled in. Two labels get Norwegian text and
      // the remaining labels are hidden. The non-short-circuit | has no effect, because isKont is
      // already computed.
      if (sevent.EndsWith("_KONT") | isKont) {
        if (this.pan_detpanel.LookupEdits.Count > 0) {
          for (var i = 0; i < this.pan_detpanel.LookupEdits.Count; i++) {
            if (((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "ECOREP_TYPE") {
              ((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]).Visible = false;
              ((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]).Mandatory = false;
            }
          }
        }

        if (this.pan_detpanel.TextControlsVal.Count > 0) {
          for (var i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++) {
            if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "ORG_IDENT") {
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Visible = false;
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Mandatory = false;
            } else if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "PERS_IDENT") {
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Visible = false;
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Mandatory = false;
            } else if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "INTERNAL_REPID") {
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Visible = false;
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Mandatory = false;
            } else if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "CONTACT") {
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Visible = false;
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Mandatory = false;
            }
          }
        }

        if (this.pan_detpanel.Labels.Count > 0) {
          for (var i = 0; i < this.pan_detpanel.Labels.Count; i++) {
            if (((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Name.ToUpper() == "LABEL_REP_IDENT") {
              ((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Text = "Initialer/personkode";
            } else if (((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Name.ToUpper() == "LABEL_NAME") {
              ((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Text = "Navn";
            } else if (((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Name.ToUpper() == "LABEL_ECOREP_TYPE") {
              ((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Visible = false;
            } else if (((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Name.ToUpper() == "LABEL_ORG_IDENT") {
              ((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Visible = false;
            } else if (((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Name.ToUpper() == "LABEL_PERS_IDENT") {
              ((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Visible = false;
            } else if (((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Name.ToUpper() == "LABEL_INTERNAL_REPID") {
              ((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Visible = false;
            } else if (((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Name.ToUpper() == "LABEL_CONTACT") {
              ((DevExpress.XtraEditors.LabelControl)this.pan_detpanel.Labels[i]).Visible = false;
            }
          }
        }
      } else if (this.restrictedMode) {
        // Restricted mode applies only when the record is not a contact. It makes the type,
        // rep_ident, name, org_ident and DELETE_FLAG controls read-only.
        if (this.pan_detpanel.LookupEdits.Count > 0) {
          for (var i = 0; i < this.pan_detpanel.LookupEdits.Count; i++) {
            if (((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]).Name.ToUpper() == "ECOREP_TYPE") {
              ((cJTLookUpEdit)this.pan_detpanel.LookupEdits[i]).ReadOnly = true;
              break;
            }
          }
        }

        if (this.pan_detpanel.TextControlsVal.Count > 0) {
          for (var i = 0; i < this.pan_detpanel.TextControlsVal.Count; i++) {
            if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "REP_IDENT") {
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).ReadOnly = true;
            }
            else if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "NAME") {
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).ReadOnly = true;
            }
            else if (((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).Name.ToUpper() == "ORG_IDENT") {
              ((cJTTextEdit)this.pan_detpanel.TextControlsVal[i]).ReadOnly = true;
            }
          }
        }

        if (this.pan_detpanel.CheckEdits.Count > 0) {
          for (var i = 0; i < this.pan_detpanel.CheckEdits.Count; i++) {
            if (((cJTCheckEdit)this.pan_detpanel.CheckEdits[i]).Name.ToUpper() == "DELETE_FLAG") {
              ((cJTCheckEdit)this.pan_detpanel.CheckEdits[i]).ReadOnly = true;
              break;
            }
          }
        }
      }

      // Wires the address grid now that restrictedMode and gridaddress are both known.
      SetupGridControls();

      // Sizes the form to the panel's work area.
      this.Size = new System.Drawing.Size(this.pan_detpanel.WorkWidth, this.pan_detpanel.WorkHeight);
      this.ClientSize = new System.Drawing.Size(this.pan_detpanel.WorkWidth, this.pan_detpanel.WorkHeight);
    } // END FORM

    /// <summary>
    /// Stops DELETE_FLAG from becoming -1 while any leaserep row refers to this ecorep_id. The
    /// change is cancelled and CANNOTARCHIVECUST is shown.
    /// </summary>
    private void checkeditdelete_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e) {
      if (e.NewValue.ToString() == "-1") {
        if (HelpClasses.GetDBInt("select count(*) from leaserep where ecorep_id = " + this.FormDataSet.Tables["ecorep"].Rows[0]["ecorep_id"].ToString()) > 0) {
          e.Cancel = true;
          cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("CANNOTARCHIVECUST"));
        }
      }
    }

    /// <summary>
    /// True for the node type "OBJEKTER" or an empty string.
    /// </summary>
    private bool IsCalledFromHireContractWindow(string nodeType) {
      if (nodeType == "OBJEKTER" || nodeType == "")
        return true;
      return false;
    }

    /// <summary>
    /// Reads the first row's ecorep_type and asks the database whether that type is a contact. leie
    /// = 'J' wins over kontakt, so a type with both set to 'J' gives 'N' and is not treated as a
    /// contact.
    /// </summary>
    private bool IsContact() {

      string ecorep_type = this.FormDataSet.Tables["ecorep"].Rows[0]["ecorep_type"].ToString();
      string result = HelpClasses.GetDBText(String.Format("select (case when leie = 'J' then 'N' when kontakt = 'J' then 'J' else 'N' end) as is_contact from ecoreptype where ecorep_type = '{0}'", ecorep_type.Replace("'", "''"))).ToString();

      if (result == "J") {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Replaces the ECOREP_TYPE list query with one limited to types where leie = 'J', then reloads
    /// the list. The query keeps the CUSTOMERNUMBERFORMAT and AUTOGENERATECUSTOMERNUMBER column
    /// names that the number-generation code reads by name.
    /// </summary>
    private void ChangeSqlOfLookUpEditAccordingToHire() {        
      
      if (this.pan_detpanel.LookupEdits.Count > 0) {
        for (var i = 0; i < this.pan_detpanel.LookupEdits.Count; i++) {
          cJTLookUpEdit lookUpEdit = (cJTLookUpEdit)this.pan_detpanel.LookupEdits[i];
          if (lookUpEdit.Name.ToUpper() == "ECOREP_TYPE") {
            var newSql = "select ecorep_type, description, customernumberformat as CUSTOMERNUMBERFORMAT, autogeneratecustomernumber as AUTOGENERATECUSTOMERNUMBER from ecoreptype where leie = 'J'";
            lookUpEdit.ListSQL = newSql;
            lookUpEdit.UpdateDataFromSQL(newSql);
          }
        }
      }
    }
  }
}
