/*
 * Shows and saves the user settings: on load it reads the update interval, startup, remember-me
 * and auto-login values through UsersettingsObject into the controls, and OK writes them back and
 * closes the form. The two sign-in checkboxes keep each other consistent through their
 * CheckedChanged handlers, so auto login is never left on without remember me. Authobject must be
 * set before the form loads for the heading to name the user. An unchecked update box is stored as
 * an interval of -1.
 */
using System;
using System.Windows.Forms;
using Melvefen.Client.Settings;

namespace LorraRa
{
    /// <summary>
    /// Edits the user settings that the sign-in and the update check read.
    /// </summary>
    public partial class SettingsForm : Form
    {
        private AuthorisationObject _authobject = null;

        public AuthorisationObject Authobject
        {
            get { return _authobject; }
            set { _authobject = value; }
        }

        public SettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An update interval of -1 hours means never.
        /// </summary>
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            if (_authobject != null)
            {
                LblUser.Text = "Settings for " + _authobject.Username;
            }
            UsersettingsObject usersettings = new UsersettingsObject();
            int hours = usersettings.Retrieve("Settings", "UpdateCheckInterval", 6);
            ChkUpdateCheck.Checked = hours > -1;
            // A stored interval outside 1 to 168 would make NumericUpDown.Value throw, so it is
            // clamped first. For example, -1 (never) shows as 1 with the box unchecked, and 500
            // shows as 168.
            NumUpdateHours.Value = Math.Max(NumUpdateHours.Minimum, Math.Min(NumUpdateHours.Maximum, hours));
            ChkRunOnWindowsStart.Checked = usersettings.Retrieve("Settings", "RunOnWindowsStart", false);
            ChkRememberUser.Checked = usersettings.Retrieve("Settings", "RememberUser", false);
            // AutoLogin is loaded after RememberUser so that checking it fires its handler and
            // also ticks remember me. A stored AutoLogin of true with RememberUser false therefore
            // ends with both boxes checked.
            ChkAutoLogin.Checked = usersettings.Retrieve("Settings", "AutoLogin", false);
        }

        // Auto login implies remember me, as on the sign-in form.
        private void ChkAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkAutoLogin.Checked) ChkRememberUser.Checked = true;
        }

        private void ChkRememberUser_CheckedChanged(object sender, EventArgs e)
        {
            if (!ChkRememberUser.Checked) ChkAutoLogin.Checked = false;
        }

        private void ChkUpdateCheck_CheckedChanged(object sender, EventArgs e)
        {
            NumUpdateHours.Enabled = ChkUpdateCheck.Checked;
        }

        /// <summary>
        /// Stores the same values the sign-in stores; without remember me the saved name and
        /// password go.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            UsersettingsObject usersettings = new UsersettingsObject();
            // With the box unchecked and 24 in the spinner, -1 is stored, and the next load shows
            // 1 in the spinner.
            usersettings.Store("Settings", "UpdateCheckInterval", ChkUpdateCheck.Checked ? (int)NumUpdateHours.Value : -1);
            // The executable path is wrapped in double quotes so that a path containing spaces
            // stays one command.
            usersettings.SetApplicationStartup(Application.ProductName, '"' + Application.ExecutablePath + '"', ChkRunOnWindowsStart.Checked);
            usersettings.Store("Settings", "RunOnWindowsStart", ChkRunOnWindowsStart.Checked);
            usersettings.Store("Settings", "RememberUser", ChkRememberUser.Checked);
            usersettings.Store("Settings", "AutoLogin", ChkAutoLogin.Checked);
            if (!ChkRememberUser.Checked)
            {
                usersettings.DeleteValue("Settings", "UserName");
                usersettings.DeleteValue("Settings", "Password");
            }
            this.Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
