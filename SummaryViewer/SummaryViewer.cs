/*
 * Fills one item's details into a fixed set of labels, a read-only URL box and a thumbnail through
 * DisplaySummary, and raises its own Close, Back and Forward events when the header buttons are
 * clicked. A click goes from the designer-wired handler to a private Do...Click method, which
 * raises the public event only if a handler is attached. Back and Forward start disabled, so the
 * host must enable them through the two properties before their events can fire. URLPath is read
 * inside DisplaySummary, so it must be set before that call to affect the URL shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace SummaryViewer
{
    public partial class SummaryViewer : UserControl
    {
        /// <summary>
        /// Passes straight through to BtnBack.Enabled; a disabled button raises no Click, so
        /// BackButtonClick cannot fire while this is false.
        /// </summary>
        public bool BackButtonEnabled
        {
            get
            {
                return BtnBack.Enabled;
            }
            set
            {
                BtnBack.Enabled = value;
            }
        }

        public bool ForwardButtonEnabled
        {
            get
            {
                return BtnForward.Enabled;
            }
            set
            {
                BtnForward.Enabled = value;
            }
        }

        public delegate void DoClickDelegate(Object sender, EventArgs e);

        public event DoClickDelegate CloseButtonClick;

        public event DoClickDelegate ForwardButtonClick;

        public event DoClickDelegate BackButtonClick;

        private void DoCloseButtonClick(Object sender, EventArgs e)
        {
            // Skips raising when nothing is subscribed; the sender passed on is the clicked
            // button, not this control.
            if (CloseButtonClick != null)
            {
                CloseButtonClick(sender, e);
            }
        }

        private void DoForwardButtonClick(Object sender, EventArgs e)
        {
            if (ForwardButtonClick != null)
            {
                ForwardButtonClick(sender, e);
            }
        }

        private void DoBackButtonClick(Object sender, EventArgs e)
        {
            if (BackButtonClick != null)
            {
                BackButtonClick(sender, e);
            }
        }

        /// <summary>
        /// Prefixed to every URL shown, with no separator added: URLPath "docs/" and URL "a.pdf"
        /// show "docs/a.pdf", while "docs" would show "docsa.pdf". The empty default shows the URL
        /// alone.
        /// </summary>
        private string _urlPath = "";

        public string URLPath
        {
            get { return _urlPath; }
            set { _urlPath = value; }
        }

        public SummaryViewer()
        {            
            InitializeComponent();
        }

        /// <summary>
        /// Overwrites every field on each call, so nothing from the previous item remains. Tags is
        /// read through Count, so it must be a list, possibly empty.
        /// </summary>
        public void DisplaySummary(string ThumbNailPath, string Title, string FileName, string FileType, string Category, string URL, DateTime DatePublished, DateTime ExpiryDate, Boolean Restricted, List<string> Tags, string Description)
        {
            //Image
            if (File.Exists(ThumbNailPath) == true)
            {
                ImgAvatar.Load(ThumbNailPath);               
            }
            else
            {
                try
                {
                    System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
                    // Used when the thumbnail path is not an existing file; any failure loading
                    // the embedded image ends in the catch, which leaves the picture empty.
                    Bitmap b = new Bitmap(a.GetManifestResourceStream("SummaryViewer.Resources.content.gif"));
                    ImgAvatar.Image = b;
                }
                catch 
                {
                    ImgAvatar.Image = null;
                }
            }
                        
            //Title
            LblTitle.Text = Title;

            //File Name
            LblFileName.Text = FileName;

            //File Type  
            LblFileType.Text = FileType;

            //Category
            LblCategory.Text = Category;

            //URL
            EdtURL.Text = _urlPath + URL;

            //Date Published
            if (DatePublished > DateTime.MinValue)
            {
                // Two-digit day, full month name in the current culture, four-digit year;
                // DateTime.MinValue shows a blank.
                LblDatePublished.Text = DatePublished.ToString("dd MMMM yyyy");
            }
            else
            {
                LblDatePublished.Text = "";
            }

            //Expiry Date
            // The expiry label and its heading start hidden; they show only for a date, as an
            // advert passes, and hide again for DateTime.MinValue, as a file passes.
            LblExpiryDateHead.Visible = LblExpiryDate.Visible = ExpiryDate > DateTime.MinValue;
            if (ExpiryDate > DateTime.MinValue)
            {
                LblExpiryDate.Text = ExpiryDate.ToString("dd MMMM yyyy");
            }
            else
            {
                LblExpiryDate.Text = "";
            }

            //Restricted             
            if (Restricted == true)
            {
                LblRestricted.Text = "Yes";
            }
            else
            {
                LblRestricted.Text = "No";
            }

            //Tags                                              
            StringBuilder _tags = new StringBuilder();
            // Joins with commas, no spaces and no trailing comma: tags a, b, c give "a,b,c"; an
            // empty list gives an empty label.
            for(int i = 0; i < Tags.Count; i++)
            {
                if(i == Tags.Count - 1)
                {
                    _tags.Append(Tags[i]);
                }
                else
                {
                    _tags.Append(Tags[i] + ",");
                }
            }            
            LblTags.Text = _tags.ToString();

            //Description
            LblDescription.Text = Description;
        }

        /// <summary>
        /// Wired to BtnClose.Click in InitializeComponent; the Back and Forward handlers below
        /// follow the same pattern.
        /// </summary>
        private void BtnClose_Click(object sender, EventArgs e)
        {
            DoCloseButtonClick(sender, e);
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            DoBackButtonClick(sender, e);
        }

        private void BtnForward_Click(object sender, EventArgs e)
        {
            DoForwardButtonClick(sender, e);
        }
    }
}
