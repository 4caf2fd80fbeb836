// Stand-in for SHDocVw, the Windows shell's COM interop for its open Explorer and Internet Explorer
// windows: ShellWindows is the collection of open windows, InternetExplorer one of them, with its
// window handle and the document it shows (in an Explorer window, the shell's folder view).
// Only the members the project's files use.
using System.Collections;

namespace SHDocVw
{
    public interface InternetExplorer
    {
        int HWND { get; }
        object Document { get; }
    }

    public interface ShellWindows : IEnumerable
    {
    }
}
