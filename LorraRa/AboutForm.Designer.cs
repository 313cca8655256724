namespace LorraRa
{
    partial class AboutForm
    {
        private System.Windows.Forms.Label LblProduct;
        private System.Windows.Forms.Label LblVersion;
        private System.Windows.Forms.Button BtnOK;

        private void InitializeComponent()
        {
            this.LblProduct = new System.Windows.Forms.Label();
            this.LblVersion = new System.Windows.Forms.Label();
            this.BtnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.LblProduct.AutoSize = true;
            this.LblProduct.UseMnemonic = false;
            this.LblProduct.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.LblProduct.Location = new System.Drawing.Point(16, 16);
            this.LblVersion.AutoSize = true;
            this.LblVersion.Location = new System.Drawing.Point(18, 48);
            this.BtnOK.Location = new System.Drawing.Point(197, 80);
            this.BtnOK.Size = new System.Drawing.Size(75, 23);
            this.BtnOK.Text = "OK";
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            this.AcceptButton = this.BtnOK;
            this.ClientSize = new System.Drawing.Size(288, 115);
            this.Controls.Add(this.LblProduct);
            this.Controls.Add(this.LblVersion);
            this.Controls.Add(this.BtnOK);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About Melvefen Publish & Share";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
