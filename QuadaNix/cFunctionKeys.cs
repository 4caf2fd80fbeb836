/*
 * Routes a key press on any control to an action on the nearest enclosing form or dialog.
 * JTControlKeys uses GetForm to climb from the control through its Parent chain until it finds a
 * Tag reading "JTFormObject" or "JTDialog". It then hands the key to JTKeysForm or JTKeysDialog,
 * or to JTKeysControl when no such ancestor exists. Each handler returns true only when it ran an
 * action. IsFunctionKey separately tests for F7–F10 and Return.
 */
using DevExpress.XtraEditors;

using FDVLib;
using FDVSQL;
using FDVUserMessage;
using WelriLix;

using System.Windows.Forms;


namespace QuadaNix
{
    public class cFunctionKeys
    {

        public static bool IsFunctionKey(Keys tast)
        {
            if (tast == Keys.F9)
            {
                return true;
            }
            if (tast == Keys.F7)
            {
                return true;;
            }
            if (tast == Keys.F8)
            {
                return true;
            }
            if (tast == Keys.F10)
            {
                return true;
            }
            if (tast == Keys.Return)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// F9 runs LOV and F10 runs Save, both only while cStartData.JTReadOnly is false, and
        /// otherwise return false. F7 and F8 pass IsFunctionKey but do nothing here.
        /// </summary>
        public static bool JTKeysForm(Keys tast, cForm jtform)
        {
            if (tast == Keys.F9)
            {
                if (!cStartData.JTReadOnly)
                {
                    jtform.LOV();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            if (tast == Keys.F7)
            {
                return false;
            }
            if (tast == Keys.F8)
            {
                return false;
            }
            if (tast == Keys.F10)
            {
                if (!cStartData.JTReadOnly)
                {
                    jtform.Save();
                    return true;
                }
                else
                {
                    return false;
                }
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
            return false;
        }

        /// <summary>
        /// Fallback for controls with no tagged ancestor; it ignores every key.
        /// </summary>
        public static bool JTKeysControl(Keys tast, Control jtform)
        {
            return false;
        }

        /// <summary>
        /// Tests the sender itself before its parents, so a tagged control matches itself. Returns
        /// null and leaves s_formtype untouched when the top of the chain has no tag. A null sender
        /// throws.
        /// </summary>
        public static Control GetForm(Control sender, ref string s_formtype)
        {
            if (sender.Tag != null && sender.Tag.ToString() == "JTFormObject")
            {
                s_formtype = "JTFormObject";
                return sender;
            }
            if (sender.Tag != null && sender.Tag.ToString() == "JTDialog")
            {
                s_formtype = "JTDialog";
                return sender;
            }
            if (sender.Parent != null)
            {
                return cFunctionKeys.GetForm(sender.Parent, ref s_formtype);
            }
            else
            {
                return null;
            }
        }


        public static bool JTControlKeys(Keys tast, Control sender)
        {
        
            string s_formtype = "";
            // s_formtype starts empty, so when nothing is found it stays empty and the key falls
            // through to JTKeysControl.
            Control jtform = GetForm(sender, ref s_formtype);
            
            if (s_formtype == "JTFormObject")
            {
                // The tag alone decides the cast, so a control tagged "JTFormObject" must be a
                // cForm, and one tagged "JTDialog" must be a cJTRibbonFormWindow.
                return cFunctionKeys.JTKeysForm(tast, (cForm)jtform);
            }
            if (s_formtype == "JTDialog")
            {
                return cFunctionKeys.JTKeysDialog(tast, (cJTRibbonFormWindow)jtform);
            }
            return cFunctionKeys.JTKeysControl(tast, jtform);
        }


    }
}
