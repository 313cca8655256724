using System;
using System.Diagnostics;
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
                if (id != 0 && id != current.Id && Process.GetProcessById(id).ProcessName == current.ProcessName)
                {
                    return new IntPtr(usersettings.Retrieve("Settings", "InstanceWindow", 0));
                }
            }
            catch (ArgumentException)
            {
            }
            return IntPtr.Zero;
        }
    }
}
