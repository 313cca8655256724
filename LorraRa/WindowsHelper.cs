using System.Windows.Forms;

namespace LorraRa
{
    /// <summary>
    /// Finds one of the program's own windows by its title.
    /// </summary>
    public class WindowsHelper
    {
        private static Form Find(string title)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Text == title)
                {
                    return form;
                }
            }
            return null;
        }

        /// <summary>
        /// Restores a minimized window and brings it to the front.
        /// </summary>
        public static void ActivateWindow(string title)
        {
            Form form = Find(title);
            if (form != null)
            {
                if (form.WindowState == FormWindowState.Minimized)
                {
                    form.WindowState = FormWindowState.Normal;
                }
                form.Activate();
            }
        }

        /// <summary>
        /// Closes the window, for example an open file dialog, so that its owner can close.
        /// </summary>
        public static void CloseDownWindow(string title)
        {
            Form form = Find(title);
            if (form != null)
            {
                form.Close();
            }
        }
    }
}
