/*
 * Memo control plus a large window for editing its text. Double-clicking the control opens
 * cJTMemoEditEditor with the current value and the caption of the cControl in Tag. Closing that
 * window copies the text into NewValue and reports OK, and the control takes the text back if it
 * differs. The control also offers the mandatory check and the jtvalidate event that cJTTextEdit
 * has too.
 */
using System;
using JTLib;
using WELDEBEX;

using System.Windows.Forms;
using System.Drawing;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
 
    public class cJTMemoEditEditor : cJTRibbonFormWindow
    {

        DevExpress.XtraEditors.MemoEdit editor;
        /// <summary>
        /// Filled only when the window closes; it is null before that.
        /// </summary>
        object newval;
        public object NewValue
        {
            get { return newval; }
        }

        public cJTMemoEditEditor(object oldval, string s_prompt)
        {
            editor = new DevExpress.XtraEditors.MemoEdit();
            editor.EditValue = oldval;

            InitializeRibbonForm("LOVSTD");

            cJTGroupControl gc1 = new cJTGroupControl();
            gc1.Text = s_prompt;

            gc1.Dock = System.Windows.Forms.DockStyle.Fill;

            editor.Dock = System.Windows.Forms.DockStyle.Fill;

            // The font size starts from the application default and is replaced by the
            // MemoEditorFontSize parameter when that is set. "14" gives size 14, while text that
            // does not parse is swallowed and the default stays. A size of 0 or less leaves the
            // editor's font unchanged.
            int i_fontsize = cJTFonts.JTFontSize;
            try
            {
                string st = cStartData.GetJTParameter("MemoEditorFontSize");
                if (st.Length > 0)
                {
                    i_fontsize = Convert.ToInt32(st);
                }

            }
            catch
            {
                // ignorerer. Stacken blir ikke løftet, så dette vil brukeren ikke få se.                                                      
            }

            if (i_fontsize > 0)
            {
                editor.Font = cJTFonts.JTFontSetSize(Convert.ToSingle(i_fontsize));
            }



            // Dock Fill governs the final bounds once the form is laid out; these values are only
            // the starting placement.
            editor.Location = new System.Drawing.Point(10, 30);
            editor.Size = new System.Drawing.Size(1000, 680);

            this.Size = new Size(1200, 800);
            this.StartPosition = FormStartPosition.CenterScreen;
            gc1.Controls.Add(editor);

            this.Controls.Add(gc1);

            //Lag evt. Ribbon.
            this.AddRibbon();

            this.Closing += new System.ComponentModel.CancelEventHandler(cJTMemoEditEditor_Closing);

        }

        /// <summary>
        /// As above, for a field: b_readonly shows the text without letting it be changed, and
        /// i_maxlength (when above 0) limits its length as the field does.
        /// </summary>
        public cJTMemoEditEditor(object oldval, string s_prompt, bool b_readonly, int i_maxlength)
            : this(oldval, s_prompt)
        {
            // This runs after the base constructor, so it changes the editor that constructor
            // already built. A maxlength of 0 or less adds no limit here.
            editor.Properties.ReadOnly = b_readonly;
            if (i_maxlength > 0)
            {
                editor.Properties.MaxLength = i_maxlength;
            }
        }

        void cJTMemoEditEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every close, however it is triggered, captures the text and sets the result to OK.
            // Callers therefore see OK even when the window is closed from its title bar.
            if (editor != null)
                newval = editor.EditValue;

            DialogResult = DialogResult.OK;
        }
    }



    /// <summary>
    /// Summary description for cJTMemoEdit.
    /// </summary>
    public class cJTMemoEdit : DevExpress.XtraEditors.MemoEdit, iJTTextEdits
    {
        bool b_mand = false;
        public bool Mandatory
        {
            get { return b_mand; }
            set { b_mand = value; }
        }

        /// <summary>
        /// Same mandatory rule as cJTButtonEdit.Validate: null or empty text shows and returns
        /// MISSINGVALUE; otherwise ErrorText is cleared and "OK" is returned.
        /// </summary>
        public string Validate()
        {
            if (b_mand)
                if (this.EditValue == null)
                {
                    this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE"); ;
                    return this.ErrorText;
                }
                else
                    if (this.EditValue.ToString().Length == 0)
                    {
                        this.ErrorText = cJTApplicationText.GetUserMessage("MISSINGVALUE"); ;
                        return this.ErrorText;
                    }

            this.ErrorText = "";
            return "OK";

        }


        public cJTMemoEdit()
        {

            ToolTipController = new DevExpress.Utils.ToolTipController();
            ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);
            this.DoubleClick += new EventHandler(cJTMemoEdit_DoubleClick);
        }

        void cJTMemoEdit_DoubleClick(object sender, EventArgs e)
        {
            object EditValue = this.EditValue;
            string s_prompt = "";
            // Tag, when set, must be a JTLib.cControl or the cast throws. Without a Tag the window
            // gets an empty caption.
            if ( Tag != null)
               s_prompt = ((JTLib.cControl)Tag).FieldCaption;


            cJTMemoEditEditor mededitor = new cJTMemoEditEditor(EditValue, s_prompt);

            if (mededitor.ShowDialog() == DialogResult.OK)
            {
                // This compares object references, so a returned string is assigned even when its
                // text equals the old one.
                if (mededitor.NewValue != EditValue)
                    this.EditValue = mededitor.NewValue;
            }

            // Disposed here because ShowDialog does not dispose the form when it closes.
            mededitor.Dispose();
            mededitor = null;
        }


        #region code that belongs in all CJT controls.
        private void ToolTipController_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            if (!cStartData.ShowToolTip)
                e.Show = false;
        }
        public void ToolTipTxt(string TipText, bool b_DB)
        {
            if (b_DB)
                ToolTip = TipText;
            else
                ToolTip = cJTApplicationText.GetUserMessage(TipText);
        }


        EventHandler m_jtvalidate;
        /// <summary>
        /// Raises jtvalidate with a cJTEventArgs carrying s_event; it does nothing when there are
        /// no subscribers.
        /// </summary>
        public void ValidateTextBoxValue(string s_event)
        {
            if (m_jtvalidate != null)
                m_jtvalidate(this, new cJTEventArgs(s_event));
        }
        public event EventHandler jtvalidate
        {
            // Same lock-free compare-and-swap add and remove as in cJTCodeTextEdit.
            add
            {
                EventHandler handler = m_jtvalidate;
                EventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    EventHandler handler2 = (EventHandler)System.Delegate.Combine(eventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_jtvalidate, handler2, eventHandler);
                }
                while ((object)handler != (object)eventHandler);
            }
            remove
            {
                EventHandler handler = m_jtvalidate;
                EventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    EventHandler handler2 = (EventHandler)System.Delegate.Remove(eventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_jtvalidate, handler2, eventHandler);
                }
                while ((object)handler != (object)eventHandler);
            }
        }
        #endregion     



    }
}
