/*
 * Fills the dialog's labels with the application's product name and version once
 * InitializeComponent has created them, and closes the dialog when OK is clicked.
 */
using System;
using System.Windows.Forms;

namespace LorraRa
{
    /// <summary>
    /// Shows the product's name and version.
    /// </summary>
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
            LblProduct.Text = Application.ProductName;
            LblVersion.Text = "Version " + Application.ProductVersion;
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
