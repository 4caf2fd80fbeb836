/*
 * Event delegate receiving the sender object and a ReportErrorEventArgs; it returns nothing.
 */
namespace GaldeVik {
    public delegate void ReportErrorEventHandler(object sender, ReportErrorEventArgs args);
}
