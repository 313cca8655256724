namespace LorraRa
{
    partial class UpdateForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.LblTitle = new System.Windows.Forms.Label();
            this.LblVersion = new System.Windows.Forms.Label();
            this.LblFeature1 = new System.Windows.Forms.Label();
            this.LblFeature2 = new System.Windows.Forms.Label();
            this.LblFeature3 = new System.Windows.Forms.Label();
            this.LnkDownload = new System.Windows.Forms.LinkLabel();
            this.BtnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LblTitle
            // 
            this.LblTitle.Location = new System.Drawing.Point(12, 9);
            this.LblTitle.Size = new System.Drawing.Size(360, 20);
            this.LblTitle.Text = "A new version of melvefen is available:";
            // 
            // LblVersion
            // 
            this.LblVersion.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.LblVersion.Location = new System.Drawing.Point(12, 32);
            this.LblVersion.Size = new System.Drawing.Size(360, 20);
            // 
            // LblFeature1
            // 
            this.LblFeature1.Location = new System.Drawing.Point(24, 60);
            this.LblFeature1.Size = new System.Drawing.Size(348, 20);
            // 
            // LblFeature2
            // 
            this.LblFeature2.Location = new System.Drawing.Point(24, 82);
            this.LblFeature2.Size = new System.Drawing.Size(348, 20);
            // 
            // LblFeature3
            // 
            this.LblFeature3.Location = new System.Drawing.Point(24, 104);
            this.LblFeature3.Size = new System.Drawing.Size(348, 20);
            // 
            // LnkDownload
            // 
            this.LnkDownload.Location = new System.Drawing.Point(12, 134);
            this.LnkDownload.Size = new System.Drawing.Size(360, 20);
            this.LnkDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LnkDownload_LinkClicked);
            // 
            // BtnClose
            // 
            this.BtnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BtnClose.Location = new System.Drawing.Point(297, 164);
            this.BtnClose.Size = new System.Drawing.Size(75, 23);
            this.BtnClose.Text = "Close";
            // 
            // UpdateForm
            // 
            this.AcceptButton = this.BtnClose;
            this.ClientSize = new System.Drawing.Size(384, 199);
            this.Controls.Add(this.LblTitle);
            this.Controls.Add(this.LblVersion);
            this.Controls.Add(this.LblFeature1);
            this.Controls.Add(this.LblFeature2);
            this.Controls.Add(this.LblFeature3);
            this.Controls.Add(this.LnkDownload);
            this.Controls.Add(this.BtnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "melvefen - Update Available";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label LblTitle;
        private System.Windows.Forms.Label LblVersion;
        private System.Windows.Forms.Label LblFeature1;
        private System.Windows.Forms.Label LblFeature2;
        private System.Windows.Forms.Label LblFeature3;
        private System.Windows.Forms.LinkLabel LnkDownload;
        private System.Windows.Forms.Button BtnClose;
    }
}
