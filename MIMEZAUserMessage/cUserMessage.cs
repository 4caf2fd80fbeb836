namespace MIMEZAUserMessage
{
    /// <summary>
    /// The older name of FDVUserMessage.cUserMessage, which its callers still use; it is the same
    /// class (the static members are reached through this name).
    /// </summary>
    public class cUserMessage : FDVUserMessage.cUserMessage
    {
    }
}
