/*
 * Code editor for a field described by a cControl. It shows the stored code through a cJTFormatter
 * and sets up one or two glyph buttons from the control's LOV and event types. Button clicks are
 * dispatched by the button's Tag: "LOV", unknown tags and F9 or Return raise jtbuttoneditclick,
 * while "ShowObject_" and "Get_" tags build a cNodeType from the current value and pass it to
 * cJTEvent. The base class's key handler runs before this class's own, because the base
 * constructor subscribes first.
 */
using System;

using DevExpress.XtraEditors.Repository;

using JTLib;
using LanviZo;
using WELDEBEX;
using JTDBConn;
using System.Collections;
using System.Windows.Forms;

namespace SeldaNex
{
    /// <summary>
    /// Summary description for cJTTextEdit.
    /// </summary>
    public class cJTCodeTextEdit : cJTButtonEdit
    {
        /// <summary>
        /// Backing delegate for jtbuttoneditclick. Handlers receive KeyEventArgs for F9/Return and
        /// ButtonPressedEventArgs for button clicks, so they must not assume one argument type.
        /// </summary>
        EventHandler m_jtbuttoneditclick;
        public event EventHandler jtbuttoneditclick
        {
            // Lock-free add: it combines onto the delegate read earlier and stores the result only
            // if the field still holds that delegate, retrying when another thread changed it in
            // between. Remove works the same way.
            add
            {
                EventHandler handler = m_jtbuttoneditclick;
                EventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    EventHandler handler2 = (EventHandler)System.Delegate.Combine(eventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_jtbuttoneditclick, handler2, eventHandler);
                }
                while ((object)handler != (object)eventHandler);
            }
            remove
            {
                EventHandler handler = m_jtbuttoneditclick;
                EventHandler eventHandler;
                do
                {
                    eventHandler = handler;
                    EventHandler handler2 = (EventHandler)System.Delegate.Remove(eventHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref m_jtbuttoneditclick, handler2, eventHandler);
                }
                while ((object)handler != (object)eventHandler);
            }
        }
        public object CustomArg
        {

            // Returns null when no display formatter was assigned, as in onlylov mode. Otherwise
            // the formatter must be a cJTFormatter, or the cast throws.
            get { if (this.Properties.DisplayFormat.Format != null)
                return ((cJTFormatter)this.Properties.DisplayFormat.Format).CustomArg; else return null ;}
            set { if (this.Properties.DisplayFormat.Format != null)
                   ((cJTFormatter)this.Properties.DisplayFormat.Format).CustomArg = value; }
        }

        #region code that belongs in all CJT controls.

        public cJTCodeTextEdit(cDBConn conn, JTLib.cControl jt_ctl)
            : this(conn, jt_ctl, false)
        {
        }
        /// <summary>
        /// Defaults to true, but it only has an effect when the constructor has set b_deleteall.
        /// </summary>
        bool b_deleteallowed = true;
        public cJTCodeTextEdit(cDBConn conn, JTLib.cControl jt_ctl,  bool onlylov)
        {
            bool showrightarrow = false;

            // In full mode the display text comes from a cJTFormatter built on the control's
            // DSPSQL, with the validate type as the format string.
            if (!onlylov)
            {
                this.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
                this.Properties.DisplayFormat.FormatString = jt_ctl.ControlValidateType;

                this.Properties.DisplayFormat.Format = new cJTFormatter(conn, jt_ctl.DSPSQL);

                // Fields whose type lacks "_EDIT" cannot be typed into, and Delete or Backspace
                // then clears the whole value. Field initializers run before this constructor
                // body, so b_deleteall, though declared further down, is not reset to false
                // afterwards.
                if (!jt_ctl.FieldType.Contains("_EDIT"))
                {
                    this.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
                    b_deleteall = true;

                }
            }
            else
            {
                // In LOV-only mode the text is shown but cannot be typed, and no formatter is
                // assigned here, so CustomArg reads null.
                this.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            }

            this.KeyDown += new KeyEventHandler(cJTCodeTextEdit_KeyDown);

            this.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(cJTCodeTextEdit_ButtonClick);
          
            if (jt_ctl.ControlLOVType != null)
                if (jt_ctl.ControlLOVType.Length > 0)
                {
                    // Button 0 is the editor's default button. It becomes a folder glyph tagged
                    // "OPENDIALOG" for "OPENDI_" or "BROWSE" types, and a LOV glyph tagged "LOV"
                    // otherwise. An empty or null LOV type leaves it untouched.
                    if (jt_ctl.ControlLOVType.IndexOf("OPENDI_") > -1 || jt_ctl.ControlLOVType.IndexOf("BROWSE")>-1 )
                    {
                        this.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
                        this.Properties.Buttons[0].Image = cLanviZo.GetJTImage("folder_out");
                        this.Properties.Buttons[0].Tag = "OPENDIALOG";
                        s_imagename = "folder_out";
                        showrightarrow = true;

                    }
                    else
                    {
                        this.Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
                        this.Properties.Buttons[0].Image = cLanviZo.GetJTImage("LOV");
                        this.Properties.Buttons[0].Tag = "LOV";
                        s_imagename = "LOV";
                        showrightarrow = true;
                    }
                }
            // Read-only formatted text stops counting the LOV button. An event button below then
            // reuses index 0 and overwrites its glyph and tag; with no event type, all buttons are
            // cleared.
            if (jt_ctl.FieldType == "TEKST_FORMATTED_RO")
                showrightarrow = false;
            bool showrightarrow2 = false;
            if (jt_ctl.EventType != null)
                if (jt_ctl.EventType.Length > 0)
                {
                    showrightarrow2 = true;
                    // The event button goes to index 1 when button 0 already serves the LOV, and
                    // to index 0 otherwise. Example: LOV type "LOV_X" with EventType "Get_OBJ"
                    // gives button 0 tagged "LOV" and button 1 showing ZoomIn, tagged "Get_OBJ".
                    int buttonnumber = 0;
                    if (showrightarrow)
                    {
                        this.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton());
                        buttonnumber++;
                    }
                    this.Properties.Buttons[buttonnumber].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph;
                    if (jt_ctl.EventType.StartsWith("Get"))
                        this.Properties.Buttons[buttonnumber].Image = cLanviZo.GetJTImage("ZoomIn");
                    else
                        this.Properties.Buttons[buttonnumber].Image = cLanviZo.GetJTImage("LOV");

                    this.Properties.Buttons[buttonnumber].Tag = jt_ctl.EventType;

                }
            // With neither a LOV type nor an event type, the editor shows no buttons at all.
            if (!showrightarrow && !showrightarrow2)
                this.Properties.Buttons.Clear();

            return;
        }
        /// <summary>
        /// Lets the user type freely, even if the constructor hid or disabled the text editor.
        /// </summary>
        public void SetSearchMode()
        {
            this.Properties.ReadOnly = false;
            this.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard ;
        }
        bool b_deleteall = false;

        public bool DeleteKeyAllowed
        {
            get { return b_deleteallowed; }
            set { b_deleteallowed = value; }
        }

        public void RemoveButtonClickEventHandler()
        {
            // A new delegate for the same method on the same instance compares equal, so this
            // detaches the handler added in the constructor. After that, button clicks are no
            // longer handled here.
            this.ButtonClick-= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(cJTCodeTextEdit_ButtonClick);

        }
        /// <summary>
        /// Appends a glyph button whose Tag is s_event. Clicks route by that tag, so "Get_K" goes
        /// to the Get branch and any other text raises jtbuttoneditclick.
        /// </summary>
        public void AddButton(string s_image, string s_event)
        {
            DevExpress.XtraEditors.Controls.EditorButton newbutton = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, cLanviZo.GetJTImage(s_image));
            this.Properties.Buttons.Add(newbutton);
            this.Properties.Buttons[this.Properties.Buttons.Count-1 ].Tag = s_event;
            s_imagename = s_image;


        }


        string s_imagename;
        /// <summary>
        /// Delete and Backspace clear the value only when DeleteKeyAllowed and b_deleteall are both
        /// true. F9 and Return raise jtbuttoneditclick with the KeyEventArgs.
        /// </summary>
        private void cJTCodeTextEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.b_deleteallowed)
                if (e.KeyCode == Keys.Delete || e.KeyCode==Keys.Back)
                    if (b_deleteall)
                        this.EditValue = null;
            if (e.KeyCode == Keys.F9 || e.KeyCode == Keys.Return)
            {
                if (m_jtbuttoneditclick != null)
                {
                    m_jtbuttoneditclick(this, e);

                }
            }

        }


        private void cJTCodeTextEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Buttons without a Tag do nothing. Tags are tested in this order: an exact "LOV",
            // then a tag containing "ShowObject", then one containing "Get", and anything else
            // raises the event.
            if (e.Button.Tag != null)
            {
                string tagval = e.Button.Tag.ToString();
                if (tagval == "LOV")
                {
                    // The old text is kept so that, after the handlers have run, a changed
                    // non-null value is pushed to the data source through the first data binding.
                    string oldvalue = "";
                    if (this.EditValue != null)
                        oldvalue = this.EditValue.ToString();

                    if (m_jtbuttoneditclick != null)
                        m_jtbuttoneditclick(this, e);

                    if (this.DataBindings.Count>0)
                        if (this.EditValue != null && oldvalue != this.EditValue.ToString())
                        {
                            //Update control under.
                            //!!! Merk at indeks[0] er det første control med format jfr. cJTFormatter.Format
                            this.DataBindings[0].WriteValue();
                        }

                }
                else if (tagval.IndexOf("ShowObject") > -1)
                {
                    // Tags without "_" are ignored, and so is a null EditValue. The category is
                    // the text after the first "_", so "ShowObject_K" sends the code with category
                    // "K".
                    if (tagval.IndexOf("_") > -1)
                    {

                        ArrayList alist = new ArrayList();
                        cNodeType node = new cNodeType();
                        if (this.EditValue != null)
                        {
                            node.NodeCode = this.EditValue.ToString();
                            node.ObjectCategory = tagval.Substring(tagval.IndexOf("_") + 1);
                            alist.Add(node);

                            cJTEvent jtevent = new cJTEvent();
                            jtevent.PerformEvent("ShowObject", alist);
                        }
                    }
                }
                else if (tagval.IndexOf("Get") > -1)
                {
                    if (tagval.IndexOf("_") > -1)
                    {

                        ArrayList alist = new ArrayList();
                        cNodeType node = new cNodeType();
                        if (this.EditValue != null)
                        {
                            node.NodeCode = this.EditValue.ToString();
                            node.ObjectCategory = tagval.Substring(tagval.IndexOf("_") + 1);
                            // Category "K" gets NodeLevel 3. "OBJ" is resolved by asking cObject
                            // which table holds the code and mapping that table to "JS", "J", "F"
                            // or "U"; an unmapped table keeps "OBJ".
                            if (node.ObjectCategory == "K")
                                node.NodeLevel = 3;
                            else if (node.ObjectCategory == "OBJ")
                            {
                                string s_table = cObject.GetObjectTable(JTDBConn.cActiveConn.ActiveConn, node.NodeCode);
                                if (s_table == "t100jobbplan")
                                    node.ObjectCategory = "JS";
                                else if (s_table == "t24jobb_historikk")
                                    node.ObjectCategory = "J";
                                else if (s_table == "t29jobb_spesifikasjon")
                                    node.ObjectCategory = "JS";
                                else if (s_table == "t119feil")
                                    node.ObjectCategory = "F";
                                else if (s_table == "utstyr")
                                    node.ObjectCategory = "U";
                            }
                            alist.Add(node);

                            cJTEvent jtevent = new cJTEvent();
                            jtevent.PerformEvent("Get", alist);
                        }
                    }
                }
                else
                {
                    // Any other tag, such as "OPENDIALOG" or one added by AddButton, is left to
                    // the jtbuttoneditclick subscribers.
                    if (m_jtbuttoneditclick != null)
                        m_jtbuttoneditclick(this, e);

                }
            }


        }


        private void cJTCodeTextEdit_Enter(object sender, System.EventArgs e)
        {
            this.Parent.Focus();
        }





    }
    #endregion




}
