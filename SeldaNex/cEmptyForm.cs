/*
 * Defines a blank form, shown in a dark system colour, whose detail type is EMPTY.
 */
namespace SeldaNex
{
    public class cEmptyForm : cForm
    {
        public cEmptyForm(JTDBConn.cDBConn conn)
        {
            Name = "cEmptyForm";
            BackColor = System.Drawing.SystemColors.ControlDarkDark;
            DetailType = "EMPTY";
        }
    }
}
