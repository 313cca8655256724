using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Melvefen.Client.Settings;

namespace LorraRa
{
    /// <summary>
    /// Records the window of the user's running instance, where a second start and the partner
    /// programs find it to send it messages.
    /// </summary>
    public class UserInstance
    {
        public UserInstance(IntPtr handle)
        {
            UsersettingsObject usersettings = new UsersettingsObject();
            usersettings.Store("Settings", "InstanceWindow", (int)handle.ToInt64());
            usersettings.Store("Settings", "InstanceProcess", Process.GetCurrentProcess().Id);
        }

        /// <summary>
        /// The window of another process of this program that is still running, or IntPtr.Zero.
        /// </summary>
        public static IntPtr Running()
        {
            UsersettingsObject usersettings = new UsersettingsObject();
            int id = usersettings.Retrieve("Settings", "InstanceProcess", 0);
            Process current = Process.GetCurrentProcess();
            try
            {
                if (id != 0 && id != current.Id && RunsThisProgram(Process.GetProcessById(id)))
                {
                    return new IntPtr(usersettings.Retrieve("Settings", "InstanceWindow", 0));
                }
            }
            catch (ArgumentException)
            {
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Whether the process has this program's file loaded. Its name is not enough: under Mono
        /// another process is named after the runtime, not the program.
        /// </summary>
        private static bool RunsThisProgram(Process process)
        {
            string program = Path.GetFileName(Application.ExecutablePath);
            foreach (ProcessModule module in process.Modules)
            {
                if (String.Compare(module.ModuleName, program, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
