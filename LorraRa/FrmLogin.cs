/*
 * Collects a user name, a password and three option flags in a sign-in dialog, and hands them to
 * subscribers of ValidateUserName when Sign in is clicked, Enter is pressed, or the form has
 * loaded with DoAutoLogin set. The form itself checks no credentials. It only disables both
 * buttons while an attempt is in progress, and ResetForm clears the fields for another try.
 * Auto-login always implies remember-me, enforced both by the public properties and by the
 * checkbox handlers. The two panels act as drag handles that move the window and snap it to the
 * screen's working-area edges.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace LorraRa
{
    // Form controls a users login
    public partial class FrmLogin : Form
    {
        /// <summary>
        /// Subscribers receive every field value directly as arguments; the EventArgs argument is
        /// always null when raised from this form.
        /// </summary>
        public delegate void ValidateUserNameHandler(object source, EventArgs e, string username, string password, bool rememberuser, bool runonwindowstart, bool autologin);

        public event ValidateUserNameHandler ValidateUserName;

        public FrmLogin()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the tab order covers every control the designer
            // created.
            new SMcMaster.TabOrderManager(this).SetTabOrder(SMcMaster.TabOrderManager.TabScheme.DownFirst);
        }

        public string Username
        {
            get { return edtUserName.Text; }
            set { edtUserName.Text = value; }
        }

        public string Password
        {
            get { return edtPassword.Text; }
            set { edtPassword.Text = value; }
        }

        public bool RememberUserName
        {
            get { return chkRememberUser.Checked; }
            // Clearing this also clears auto-login. Setting it back to true does not restore
            // auto-login.
            set { chkRememberUser.Checked = value; if (!value) AutomaticallyLogMeIn = false; }
        }


        public bool RunonWindowsStartUp
        {
            get { return ChkRunOnWindowsStart.Checked; }
            set { ChkRunOnWindowsStart.Checked = value; }
        }

        public bool AutomaticallyLogMeIn
        {
            get { return ChkAutoLogin.Checked; }
            // The setters call each other only in one direction each, so they cannot recurse: true
            // here forces remember-me on, and false there forces this off.
            set { ChkAutoLogin.Checked = value; if (value) RememberUserName = value; }
        }

        private void edtUserName_TextChanged(object sender, EventArgs e)
        {
            // Wired to TextChanged on both the user name and password boxes, so Sign in is enabled
            // only while neither box is empty.
            btnOK.Enabled = edtUserName.Text != "" && edtPassword.Text != "";
        }

        private void DoValidateUserName()
        {
            // With no subscriber nothing happens, and the buttons disabled by btnOK_Click stay
            // disabled.
            if (ValidateUserName != null)
                ValidateUserName(this, null, edtUserName.Text, edtPassword.Text,
                    chkRememberUser.Checked, ChkRunOnWindowsStart.Checked, ChkAutoLogin.Checked);
        }

        // Reset the form controls and focus the user name control
        public void ResetForm()
        {
            btnOK.Enabled = false;
            // This is the only method here that re-enables Cancel after a sign-in attempt has
            // disabled it.
            btnCancel.Enabled = true;
            edtUserName.Text = "";
            edtPassword.Text = "";
            edtUserName.Focus();
        }

        // When the user clicks on the OK button try to login
        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK Button clicked, validate the login 
            btnOK.Enabled = false;
            // Disabling both buttons blocks a second submission, including one from Enter in
            // either text box, because the KeyUp handlers check btnOK.Enabled.
            btnCancel.Enabled = false;
            DoValidateUserName();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel Button clicked, close the window 
            this.Close();
        }

        private void edtUserName_Enter(object sender, EventArgs e)
        {
            edtUserName.SelectAll();
        }

        private void FrmLogin_Activated(object sender, EventArgs e)
        {
            edtUserName.Focus();
        }

        private void edtUserName_KeyUp(object sender, KeyEventArgs e)
        {
            if (btnOK.Enabled && e.KeyCode == Keys.Enter)
            {
                // Suppressing the key keeps Enter from being processed further by the text box
                // once the click has been issued.
                e.SuppressKeyPress = true;
                btnOK.PerformClick();
            }
        }

        private void edtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            if (btnOK.Enabled && e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                btnOK.PerformClick();
            }
        }

        private void FrmLogin_Load(object sender, EventArgs e)
        {
            // Dragging either panel moves the whole window, since the panels fill the client area.
            SetMoverControl(PnlDetails);
            SetMoverControl(PnlControls);           

            // if auto login do automatic login, once the form shows: during Load the button
            // cannot be selected yet, so a click there is ignored
            if (_doAutoLogin)
                BeginInvoke(new MethodInvoker(btnOK.PerformClick));
        }

        public bool DoAutoLogin { get { return _doAutoLogin; } set { _doAutoLogin = value; } }

        private bool _doAutoLogin = false;

        private int snapRange = 30;
        private Point mouseStartingPosition;
        private bool formIsMoving;
        private Point formStartingLocation;

        private void Form_MouseMove(object sender, MouseEventArgs e)
        {
            if (formIsMoving)
            {
                // Screen coordinates from Cursor.Position are used rather than e.Location, so the
                // offset does not shift as the form moves under the mouse.
                int dx = Cursor.Position.X - mouseStartingPosition.X;
                int dy = Cursor.Position.Y - mouseStartingPosition.Y;

                int loc_x = formStartingLocation.X + dx;
                int loc_y = formStartingLocation.Y + dy;

                Screen screen = Screen.FromControl(this);
                Rectangle usefulRect = screen.WorkingArea;
                Point mLocation = usefulRect.Location;
                Size mSize = usefulRect.Size;

                // Each edge snaps independently when within snapRange. Example: with the working
                // area at (0,0) and 1920 wide and the form 266 wide, loc_x 20 snaps to 0, and
                // loc_x 1640 (right edge 14 short) snaps to 1654. The right and bottom checks run
                // last, so they win when both edges are in range.
                if (System.Math.Abs(loc_x - mLocation.X) < snapRange) { loc_x = mLocation.X; }
                if (System.Math.Abs(loc_y - mLocation.Y) < snapRange) { loc_y = mLocation.Y; }
                if (System.Math.Abs(loc_x + this.Width - (mSize.Width + mLocation.X)) < snapRange)
                { loc_x = mSize.Width + mLocation.X - this.Width; }
                if (System.Math.Abs(loc_y + this.Height - (mSize.Height + mLocation.Y)) < snapRange)
                { loc_y = mSize.Height + mLocation.Y - this.Height; }
                this.Location = new Point(loc_x, loc_y);
            }
        }

        private void Form_MouseUp(object sender, MouseEventArgs e)
        {
            formIsMoving = false;
        }

        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            formIsMoving = true;
            // Records the starting points so each move is computed from the original position,
            // which means a snap does not accumulate error.
            mouseStartingPosition = Cursor.Position;
            this.formStartingLocation = this.Location;
        }

        private void SetMoverControl(Control movercontrol)
        {
            movercontrol.MouseDown += new MouseEventHandler(this.Form_MouseDown);
            movercontrol.MouseUp += new MouseEventHandler(this.Form_MouseUp);
            movercontrol.MouseMove += new MouseEventHandler(this.Form_MouseMove);
        }


        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void chkRememberUser_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkAutoLogin.Checked && !chkRememberUser.Checked)
                ChkAutoLogin.Checked = false;
        }

        private void ChkAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            if (ChkAutoLogin.Checked && !chkRememberUser.Checked)
                chkRememberUser.Checked = true;
        }

        private void LblForgottenPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string forgottenPasswordUrl = Properties.Settings.Default.ForgottenPassWordURL;
                // The URL comes from application settings and is opened by the shell. Any failure
                // is logged, not shown to the user.
                System.Diagnostics.Process.Start(forgottenPasswordUrl);
            }
            catch (Exception ex)
            {
                Melvefen.Logging.Log.Exception("Forgotten Password Link Click", ex);
            }
        }

        private void LblCreateAccount_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string accountUrl = Properties.Settings.Default.NewAccountURL;
                // Failures are logged under the same label the forgotten-password link uses.
                System.Diagnostics.Process.Start(accountUrl);
            }
            catch (Exception ex)
            {
                Melvefen.Logging.Log.Exception("Forgotten Password Link Click", ex);
            }
        }
    }
}
