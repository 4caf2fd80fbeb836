/*
 * Shows a modal ribbon dialog that asks the user for one value through a text edit, an SQL-filled
 * lookup, a multi-line memo, or a browse edit that opens a file picker. Every constructor builds
 * the controls through InitializeComponent, which places all the input controls at the same spot,
 * and then sets which of them is visible. OK copies any lookup choice into the text edit, then
 * either validates the text as a password or refuses empty input when nulls are not allowed, and
 * closes with DialogResult.OK. Callers read InputValue or MemoInputValue after the dialog returns.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using FDVUserMessage;
using FDVSQL;
using FDVLib;
using DevExpress.XtraEditors;
using SeldaNex;




namespace QuadaNix
{
	public class cJTInputBox : QuadaNix.cJTRibbonFormWindow
	{
		CommonLibraries.DatabaseManager.DatabaseHandler activeconn;
		cLOV test;
        /// <summary>
        /// Nulls are allowed by default; OK refuses an empty value only when this is set to false.
        /// </summary>
        bool b_nullvalueallowed = true;
		/// <summary>
		/// Set only by the SQL constructor; it makes OK copy the lookup's value into txb_input
		/// before any check.
		/// </summary>
		private bool bInputIsCombobox;
		/// <summary>
		/// When true, OK validates the text with cUser.ValidatePassword instead of running the
		/// empty-value check.
		/// </summary>
		private bool bInputIsPassword;
        string s_tempValue = string.Empty;

		private System.ComponentModel.IContainer components = null;
		private cJTLabel lab_input;
		private cJTButton btn_ok;
		private cJTButton btn_cancel;
		/// <summary>
		/// Created only by AddBrowseButton or RemoveBrowseButton; once it is non-null, InputValue
		/// reads and writes it instead of txb_input.
		/// </summary>
		private cJTCodeTextEdit btn_browse;
		private cJTButton btn_lov;
		private cJTTextEdit txb_input;
		private cJTMemoEdit txtMemo_input;
		/// <summary>
		/// Created only when InitializeComponent receives a non-blank SQL string, so it stays null
		/// in every other mode.
		/// </summary>
		private cJTLookUpEdit cb_input;
		private cJTPanelControl thispanel;

		public bool NullValueAllowed
		{
			get{ return b_nullvalueallowed;}
			set{ b_nullvalueallowed = value;}
		}

		public string TextLabel
		{
			get{ return lab_input.Text;}
			set{ lab_input.Text = value;}
		}


		public void SetPasswordFormat() 
		{
			// Only masks the typed characters; the check that OK runs is not changed by this.
			this.txb_input.Properties.PasswordChar = '*';
		}


		public cJTInputBox(string slabel):this()
		{
			// this() builds the controls first, so this text replaces the default INPPARAM label
			// text.
			lab_input.Text = slabel + ":";
			
		}

		public cJTInputBox(string slabel, int inputlength):this(slabel, inputlength, System.Windows.Forms.CharacterCasing.Normal){}
		/// <summary>
		/// Limits the text edit to inputlength characters and applies the given character casing.
		/// </summary>
		public cJTInputBox(string slabel, int inputlength, CharacterCasing charcase):this()
		{
			lab_input.Text = slabel + ":";
			this.txb_input.Properties.MaxLength = inputlength;
			this.txb_input.Properties.CharacterCasing = charcase;
			bInputIsPassword = true;
		}
		
		public cJTInputBox(string slabel, string sdefvalue):this()
		{
			lab_input.Text = slabel + ":";
			this.txb_input.Text = sdefvalue;
			// A non-null default is selected so that typing replaces it at once.
			if(sdefvalue!=null)
			{
				txb_input.SelectAll();
			}
			this.ActiveControl=this.txb_input;
		}
		/// <summary>
		/// Does not chain to this(), because it must pass sSQL to InitializeComponent so that the
		/// lookup gets built.
		/// </summary>
		public cJTInputBox(string slabel, string sdefvalue, string sSQL)
		{
			InitializeRibbonForm("LOVSTD");
			bInputIsCombobox = true;
			InitializeComponent(sSQL);
			this.Text = cStartData.JTFormTitle;
			// In this mode txb_input is hidden; the default value goes to it and to the lookup.
			lab_input.Text = slabel + ":";
			this.txb_input.Text = sdefvalue;
			// cb_input is null when sSQL is blank, and this guard keeps the assignment from
			// failing.
			if(cb_input!=null)	cb_input.EditValue = sdefvalue;
			if(sdefvalue!=null)
			{
				txb_input.SelectAll();
			}
			this.ActiveControl=this.cb_input;
			AddRibbon();
		}
		/// <summary>
		/// Memo mode: the memo is designed 20 high, so everything below it moves by height-20. For
		/// example, height 100 moves both buttons down 80 and grows the form from 225 to 305.
		/// </summary>
		public cJTInputBox(CommonLibraries.DatabaseManager.DatabaseHandler conn, string slabel, string sdefvalue, string smode, int height):this()
		{
			lab_input.Text = slabel + ":";
			this.txb_input.Visible =false;
			this.txtMemo_input.Visible=true;
			this.txtMemo_input.Enabled = true;
            this.txtMemo_input.Text = sdefvalue;
			if(sdefvalue!=null)
			{
				txtMemo_input.SelectAll();
			}
			this.ActiveControl=this.txtMemo_input;
			activeconn = conn;
			this.txtMemo_input.Height=height;
			this.btn_ok.Top= this.btn_ok.Top+height-20;
			this.btn_cancel.Top= this.btn_cancel.Top+height-20;
			this.Height=this.Height +height-20;
		}
		public cJTInputBox()
		{
			InitializeRibbonForm("LOVSTD");
			InitializeComponent();
			this.Text = cStartData.JTFormTitle;
			this.Height = 225;
			AddRibbon();
		}

        public cJTInputBox(CommonLibraries.DatabaseManager.DatabaseHandler conn, FDVSQL.cNodeType node)
        {
            InitializeRibbonForm("LOVSTD");
            InitializeComponent();
            this.Text = cStartData.JTFormTitle;
            AddRibbon();
        }

		//----------------------------------------------------------------------
		public void AddBrowseButton()
		{
			cControl brwbtn = new cControl();
			// When eDOCS is "J" the edit is read-only and the click handler opens no dialog, so
			// its value comes only through InputValue.
			if(cStartData.eDOCS == "J")		brwbtn.FieldType = "TEKST_FORMATTED_EDIT_RO";
			else						brwbtn.FieldType = "TEKST_FORMATTED_EDIT";   
			brwbtn.ControlLOVType = "BROWSE";
			brwbtn.ControlValidateType = "NULL";
			brwbtn.DSPSQL = "NULL";
			btn_browse = new cJTCodeTextEdit(this.activeconn, brwbtn);
			// Takes the place and size of txb_input, which is hidden, so the browse edit appears
			// exactly where the text edit was.
			btn_browse.Location = txb_input.Location;
			btn_browse.Size = txb_input.Size;
			btn_browse.jtbuttoneditclick += new System.EventHandler(btn_browse_jtbuttoneditclick);
			txb_input.Visible = false;
			txb_input.Parent.Controls.Add(this.btn_browse);
		}
		//----------------------------------------------------------------------
		public void RemoveBrowseButton()
		{
			// Replaces any browse edit with a plain one that has no LOV type. btn_browse stays
			// non-null, so InputValue keeps using it rather than txb_input.
			if(btn_browse!=null)
			{
				txb_input.Parent.Controls.Remove(this.btn_browse);
			}
			cControl brwbtn = new cControl();
			brwbtn.FieldType = "TEKST_FORMATTED_EDIT";
			brwbtn.ControlLOVType ="";
			brwbtn.ControlValidateType = "NULL";
			brwbtn.DSPSQL = "NULL";
			btn_browse = new cJTCodeTextEdit(this.activeconn, brwbtn);
			btn_browse.Location = txb_input.Location;
			btn_browse.Size = txb_input.Size;
			txb_input.Visible = false;
			txb_input.Parent.Controls.Add(this.btn_browse);
		}
		//----------------------------------------------------------------------
		private void btn_browse_jtbuttoneditclick(object sender, System.EventArgs e)
		{
			if(cStartData.eDOCS != "J")
			{
				OpenFileDialog dialog = new OpenFileDialog();
				dialog.Multiselect=false;
				// Multiselect is off, so FileNames[0] is the single chosen path; cancelling leaves
				// EditValue unchanged.
				if(dialog.ShowDialog() == DialogResult.OK)	btn_browse.EditValue = dialog.FileNames[0];
				dialog.Dispose();
				dialog=null;
			}
		}


		/*#####################################################*/
		//	PROPERTIES
		/*#####################################################*/
		public string InputValue{get{
									  // A null EditValue, for example before a value is set, reads as empty.
									  if(this.btn_browse!=null)				return Convert.ToString(this.btn_browse.EditValue);
                                      return txb_input.Text;
								}
								set	{
										  // Writes to whichever control InputValue reads from, so
										  // a value that is set reads back the same.
										  if(this.btn_browse!=null)	this.btn_browse.EditValue = value;
										  else						txb_input.Text = value;
									}}
                                    
		/// <summary>
		/// Only stored and returned here; the dialog itself does not read it.
		/// </summary>
		public string TempValue{get{ return s_tempValue;}
								set{ s_tempValue = value;}}
	    public DialogResult Result{get{ return this.DialogResult; }}
        public string MemoInputValue { get { return txtMemo_input.Text; } }
		/*#####################################################*/
		// EVENT HANDLERS
		/*#####################################################*/
		private void btn_ok_Click(object sender, System.EventArgs e)
		{
			if(bInputIsCombobox)
			{
				// Copies the lookup selection so that the checks below and InputValue see it.
				this.txb_input.Text = (string)cb_input.EditValue;
			}
			if(bInputIsPassword)
			{
				// The password path ignores NullValueAllowed; an invalid password shows a message
				// and leaves the dialog open.
				if(FDVSQL.cUser.ValidatePassword(txb_input.Text))
				{
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PASSWORDNOTVALID"));
				}
			}
			else
			{
				// fail stays true when the input passes and turns false only when an empty value
				// is refused.
				bool fail = true;
				// Checks the memo when it is visible, and otherwise InputValue, which is the
				// browse edit if one exists or else the text edit.
				if(!b_nullvalueallowed && (txtMemo_input.Visible ? MemoInputValue : InputValue).Length == 0)
				{
					fail = false;
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NULLVALUEENTERED"));
				}

				if(fail)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
		}
		
		private void btn_cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

        private void btn_lov_Click(object sender, System.EventArgs e)
        {
            // Uses a fixed query; a chosen node's text replaces the text edit. btn_lov is hidden
            // when the controls are built.
            test = new cLOV(this.activeconn, "select table_name from jt_codevalidation", "LOV1");
            test.ShowDialog();
            if (test.DialogResult.ToString() == "OK")
            {
                txb_input.Text = test.ChosenNode.ToString();
            }

            test.Dispose();
            test = null;
        }

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			InitializeComponent((string)null);
		}

		/// <summary>
		/// Every input control sits at (20,40) with size 300x20. When SQL is given, the lookup is
		/// built and txb_input starts hidden.
		/// </summary>
		private void InitializeComponent(string cbSQL)
		{
			this.lab_input = new cJTLabel();
			this.btn_ok = new cJTButton();
			this.btn_cancel = new cJTButton();
			this.btn_lov = new cJTButton();
			if(cbSQL != null && cbSQL.Trim() != string.Empty)
			{
				this.cb_input = new cJTLookUpEdit(this.activeconn, cbSQL);
				this.cb_input.Properties.Columns[0].Caption = "";
			}
			this.txb_input = new cJTTextEdit();
			this.txb_input.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txb_input_KeyUp);
			this.txtMemo_input = new cJTMemoEdit();
			this.SuspendLayout();
			// 
			// lab_input
			// 
			this.lab_input.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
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
			if(cbSQL != null && cbSQL.Trim() != string.Empty)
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
			if(cbSQL != null && cbSQL.Trim() != string.Empty)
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

        /// <summary>
        /// Pressing Enter runs the same null and password checks as the OK button.
        /// </summary>
        private void txb_input_KeyUp(object sender, KeyEventArgs e)
        {
            // Attached to txb_input's KeyDown in InitializeComponent; the memo and the lookup have
            // no such handler.
            if (e.KeyCode == Keys.Return)
            {
                btn_ok_Click(sender, EventArgs.Empty);
            }
        }


	}
}
