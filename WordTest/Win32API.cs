/*
 * Declares user32 entry points for enumerating, finding, raising, showing and inspecting top-level
 * windows, with window handles passed as 32-bit ints. StandardModule makes the class a VB module,
 * so VB callers can use its members unqualified.
 */
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;

namespace WordTest
{
    /// <summary>
    /// The user32 declarations of the window calls that Form1 and ApplicationFileWatcher use.
    /// </summary>
    [StandardModule()]
    sealed class Win32API
    {
        /// <summary>
        /// EnumWindows calls this once for each top-level window, and returning false stops the
        /// enumeration early.
        /// </summary>
        public delegate bool EnumWindowsCallback(int hWnd, int lParam);

        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        public static extern bool EnumWindowsDllImport(EnumWindowsCallback callback, int lParam);

        [DllImport("user32.dll")]
        public static extern int FindWindow([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpClassName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpWindowName);

        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(int hWnd);

        [DllImport("user32.dll")]
        public static extern int ShowWindow(int hWnd, int nCmdShow);

        /// <summary>
        /// Copies at most cch - 1 characters plus a terminator into lpString and returns how many
        /// characters were copied.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetWindowText(int hWnd, StringBuilder lpString, int cch);

        [DllImport("user32.dll")]
        public static extern int GetWindow(int hWnd, int wCmd);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(int hWnd, int nIndex);
    }
}
