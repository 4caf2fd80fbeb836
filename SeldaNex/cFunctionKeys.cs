/*
 * Routes keys pressed in any control to the window that owns it. JTControlKeys climbs the parent
 * chain through GetForm to the nearest control tagged as a form object or a dialog, then hands the
 * key to the matching handler. On a form, F9 calls LOV and F10 calls Save, each only while
 * cStartData.JTReadOnly is false. On a dialog, Return raises the dialog event. Each handler
 * returns true only when it acted on the key.
 */
using System.Windows.Forms;
using JTLib;


namespace SeldaNex
{
    public class cFunctionKeys
    {
        /// <summary>
        /// Reports whether the key is F7 through F10 or Return.
        /// </summary>
        public static bool IsFunctionKey(Keys tast)
        {
            if (tast == Keys.F9) return true;
            else if (tast == Keys.F7) return true;
            else if (tast == Keys.F8) return true;
            else if (tast == Keys.F10) return true;
            else if (tast == Keys.Return) return true;
            else return false;
        }

        public static bool JTKeysForm(Keys tast, cForm jtform)
        {
            if (tast == Keys.F9)
            {
                if (!cStartData.JTReadOnly)
                {
                    jtform.LOV();
                    return true;
                }
                else return false;
            }
            else if (tast == Keys.F7 || tast == Keys.F8)
            {
                // F7 and F8 are recognised here but not acted on, so the caller sees false.
                return false;
            }
            else if (tast == Keys.F10)
            {
                if (!cStartData.JTReadOnly)
                {
                    jtform.Save();
                    return true;
                }
                else return false;
            }
            return false;
        }

        public static bool JTKeysDialog(Keys tast, cJTRibbonFormWindow jtform)
        {
            if (tast == Keys.Return)
            {
                jtform.JTDialogEvent("Return");
                return true;
            }
            else return false;
        }
        public static bool JTKeysControl(Keys tast, Control jtform)
        {
            return false;
        }
        /// <summary>
        /// Walks up through Parent and returns the first control whose Tag text is JTFormObject or
        /// JTDialog, setting s_formtype to that tag. If the top is reached without a match, it
        /// returns null and leaves s_formtype unchanged.
        /// </summary>
        public static Control GetForm(Control sender, ref string s_formtype)
        {
            if (sender.Tag != null && sender.Tag.ToString() == "JTFormObject")
            {
                s_formtype = "JTFormObject";
                return sender;
            }
            else if (sender.Tag != null && sender.Tag.ToString() == "JTDialog")
            {
                s_formtype = "JTDialog";
                return sender;
            }
            else if (sender.Parent != null)
            {
                return cFunctionKeys.GetForm(sender.Parent, ref s_formtype);
            }
            else return null;
        }

        public static bool JTControlKeys(Keys tast, Control sender)
        {
            string s_formtype = "";
            Control jtform = GetForm(sender, ref s_formtype);
            // With no tagged ancestor, jtform is null and the key goes to JTKeysControl, which
            // returns false. A dialog that is QuadaNix's window (the log-on) goes to QuadaNix's own.
            if (s_formtype == "JTFormObject") return JTKeysForm(tast, (cForm)jtform);
            else if (jtform is QuadaNix.cJTRibbonFormWindow) return QuadaNix.cFunctionKeys.JTKeysDialog(tast, (QuadaNix.cJTRibbonFormWindow)jtform);
            else if (s_formtype == "JTDialog") return JTKeysDialog(tast, (cJTRibbonFormWindow)jtform);
            else return JTKeysControl(tast, jtform);
        }
    }
}
