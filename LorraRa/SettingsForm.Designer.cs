namespace LorraRa
{
    partial class SettingsForm
    {
        private System.Windows.Forms.Label LblUser;
        private System.Windows.Forms.CheckBox ChkUpdateCheck;
        private System.Windows.Forms.NumericUpDown NumUpdateHours;
        private System.Windows.Forms.Label LblHours;
        private System.Windows.Forms.CheckBox ChkRunOnWindowsStart;
        private System.Windows.Forms.CheckBox ChkRememberUser;
        private System.Windows.Forms.CheckBox ChkAutoLogin;
        private System.Windows.Forms.Button BtnOK;
        private System.Windows.Forms.Button BtnCancel;

        private void InitializeComponent()
        {
            this.LblUser = new System.Windows.Forms.Label();
            this.ChkUpdateCheck = new System.Windows.Forms.CheckBox();
            this.NumUpdateHours = new System.Windows.Forms.NumericUpDown();
            this.LblHours = new System.Windows.Forms.Label();
            this.ChkRunOnWindowsStart = new System.Windows.Forms.CheckBox();
            this.ChkRememberUser = new System.Windows.Forms.CheckBox();
            this.ChkAutoLogin = new System.Windows.Forms.CheckBox();
            this.BtnOK = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.NumUpdateHours)).BeginInit();
            this.SuspendLayout();
            this.LblUser.AutoSize = true;
            this.LblUser.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LblUser.Location = new System.Drawing.Point(12, 12);
            this.LblUser.Text = "Settings";
            this.ChkUpdateCheck.AutoSize = true;
            this.ChkUpdateCheck.Location = new System.Drawing.Point(15, 42);
            this.ChkUpdateCheck.Text = "Check for updates every";
            this.ChkUpdateCheck.CheckedChanged += new System.EventHandler(this.ChkUpdateCheck_CheckedChanged);
            this.NumUpdateHours.Location = new System.Drawing.Point(185, 40);
            this.NumUpdateHours.Minimum = 1;
            this.NumUpdateHours.Maximum = 168;
            this.NumUpdateHours.Size = new System.Drawing.Size(50, 21);
            this.LblHours.AutoSize = true;
            this.LblHours.Location = new System.Drawing.Point(241, 43);
            this.LblHours.Text = "hours";
            this.ChkRunOnWindowsStart.AutoSize = true;
            this.ChkRunOnWindowsStart.Location = new System.Drawing.Point(15, 72);
            this.ChkRunOnWindowsStart.Text = "Run when Windows starts";
            this.ChkRememberUser.AutoSize = true;
            this.ChkRememberUser.Location = new System.Drawing.Point(15, 97);
            this.ChkRememberUser.Text = "Remember my user name and password";
            this.ChkRememberUser.CheckedChanged += new System.EventHandler(this.ChkRememberUser_CheckedChanged);
            this.ChkAutoLogin.AutoSize = true;
            this.ChkAutoLogin.Location = new System.Drawing.Point(15, 122);
            this.ChkAutoLogin.Text = "Log me in automatically";
            this.ChkAutoLogin.CheckedChanged += new System.EventHandler(this.ChkAutoLogin_CheckedChanged);
            this.BtnOK.Location = new System.Drawing.Point(126, 156);
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.Text = "OK";
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            this.BtnCancel.Location = new System.Drawing.Point(207, 156);
            this.BtnCancel.Size = new System.Drawing.Size(75, 23);
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            this.AcceptButton = this.BtnOK;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(294, 191);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.LblUser, this.NumUpdateHours, this.LblHours, this.ChkUpdateCheck,
                this.ChkRunOnWindowsStart, this.ChkRememberUser, this.ChkAutoLogin, this.BtnOK, this.BtnCancel });
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Melvefen Settings";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.NumUpdateHours)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
