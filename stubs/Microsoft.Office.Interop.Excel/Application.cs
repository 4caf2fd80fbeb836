// Stand-in for the Excel COM interop (Microsoft.Office.Interop.Excel): only the application object
// that the pivot grid reports keep and quit. No Excel runs here.
namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public void Quit() { }
    }
}
