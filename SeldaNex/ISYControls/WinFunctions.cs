/*
 * Wraps user32 window calls so callers can read, focus and identify the foreground window.
 * ActiveApplTitle() takes the current foreground handle and passes it to the handle overload,
 * which reads the title into a 100-character buffer through GetWindowText.
 */
using System;
using System.Runtime.InteropServices; 


namespace SeldaNex.ISYControls
{
public class WinFunctions
{
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hwnd, string lpString, int cch); 
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern Boolean SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern Int32 GetWindowThreadProcessId(IntPtr hWnd, out Int32 lpdwProcessId);
        public static Int32 GetWindowProcessID(IntPtr hwnd)
        {
            Int32 id;
            // Only the process id is returned; the thread id that the native call returns is
            // discarded.
            GetWindowThreadProcessId(hwnd, out id);
            return id;
        }
        public static Boolean setforegroundWindow(IntPtr hwnd)
{
    return SetForegroundWindow(hwnd);
}

public static IntPtr getforegroundWindow()
{
    return  GetForegroundWindow();
}
        public static string ActiveApplTitle()
        {

            IntPtr handle = getforegroundWindow();
            return ActiveApplTitle(handle);

        }

        public static string ActiveApplTitle(IntPtr hwnd)
        {
            // A zero handle returns an empty string without calling GetWindowText.
            if (hwnd.Equals(IntPtr.Zero)) return "";
       




            string Title = new string('\0', 100);

            int x = GetWindowText(hwnd, Title, Title.Length);



            // A count of zero or less, or one past the buffer, gives "unknown"; for a
            // seven-character title x is 7 and only those characters are kept.
            if (x <= 0 || x > Title.Length) return "unknown";


            return Title.Substring(0, x).Trim();

        }


}
}
