using CommonLibraries.DatabaseManager;

namespace QuadaNix
{
    // The newer windows' empty detail form, shown where a node has no form of its own (as
    // SeldaNex.cEmptyForm is for the older windows).
    public class cEmptyForm : cForm
    {
        public cEmptyForm(DatabaseHandler conn) : base(conn)
        {
            Name = "cEmptyForm";
            BackColor = System.Drawing.SystemColors.ControlDarkDark;
            DetailType = "EMPTY";
        }
    }
}
