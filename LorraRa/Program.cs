using System;
using System.Windows.Forms;

namespace LorraRa
{
    static class Program
    {
        /// <summary>
        /// Sent to the running instance by a second start; it answers by showing My Melvefen.
        /// </summary>
        public static readonly uint WM_STARTIZIMI = Melvefen.Interop.Interop.RegisterWindowMessage("StartIzimi".ToCharArray());

        /// <summary>
        /// Only one instance runs for a user: a second start passes the request to the first and ends.
        /// </summary>
        [STAThread]
        static void Main()
        {
            IntPtr running = UserInstance.Running();
            if (running != IntPtr.Zero)
            {
                Melvefen.Interop.Interop.SendMessage(running, WM_STARTIZIMI, 0, 0);
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmPublishing());
        }
    }
}
