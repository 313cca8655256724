using System;

namespace LorraRa
{
    partial class FrmLogin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLogin));
            this.PnlControls = new Gui.DividerPanel.DividerPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.PnlDetails = new Gui.DividerPanel.DividerPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.picMelvefenLogo = new System.Windows.Forms.PictureBox();
            this.LblCreateAccount = new System.Windows.Forms.LinkLabel();
            this.ChkAutoLogin = new System.Windows.Forms.CheckBox();
            this.LblForgottenPassword = new System.Windows.Forms.LinkLabel();
            this.ChkRunOnWindowsStart = new System.Windows.Forms.CheckBox();
            this.chkRememberUser = new System.Windows.Forms.CheckBox();
            this.edtPassword = new System.Windows.Forms.TextBox();
            this.edtUserName = new System.Windows.Forms.TextBox();
            this.LblPassword = new System.Windows.Forms.Label();
            this.LblUserName = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.PnlControls.SuspendLayout();
            this.PnlDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMelvefenLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // PnlControls
            // 
            this.PnlControls.BackColor = System.Drawing.Color.White;
            this.PnlControls.Border3DStyle = System.Windows.Forms.Border3DStyle.Adjust;
            this.PnlControls.BorderSide = System.Windows.Forms.Border3DSide.Top;
            this.PnlControls.Controls.Add(this.btnCancel);
            this.PnlControls.Controls.Add(this.btnOK);
            this.PnlControls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PnlControls.ForeColor = System.Drawing.SystemColors.ControlText;
            this.PnlControls.Location = new System.Drawing.Point(0, 298);
            this.PnlControls.Name = "PnlControls";
            this.PnlControls.Size = new System.Drawing.Size(266, 39);
            this.PnlControls.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.Location = new System.Drawing.Point(174, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Enabled = false;
            this.btnOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnOK.Location = new System.Drawing.Point(92, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "Sign in";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // PnlDetails
            // 
            this.PnlDetails.BackColor = System.Drawing.Color.White;
            this.PnlDetails.Border3DStyle = System.Windows.Forms.Border3DStyle.Adjust;
            this.PnlDetails.BorderSide = System.Windows.Forms.Border3DSide.Top;
            this.PnlDetails.Controls.Add(this.label2);
            this.PnlDetails.Controls.Add(this.picMelvefenLogo);
            this.PnlDetails.Controls.Add(this.LblCreateAccount);
            this.PnlDetails.Controls.Add(this.ChkAutoLogin);
            this.PnlDetails.Controls.Add(this.LblForgottenPassword);
            this.PnlDetails.Controls.Add(this.ChkRunOnWindowsStart);
            this.PnlDetails.Controls.Add(this.chkRememberUser);
            this.PnlDetails.Controls.Add(this.edtPassword);
            this.PnlDetails.Controls.Add(this.edtUserName);
            this.PnlDetails.Controls.Add(this.LblPassword);
            this.PnlDetails.Controls.Add(this.LblUserName);
            this.PnlDetails.Controls.Add(this.lblError);
            this.PnlDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PnlDetails.ForeColor = System.Drawing.SystemColors.ControlText;
            this.PnlDetails.Location = new System.Drawing.Point(0, 0);
            this.PnlDetails.Name = "PnlDetails";
            this.PnlDetails.Size = new System.Drawing.Size(266, 298);
            this.PnlDetails.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 95);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(197, 18);
            this.label2.TabIndex = 10;
            this.label2.Text = "You control your own media";
            // 
            // picMelvefenLogo
            // 
            this.picMelvefenLogo.Image = ((System.Drawing.Image)(resources.GetObject("picMelvefenLogo.Image")));
            this.picMelvefenLogo.Location = new System.Drawing.Point(12, 12);
            this.picMelvefenLogo.Name = "picMelvefenLogo";
            this.picMelvefenLogo.Size = new System.Drawing.Size(162, 74);
            this.picMelvefenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picMelvefenLogo.TabIndex = 9;
            this.picMelvefenLogo.TabStop = false;
            // 
            // LblCreateAccount
            // 
            this.LblCreateAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCreateAccount.AutoSize = true;
            this.LblCreateAccount.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblCreateAccount.Location = new System.Drawing.Point(149, 248);
            this.LblCreateAccount.Name = "LblCreateAccount";
            this.LblCreateAccount.Size = new System.Drawing.Size(100, 14);
            this.LblCreateAccount.TabIndex = 7;
            this.LblCreateAccount.TabStop = true;
            this.LblCreateAccount.Text = "New user? Sign up";
            this.LblCreateAccount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblCreateAccount_LinkClicked);
            // 
            // ChkAutoLogin
            // 
            this.ChkAutoLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ChkAutoLogin.AutoSize = true;
            this.ChkAutoLogin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ChkAutoLogin.Location = new System.Drawing.Point(15, 248);
            this.ChkAutoLogin.Name = "ChkAutoLogin";
            this.ChkAutoLogin.Size = new System.Drawing.Size(74, 18);
            this.ChkAutoLogin.TabIndex = 8;
            this.ChkAutoLogin.Text = "Auto login";
            this.ChkAutoLogin.UseVisualStyleBackColor = true;
            this.ChkAutoLogin.CheckedChanged += new System.EventHandler(this.ChkAutoLogin_CheckedChanged);
            // 
            // LblForgottenPassword
            // 
            this.LblForgottenPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblForgottenPassword.AutoSize = true;
            this.LblForgottenPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblForgottenPassword.Location = new System.Drawing.Point(141, 266);
            this.LblForgottenPassword.Name = "LblForgottenPassword";
            this.LblForgottenPassword.Size = new System.Drawing.Size(108, 14);
            this.LblForgottenPassword.TabIndex = 6;
            this.LblForgottenPassword.TabStop = true;
            this.LblForgottenPassword.Text = "Forgot my password";
            this.LblForgottenPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblForgottenPassword_LinkClicked);
            // 
            // ChkRunOnWindowsStart
            // 
            this.ChkRunOnWindowsStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ChkRunOnWindowsStart.AutoSize = true;
            this.ChkRunOnWindowsStart.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ChkRunOnWindowsStart.Location = new System.Drawing.Point(15, 266);
            this.ChkRunOnWindowsStart.Name = "ChkRunOnWindowsStart";
            this.ChkRunOnWindowsStart.Size = new System.Drawing.Size(86, 18);
            this.ChkRunOnWindowsStart.TabIndex = 4;
            this.ChkRunOnWindowsStart.Text = "Auto startup";
            this.ChkRunOnWindowsStart.UseVisualStyleBackColor = true;
            // 
            // chkRememberUser
            // 
            this.chkRememberUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkRememberUser.AutoSize = true;
            this.chkRememberUser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRememberUser.Location = new System.Drawing.Point(15, 212);
            this.chkRememberUser.Name = "chkRememberUser";
            this.chkRememberUser.Size = new System.Drawing.Size(94, 18);
            this.chkRememberUser.TabIndex = 3;
            this.chkRememberUser.Text = "Remember me";
            this.chkRememberUser.UseVisualStyleBackColor = true;
            this.chkRememberUser.CheckedChanged += new System.EventHandler(this.chkRememberUser_CheckedChanged);
            // 
            // edtPassword
            // 
            this.edtPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.edtPassword.Location = new System.Drawing.Point(15, 186);
            this.edtPassword.Name = "edtPassword";
            this.edtPassword.PasswordChar = '*';
            this.edtPassword.Size = new System.Drawing.Size(234, 20);
            this.edtPassword.TabIndex = 2;
            this.edtPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.edtPassword_KeyUp);
            this.edtPassword.TextChanged += new System.EventHandler(this.edtUserName_TextChanged);
            // 
            // edtUserName
            // 
            this.edtUserName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.edtUserName.Location = new System.Drawing.Point(15, 139);
            this.edtUserName.Name = "edtUserName";
            this.edtUserName.Size = new System.Drawing.Size(234, 20);
            this.edtUserName.TabIndex = 1;
            this.edtUserName.Enter += new System.EventHandler(this.edtUserName_Enter);
            this.edtUserName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.edtUserName_KeyUp);
            this.edtUserName.TextChanged += new System.EventHandler(this.edtUserName_TextChanged);
            // 
            // LblPassword
            // 
            this.LblPassword.AutoSize = true;
            this.LblPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblPassword.Location = new System.Drawing.Point(13, 169);
            this.LblPassword.Name = "LblPassword";
            this.LblPassword.Size = new System.Drawing.Size(60, 14);
            this.LblPassword.TabIndex = 0;
            this.LblPassword.Text = "Password:";
            // 
            // LblUserName
            // 
            this.LblUserName.AutoSize = true;
            this.LblUserName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.LblUserName.Location = new System.Drawing.Point(13, 122);
            this.LblUserName.Name = "LblUserName";
            this.LblUserName.Size = new System.Drawing.Size(62, 14);
            this.LblUserName.TabIndex = 0;
            this.LblUserName.Text = "User name:";
            // 
            // lblError
            // 
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(13, 210);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(236, 32);
            this.lblError.TabIndex = 11;
            this.lblError.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblError.Visible = false;
            // 
            // FrmLogin
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(266, 337);
            this.Controls.Add(this.PnlDetails);
            this.Controls.Add(this.PnlControls);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "melvefen Sign in";
            this.Activated += new System.EventHandler(this.FrmLogin_Activated);
            this.Load += new System.EventHandler(this.FrmLogin_Load);
            this.PnlControls.ResumeLayout(false);
            this.PnlDetails.ResumeLayout(false);
            this.PnlDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMelvefenLogo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Error text shown on the form; a non-empty value shows the error label.
        /// </summary>
        public string Errortext
        {
            set { lblError.Text = value; if (value != "") { lblError.Visible = true; Height = 401; } else { lblError.Visible = false; Height = 369; } }
            get { return lblError.Text; }
        }

        private Gui.DividerPanel.DividerPanel PnlControls;
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.Button btnOK;
        private Gui.DividerPanel.DividerPanel PnlDetails;
        private System.Windows.Forms.TextBox edtUserName;
        private System.Windows.Forms.Label LblPassword;
        private System.Windows.Forms.Label LblUserName;
        private System.Windows.Forms.TextBox edtPassword;
        private System.Windows.Forms.CheckBox ChkRunOnWindowsStart;
        private System.Windows.Forms.CheckBox chkRememberUser;
        private System.Windows.Forms.LinkLabel LblCreateAccount;
        private System.Windows.Forms.LinkLabel LblForgottenPassword;
        private System.Windows.Forms.CheckBox ChkAutoLogin;
        private System.Windows.Forms.PictureBox picMelvefenLogo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblError;
    }
}
