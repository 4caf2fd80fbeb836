/*
 * Single-value input dialog whose constructor picks the mode: plain text, password checked by
 * cUser.ValidatePassword, text with a default, a lookup filled from SQL, or a multi-line memo of a
 * given height. AddBrowseButton can place a cJTCodeTextEdit over the text box, and from then on
 * InputValue reads and writes that editor instead. The OK handler copies any lookup choice into
 * the text box, then either validates the password or rejects empty input when NullValueAllowed is
 * false. Enter in the text box runs the same OK logic. Callers read Result, InputValue, TempValue
 * or MemoInputValue after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using JTLib;
using WELDEBEX;
using JTDBConn;

namespace SeldaNex
{
 /// <summary>
 /// Dialog for entering a single value.
 /// </summary>
 public class cJTInputBox : cJTRibbonFormWindow
 {
  private System.ComponentModel.IContainer components = null;
  private cJTLabel lab_input;
  private cJTButton btn_ok;
  private cJTButton btn_cancel;
  private cJTCodeTextEdit btn_browse;
  public bool NullValueAllowed
  {
   get
   {
                return b_nullvalueallowed;
   }
   set
   {
                b_nullvalueallowed = value;
   }
  }
  private cJTButton btn_lov;

  private cJTTextEdit txb_input;
  private cJTMemoEdit txtMemo_input;
  private cJTLookUpEdit cb_input;
  private cLOV test;
  JTDBConn.cDBConn activeconn;
  private cJTPanelControl thispanel;

  /// <summary>
  /// Text associated with the input box
  /// </summary>
  public string TextLabel
  {
   get
   {
                return this.lab_input.Text;
   }
   set
   {
                lab_input.Text = value;
   }
  }

  /// <summary>
  /// Format input as password (hidden text)
  /// </summary>
  public void SetPasswordFormat()
  {
            txb_input.Properties.PasswordChar = '*';
  }
  /// <summary>
  /// User can enter a string 
  /// </summary>
  /// <param name="slabel"></param>
  public cJTInputBox(string slabel): this()
  {
   lab_input.Text =  slabel + ":";
  }

  /// <summary>
  /// Set only by the SQL constructor; btn_ok_Click then copies the lookup value into txb_input.
  /// </summary>
  private bool bInputIsCombobox = false;
  /// <summary>
  /// User can enter a password
  /// </summary>
        /// <param name="slabel"></param>
  /// <param name="inputlength"></param>
  public cJTInputBox(string slabel, int inputlength): this(slabel, inputlength , System.Windows.Forms.CharacterCasing.Normal)
  {
     
  }

  /// <summary>
  /// Set by the length constructor, which the two-argument (label, length) form also calls, so OK
  /// for these boxes passes only when cUser.ValidatePassword accepts the text.
  /// </summary>
  bool bInputIsPassword = false;
  /// <summary>
  /// User can enter a password
  /// </summary>
  /// <param name="slabel"></param>
  /// <param name="inputlength"></param>
  /// <param name="charcase"></param>
  public cJTInputBox(string slabel, int inputlength, System.Windows.Forms.CharacterCasing charcase): this()
  {
   lab_input.Text =  slabel + ":";
   txb_input.Properties.MaxLength = inputlength;
   txb_input.Properties.CharacterCasing = charcase;
   bInputIsPassword = true;
  }
  /// <summary>
  /// User can enter a string with a default value
  /// </summary>
  /// <param name="slabel"></param>
  /// <param name="sdefvalue"></param>
  public cJTInputBox(string slabel, string sdefvalue): this()
  {
   lab_input.Text =  slabel + ":";
   // Selecting the default text means the user's first keystroke replaces it.
   txb_input.Text = sdefvalue;
   if (sdefvalue != null)
   {
    txb_input.SelectAll();
   }
    this.ActiveControl = txb_input;

  }

        /// <summary>
        /// With the default true, OK accepts empty input until NullValueAllowed is set to false.
        /// </summary>
        private bool b_nullvalueallowed = true;

        /// <summary>
  /// New constructor for adding combobox as input box
  /// </summary>
  /// <param name="slabel"></param>
  /// <param name="sdefvalue"></param>
        /// <param name="sSQL"></param>
  public cJTInputBox(string slabel, string sdefvalue, string sSQL)
  {
            // Does not chain to this(), because the SQL has to reach InitializeComponent for the
            // lookup to be created; it therefore repeats the ribbon setup itself.
            InitializeRibbonForm("LOVSTD");

            bInputIsCombobox = true;

            InitializeComponent(sSQL);

            this.Text = cStartData.JTFormTitle;
            
            lab_input.Text =  slabel + ":";
   txb_input.Text = sdefvalue;
   // cb_input is null when sSQL is null or blank, since no lookup is built then.
   if (cb_input != null)
    cb_input.EditValue = sdefvalue;
   if (sdefvalue != null)
   {
    txb_input.SelectAll();
   }
    this.ActiveControl = cb_input;

            AddRibbon();
  }
  /// <summary>
  /// New constructor with a row for inputting memo text ie. mail-text
  /// </summary>
  /// <param name="conn"></param>
  /// <param name="slabel"></param>
  /// <param name="sdefvalue"></param>
  /// <param name="smode"></param>
  /// <param name="height"></param>
  public cJTInputBox(JTDBConn.cDBConn conn, string slabel, string sdefvalue, string smode, int height): this()
  {
   lab_input.Text =  slabel + ":";
   txb_input.Visible = false;
   txtMemo_input.Visible = true;
   txtMemo_input.Enabled = true;
   txtMemo_input.Text = sdefvalue;
   if (sdefvalue != null)
   {
    txtMemo_input.SelectAll();
   }
   this.ActiveControl = txtMemo_input;

   this.activeconn = conn;

   txtMemo_input.Height = height;
   // The base layout assumes a 20-pixel editor, so only the extra height moves things: with height
   // 100, the buttons and the form shift down by 80.
   btn_ok.Top += height - 20;
   btn_cancel.Top += height - 20;
   this.Height += height - 20;
  }

  /// <summary>
  /// Constructor
  /// </summary>
  public cJTInputBox()
  {
            InitializeRibbonForm("LOVSTD");
   InitializeComponent();
   this.Text = JTLib.cStartData.JTFormTitle;
   this.Height = 225;
   AddRibbon();
  }

  public cJTInputBox(JTDBConn.cDBConn conn, WELDEBEX.cNodeType node)
  {
            InitializeRibbonForm("LOVSTD");
   InitializeComponent();
   this.Text = JTLib.cStartData.JTFormTitle;
        AddRibbon();
  }

  #region Browse

  /// <summary>
  /// On the branch where eDOCS is "J", the editor is built read-only. The new editor takes
  /// txb_input's place and size and hides it, so InputValue now goes through btn_browse.
  /// </summary>
  public void AddBrowseButton()
  {
   JTLib.cControl control = new cControl();
   if (JTLib.cStartData.eDOCS == "J")
    control.FieldType = "TEKST_FORMATTED_EDIT_RO";
   else
    control.FieldType = "TEKST_FORMATTED_EDIT";
   
   control.ControlLOVType = "BROWSE";
   control.ControlValidateType = "NULL";
   control.DSPSQL = "NULL";

   btn_browse = new cJTCodeTextEdit(activeconn, control);
   btn_browse.Location = txb_input.Location;
   btn_browse.Size = txb_input.Size;
   btn_browse.jtbuttoneditclick += new EventHandler(btn_browse_jtbuttoneditclick);
   this.txb_input.Visible = false;
   this.txb_input.Parent.Controls.Add(this.btn_browse);
  }
  /// <summary>
  /// Puts a plain formatted editor with no LOV type in place of the browse editor. btn_browse stays
  /// non-null, so InputValue still reads the new editor.
  /// </summary>
  public void RemoveBrowseButton()
  {
   if (btn_browse != null)
    this.txb_input.Parent.Controls.Remove(this.btn_browse);

   JTLib.cControl control = new cControl();
   control.FieldType = "TEKST_FORMATTED_EDIT";
   control.ControlLOVType = "";
   control.ControlValidateType = "NULL";
   control.DSPSQL = "NULL";

   btn_browse = new cJTCodeTextEdit(activeconn, control);
   btn_browse.Location = txb_input.Location;
   btn_browse.Size = txb_input.Size;
   this.txb_input.Visible = false;
   this.txb_input.Parent.Controls.Add(this.btn_browse);
  }

  private void btn_browse_jtbuttoneditclick(object sender, EventArgs e)
  {
   if (JTLib.cStartData.eDOCS == "J")
   {
    // TopMost is dropped while the eDOCS browser is open and restored afterwards. The document
    // number goes to InputValue and the document name to TempValue.
    this.TopMost = false;
    eDOCS oeDoc = new eDOCS();
    oeDoc.Browse();
    if (oeDoc.bNotCanceled)
    {
     this.InputValue = oeDoc.s_eDocNo;
     this.TempValue = oeDoc.s_eDocName;
    }
    this.TopMost = true;
   }
   else
   {
    System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
    openFileDialog1.Multiselect = false ;

    if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
    {
     // Multiselect is off, so the first entry is the only selected file.
     btn_browse.EditValue = openFileDialog1.FileNames[0];
    }
    openFileDialog1.Dispose();
    openFileDialog1 = null;
   }
  }
  #endregion
        
        /// <summary>
        /// Holds the secondary value set by the eDOCS browse; it stays empty otherwise.
        /// </summary>
        private string s_tempValue = string.Empty;

  /// <summary>
  /// Return input value
  /// </summary>
  public string InputValue
  {
   get
   {
    if (btn_browse != null)
    {
     return Convert.ToString(btn_browse.EditValue);
    }
    else
    {
     return txb_input.Text;
    }
   }
   set
   {
    if (btn_browse != null)
    {
     btn_browse.EditValue = value;
    }
    else
    {
     txb_input.Text = value;
    }
   }
  }
  /// <summary>
  /// Return Temporary value
  /// </summary>
  public string TempValue
  {
   get
   {
    return s_tempValue;
   }
   set
   {
    s_tempValue = value;
   }
  }

  /// <summary>
  /// Dialogresult ( = OK or CANCEL)
  /// </summary>
  public System.Windows.Forms.DialogResult Result
  {
   get
   {
    return this.DialogResult;
   }
  }

  /// <summary>
  /// Returns the text from the MemoInput box
  /// </summary>
  public string MemoInputValue
  {
   get
   {
    return txtMemo_input.Text;
   }
  }

  private void btn_ok_Click(object sender, System.EventArgs e)
  {
            // Copying the lookup choice into txb_input lets InputValue return it, as long as no
            // browse editor is present.
            if (bInputIsCombobox)
            {
                txb_input.Text = (string)cb_input.EditValue;
            }

   if (bInputIsPassword)
   {
                if (WELDEBEX.cUser.ValidatePassword(txb_input.Text))
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PASSWORDNOTVALID"));
                }

   }
   else
   {
                bool bOK = true;
                // Going through InputValue means the browse editor is checked too, if one is
                // present; in memo mode the memo is checked.
                if (!b_nullvalueallowed && (txtMemo_input.Visible ? MemoInputValue : InputValue).Length == 0)
                {
                    bOK = false;
                    JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NULLVALUEENTERED"));
                }
                if (bOK)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
  }

  private void btn_cancel_Click(object sender, System.EventArgs e)
  {
   this.DialogResult = DialogResult.Cancel;
   this.Close();
  }

  /// <summary>
  /// btn_lov is created hidden; if it is shown, it lists table names from jt_codevalidation and
  /// copies the chosen node into the text box on OK.
  /// </summary>
  private void btn_lov_Click(object sender, System.EventArgs e)
  {
   test = new cLOV(activeconn, "select table_name from jt_codevalidation", "LOV1");
   test.ShowDialog();
   if (test.DialogResult.ToString() == "OK") txb_input.Text = test.ChosenNode.ToString();
   test.Dispose();
   test = null;
  }

  #region Windows Form Designer generated code

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
   if (disposing && components != null)
   {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
   InitializeComponent(null);
  }

  /// <summary>
  /// The lookup is created only for a non-blank SQL string, and then hides txb_input. The text box,
  /// lookup and memo all sit at (20,40), and the modes keep only one of them visible.
  /// </summary>
  private void InitializeComponent(string cbSQL)
  {
   this.lab_input = new cJTLabel();
   this.btn_ok = new cJTButton();
   this.btn_cancel = new cJTButton();
   this.btn_lov = new cJTButton();
   if (cbSQL != null && cbSQL.Trim() != string.Empty)
   {
    this.cb_input = new cJTLookUpEdit(activeconn, cbSQL);
    this.cb_input.Properties.Columns[0].Caption = "";
   }
   this.txb_input = new cJTTextEdit();
   this.txb_input.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txb_input_KeyUp);
   this.txtMemo_input = new cJTMemoEdit();
   this.SuspendLayout();
   // 
   // lab_input
   // 
   this.lab_input.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
   this.lab_input.Location = new System.Drawing.Point(20, 20);
   this.lab_input.Name = "lab_input";
   this.lab_input.Size = new System.Drawing.Size(120, 20);
   this.lab_input.TabIndex = 4;
   this.lab_input.Text = cJTApplicationText.GetUserMessage("INPPARAM");
   // 
   // btn_ok
   // 
   this.btn_ok.Location = new System.Drawing.Point(85, 85);
   this.btn_ok.Name = "btn_ok";
   this.btn_ok.Size = new System.Drawing.Size(60, 29);
   this.btn_ok.TabIndex = 1;
   this.btn_ok.Text = "OK";
   this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
   // 
   // btn_cancel
   // 
   this.btn_cancel.Location = new System.Drawing.Point(200, 85);
   this.btn_cancel.Name = "btn_cancel";
   this.btn_cancel.Size = new System.Drawing.Size(60, 29);
   this.btn_cancel.TabIndex = 2;
   this.btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
   this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
   // 
   // btn_lov
   // 
   this.btn_lov.Name = "btn_lov";
   this.btn_lov.Size = new System.Drawing.Size(59, 23);
   this.btn_lov.TabIndex = 3;
   this.btn_lov.Text = "LOV";
   this.btn_lov.Click += new System.EventHandler(this.btn_lov_Click);
   this.btn_lov.Visible = false;
   // 
   // txb_input
   // 
   this.txb_input.Location = new System.Drawing.Point(20, 40);
   this.txb_input.Name = "txb_input";
   this.txb_input.Size = new System.Drawing.Size(300, 20);
   this.txb_input.TabIndex = 0;
   // 
   // cb_input
   // 
   if (cbSQL != null && cbSQL.Trim() != string.Empty)
   {
    this.txb_input.Visible = false;
    this.cb_input.Location = new System.Drawing.Point(20, 40);
    this.cb_input.Name = "cb_input";
    this.cb_input.Size = new System.Drawing.Size(300, 20);
    this.cb_input.TabIndex = 0;
   }
   // 
   // txtMemo_input
   // 
   this.txtMemo_input.Location = new System.Drawing.Point(20, 40);
   this.txtMemo_input.Name = "txtMemo_input";
   this.txtMemo_input.Size = new System.Drawing.Size(300, 20);
   this.txtMemo_input.TabIndex = 0;
   this.txtMemo_input.Visible = false;
   // 
   // thispanel
   // 
   this.thispanel = new cJTPanelControl();
   this.thispanel.Size = new System.Drawing.Size(350, 225);
   this.thispanel.Dock = System.Windows.Forms.DockStyle.Fill;
   this.thispanel.Controls.Add(this.txb_input);
   this.thispanel.Controls.Add(this.txtMemo_input);
   this.thispanel.Controls.Add(this.btn_cancel);
   this.thispanel.Controls.Add(this.btn_ok);
   this.thispanel.Controls.Add(this.btn_lov);
   this.thispanel.Controls.Add(this.lab_input);
   if (cbSQL != null && cbSQL.Trim() != string.Empty)
   {
    this.thispanel.Controls.Add(this.cb_input);
   }
   // 
   // cJTInputBox
   // 
   this.Controls.Add(this.thispanel);
   this.Size = new System.Drawing.Size(350, 225);
   this.Name = "cJTInputBox";
   this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
   this.Text = "cJTInputBox";
   this.TopMost = true;
   this.ResumeLayout(false);
  }

  #endregion

        /// <summary>
        /// Wired to txb_input's KeyDown, so Return runs the full OK path, including validation,
        /// instead of closing directly.
        /// </summary>
        private void txb_input_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) 
            {
                btn_ok_Click(sender, EventArgs.Empty);
            } 
        }
 }
}
