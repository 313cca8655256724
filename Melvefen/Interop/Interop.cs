using System;
using System.Runtime.InteropServices;

namespace Melvefen.Interop
{
    /// <summary>
    /// Windows calls for registered messages and global atoms shared with the partner programs.
    /// </summary>
    public class Interop
    {
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessageW", CharSet = CharSet.Unicode)]
        private static extern uint RegisterWindowMessageW(string lpString);

        // The name arrives as characters without a terminating null, so it goes across as a string.
        public static uint RegisterWindowMessage(char[] lpString)
        {
            return RegisterWindowMessageW(new string(lpString));
        }

        [DllImport("kernel32.dll", EntryPoint = "GlobalAddAtomW", CharSet = CharSet.Unicode)]
        public static extern ushort GlobalAddAtom(string lpString);

        [DllImport("kernel32.dll", EntryPoint = "GlobalFindAtomW", CharSet = CharSet.Unicode)]
        public static extern ushort GlobalFindAtom(string lpString);

        [DllImport("kernel32.dll")]
        public static extern ushort GlobalDeleteAtom(ushort nAtom);

        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
    }
}
