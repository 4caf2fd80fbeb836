namespace QuadaNix
{
    /// <summary>
    /// The tag of a menu, tool bar or ribbon item read from jtmenyelementer: its event (hendelse)
    /// and its command (kommando, an SQL statement that tools such as ISYETOOLproc run). The click
    /// handlers read the tag through ToString, which gives the event.
    /// </summary>
    public class cJTMenuEvent
    {
        public string s_event;
        public string s_command;

        public cJTMenuEvent(string s_event, string s_command)
        {
            this.s_event = s_event ?? "";
            this.s_command = s_command ?? "";
        }

        public override string ToString()
        {
            return s_event;
        }
    }
}
