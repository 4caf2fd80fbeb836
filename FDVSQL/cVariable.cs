namespace FDVSQL
{
    /// <summary>
    /// Values shared by the report filters: Percent is the "%" a filter field holds when it
    /// selects everything (cReportParams' default), so no condition is added for it.
    /// </summary>
    public class cVariable
    {
        public const string Percent = "%";
    }
}
