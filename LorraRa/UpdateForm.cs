/*
 * Tells the user about an available update. The caller fills the version and feature labels
 * through the string properties and sets Reponse, whose URL becomes the link text. Clicking the
 * link passes that text to Process.Start, which opens it with the shell's default handler.
 */
using System;
using System.Windows.Forms;

namespace LorraRa
{
    /// <summary>
    /// Tells the user that a newer version is released: its number, three new features and where to download it.
    /// </summary>
    public partial class UpdateForm : Form
    {
        private VersionCheckerResponse _reponse;

        public UpdateForm()
        {
            InitializeComponent();
        }

        public string Version { get { return LblVersion.Text; } set { LblVersion.Text = value; } }

        public string Feature1 { get { return LblFeature1.Text; } set { LblFeature1.Text = value; } }

        public string Feature2 { get { return LblFeature2.Text; } set { LblFeature2.Text = value; } }

        public string Feature3 { get { return LblFeature3.Text; } set { LblFeature3.Text = value; } }

        public VersionCheckerResponse Reponse
        {
            get { return _reponse; }
            set
            {
                _reponse = value;
                // Assigning null throws here, because value.URL is read.
                LnkDownload.Text = value.URL;
            }
        }

        private void LnkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(LnkDownload.Text);
        }
    }
}
