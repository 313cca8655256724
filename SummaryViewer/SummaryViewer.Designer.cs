namespace SummaryViewer
{
    partial class SummaryViewer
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryViewer));
            this.ImgAvatar = new System.Windows.Forms.PictureBox();
            this.LblTitleHead = new System.Windows.Forms.Label();
            this.LblFileNameHead = new System.Windows.Forms.Label();
            this.LblFileTypeHead = new System.Windows.Forms.Label();
            this.LblcategoryHead = new System.Windows.Forms.Label();
            this.LblDescriptionHead = new System.Windows.Forms.Label();
            this.LblURLHead = new System.Windows.Forms.Label();
            this.LblDatePublishedHead = new System.Windows.Forms.Label();
            this.LblExpiryDateHead = new System.Windows.Forms.Label();
            this.LblRestrictedHead = new System.Windows.Forms.Label();
            this.LblTagsHead = new System.Windows.Forms.Label();
            this.LblTitle = new System.Windows.Forms.Label();
            this.LblFileName = new System.Windows.Forms.Label();
            this.LblFileType = new System.Windows.Forms.Label();
            this.LblCategory = new System.Windows.Forms.Label();
            this.LblDescription = new System.Windows.Forms.Label();
            this.LblDatePublished = new System.Windows.Forms.Label();
            this.LblExpiryDate = new System.Windows.Forms.Label();
            this.LblRestricted = new System.Windows.Forms.Label();
            this.LblTags = new System.Windows.Forms.Label();
            this.EdtURL = new System.Windows.Forms.TextBox();
            this.PnlCloser = new System.Windows.Forms.Panel();
            this.BtnForward = new System.Windows.Forms.Button();
            this.BtnBack = new System.Windows.Forms.Button();
            this.BtnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ImgAvatar)).BeginInit();
            this.PnlCloser.SuspendLayout();
            this.SuspendLayout();
            // 
            // ImgAvatar
            // 
            this.ImgAvatar.Image = global::SummaryViewer.Properties.Resources.content;
            this.ImgAvatar.Location = new System.Drawing.Point(18, 29);
            this.ImgAvatar.Name = "ImgAvatar";
            this.ImgAvatar.Size = new System.Drawing.Size(70, 75);
            this.ImgAvatar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ImgAvatar.TabIndex = 0;
            this.ImgAvatar.TabStop = false;
            // 
            // LblTitleHead
            // 
            this.LblTitleHead.AutoSize = true;
            this.LblTitleHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblTitleHead.Location = new System.Drawing.Point(105, 61);
            this.LblTitleHead.Name = "LblTitleHead";
            this.LblTitleHead.Size = new System.Drawing.Size(34, 14);
            this.LblTitleHead.TabIndex = 1;
            this.LblTitleHead.Text = "Title:";
            // 
            // LblFileNameHead
            // 
            this.LblFileNameHead.AutoSize = true;
            this.LblFileNameHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblFileNameHead.Location = new System.Drawing.Point(105, 87);
            this.LblFileNameHead.Name = "LblFileNameHead";
            this.LblFileNameHead.Size = new System.Drawing.Size(63, 14);
            this.LblFileNameHead.TabIndex = 2;
            this.LblFileNameHead.Text = "File name:";
            // 
            // LblFileTypeHead
            // 
            this.LblFileTypeHead.AutoSize = true;
            this.LblFileTypeHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblFileTypeHead.Location = new System.Drawing.Point(105, 113);
            this.LblFileTypeHead.Name = "LblFileTypeHead";
            this.LblFileTypeHead.Size = new System.Drawing.Size(56, 14);
            this.LblFileTypeHead.TabIndex = 3;
            this.LblFileTypeHead.Text = "File type:";
            // 
            // LblcategoryHead
            // 
            this.LblcategoryHead.AutoSize = true;
            this.LblcategoryHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblcategoryHead.Location = new System.Drawing.Point(105, 138);
            this.LblcategoryHead.Name = "LblcategoryHead";
            this.LblcategoryHead.Size = new System.Drawing.Size(60, 14);
            this.LblcategoryHead.TabIndex = 4;
            this.LblcategoryHead.Text = "Category:";
            // 
            // LblDescriptionHead
            // 
            this.LblDescriptionHead.AutoSize = true;
            this.LblDescriptionHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblDescriptionHead.Location = new System.Drawing.Point(105, 173);
            this.LblDescriptionHead.Name = "LblDescriptionHead";
            this.LblDescriptionHead.Size = new System.Drawing.Size(73, 14);
            this.LblDescriptionHead.TabIndex = 5;
            this.LblDescriptionHead.Text = "Description:";
            // 
            // LblURLHead
            // 
            this.LblURLHead.AutoSize = true;
            this.LblURLHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblURLHead.Location = new System.Drawing.Point(105, 29);
            this.LblURLHead.Name = "LblURLHead";
            this.LblURLHead.Size = new System.Drawing.Size(31, 14);
            this.LblURLHead.TabIndex = 6;
            this.LblURLHead.Text = "URL:";
            // 
            // LblDatePublishedHead
            // 
            this.LblDatePublishedHead.AutoSize = true;
            this.LblDatePublishedHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblDatePublishedHead.Location = new System.Drawing.Point(384, 61);
            this.LblDatePublishedHead.Name = "LblDatePublishedHead";
            this.LblDatePublishedHead.Size = new System.Drawing.Size(92, 14);
            this.LblDatePublishedHead.TabIndex = 7;
            this.LblDatePublishedHead.Text = "Date published:";
            // 
            // LblExpiryDateHead
            // 
            this.LblExpiryDateHead.AutoSize = true;
            this.LblExpiryDateHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblExpiryDateHead.Location = new System.Drawing.Point(384, 87);
            this.LblExpiryDateHead.Name = "LblExpiryDateHead";
            this.LblExpiryDateHead.Size = new System.Drawing.Size(70, 14);
            this.LblExpiryDateHead.TabIndex = 8;
            this.LblExpiryDateHead.Text = "Expiry date:";
            this.LblExpiryDateHead.Visible = false;
            // 
            // LblRestrictedHead
            // 
            this.LblRestrictedHead.AutoSize = true;
            this.LblRestrictedHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblRestrictedHead.Location = new System.Drawing.Point(384, 113);
            this.LblRestrictedHead.Name = "LblRestrictedHead";
            this.LblRestrictedHead.Size = new System.Drawing.Size(67, 14);
            this.LblRestrictedHead.TabIndex = 9;
            this.LblRestrictedHead.Text = "Restricted:";
            // 
            // LblTagsHead
            // 
            this.LblTagsHead.AutoSize = true;
            this.LblTagsHead.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblTagsHead.Location = new System.Drawing.Point(384, 138);
            this.LblTagsHead.Name = "LblTagsHead";
            this.LblTagsHead.Size = new System.Drawing.Size(37, 14);
            this.LblTagsHead.TabIndex = 10;
            this.LblTagsHead.Text = "Tags:";
            // 
            // LblTitle
            // 
            this.LblTitle.AutoEllipsis = true;
            this.LblTitle.Location = new System.Drawing.Point(192, 61);
            this.LblTitle.Name = "LblTitle";
            this.LblTitle.Size = new System.Drawing.Size(176, 13);
            this.LblTitle.TabIndex = 11;
            this.LblTitle.Text = "Title";
            // 
            // LblFileName
            // 
            this.LblFileName.AutoEllipsis = true;
            this.LblFileName.Location = new System.Drawing.Point(192, 87);
            this.LblFileName.Name = "LblFileName";
            this.LblFileName.Size = new System.Drawing.Size(176, 13);
            this.LblFileName.TabIndex = 12;
            this.LblFileName.Text = "File name";
            // 
            // LblFileType
            // 
            this.LblFileType.AutoEllipsis = true;
            this.LblFileType.Location = new System.Drawing.Point(192, 113);
            this.LblFileType.Name = "LblFileType";
            this.LblFileType.Size = new System.Drawing.Size(176, 13);
            this.LblFileType.TabIndex = 13;
            this.LblFileType.Text = "File type";
            // 
            // LblCategory
            // 
            this.LblCategory.AutoEllipsis = true;
            this.LblCategory.Location = new System.Drawing.Point(192, 138);
            this.LblCategory.Name = "LblCategory";
            this.LblCategory.Size = new System.Drawing.Size(176, 13);
            this.LblCategory.TabIndex = 14;
            this.LblCategory.Text = "Category";
            // 
            // LblDescription
            // 
            this.LblDescription.AutoEllipsis = true;
            this.LblDescription.Location = new System.Drawing.Point(105, 190);
            this.LblDescription.Name = "LblDescription";
            this.LblDescription.Size = new System.Drawing.Size(555, 60);
            this.LblDescription.TabIndex = 15;
            this.LblDescription.Text = "Description";
            // 
            // LblDatePublished
            // 
            this.LblDatePublished.AutoEllipsis = true;
            this.LblDatePublished.Location = new System.Drawing.Point(484, 61);
            this.LblDatePublished.Name = "LblDatePublished";
            this.LblDatePublished.Size = new System.Drawing.Size(176, 13);
            this.LblDatePublished.TabIndex = 17;
            this.LblDatePublished.Text = "Date Published";
            // 
            // LblExpiryDate
            // 
            this.LblExpiryDate.AutoEllipsis = true;
            this.LblExpiryDate.Location = new System.Drawing.Point(484, 87);
            this.LblExpiryDate.Name = "LblExpiryDate";
            this.LblExpiryDate.Size = new System.Drawing.Size(176, 13);
            this.LblExpiryDate.TabIndex = 18;
            this.LblExpiryDate.Text = "Expiry Date";
            this.LblExpiryDate.Visible = false;
            // 
            // LblRestricted
            // 
            this.LblRestricted.AutoEllipsis = true;
            this.LblRestricted.Location = new System.Drawing.Point(484, 113);
            this.LblRestricted.Name = "LblRestricted";
            this.LblRestricted.Size = new System.Drawing.Size(176, 13);
            this.LblRestricted.TabIndex = 19;
            this.LblRestricted.Text = "Restricted";
            // 
            // LblTags
            // 
            this.LblTags.AutoEllipsis = true;
            this.LblTags.Location = new System.Drawing.Point(484, 138);
            this.LblTags.Name = "LblTags";
            this.LblTags.Size = new System.Drawing.Size(176, 49);
            this.LblTags.TabIndex = 20;
            this.LblTags.Text = "Tags";
            // 
            // EdtURL
            // 
            this.EdtURL.BackColor = System.Drawing.Color.White;
            this.EdtURL.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.EdtURL.Location = new System.Drawing.Point(192, 30);
            this.EdtURL.Multiline = true;
            this.EdtURL.Name = "EdtURL";
            this.EdtURL.ReadOnly = true;
            this.EdtURL.Size = new System.Drawing.Size(468, 28);
            this.EdtURL.TabIndex = 21;
            this.EdtURL.Text = "URL";
            // 
            // PnlCloser
            // 
            this.PnlCloser.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.PnlCloser.Controls.Add(this.BtnForward);
            this.PnlCloser.Controls.Add(this.BtnBack);
            this.PnlCloser.Controls.Add(this.BtnClose);
            this.PnlCloser.Dock = System.Windows.Forms.DockStyle.Top;
            this.PnlCloser.Location = new System.Drawing.Point(0, 0);
            this.PnlCloser.Name = "PnlCloser";
            this.PnlCloser.Size = new System.Drawing.Size(681, 23);
            this.PnlCloser.TabIndex = 22;
            // 
            // BtnForward
            // 
            this.BtnForward.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnForward.Enabled = false;
            this.BtnForward.FlatAppearance.BorderSize = 0;
            this.BtnForward.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnForward.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnForward.Image = ((System.Drawing.Image)(resources.GetObject("BtnForward.Image")));
            this.BtnForward.Location = new System.Drawing.Point(640, 1);
            this.BtnForward.Name = "BtnForward";
            this.BtnForward.Size = new System.Drawing.Size(19, 21);
            this.BtnForward.TabIndex = 2;
            this.BtnForward.UseVisualStyleBackColor = true;
            this.BtnForward.Click += new System.EventHandler(this.BtnForward_Click);
            // 
            // BtnBack
            // 
            this.BtnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnBack.Enabled = false;
            this.BtnBack.FlatAppearance.BorderSize = 0;
            this.BtnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnBack.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnBack.Image = ((System.Drawing.Image)(resources.GetObject("BtnBack.Image")));
            this.BtnBack.Location = new System.Drawing.Point(620, 1);
            this.BtnBack.Name = "BtnBack";
            this.BtnBack.Size = new System.Drawing.Size(19, 21);
            this.BtnBack.TabIndex = 1;
            this.BtnBack.UseVisualStyleBackColor = true;
            this.BtnBack.Click += new System.EventHandler(this.BtnBack_Click);
            // 
            // BtnClose
            // 
            this.BtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnClose.FlatAppearance.BorderSize = 0;
            this.BtnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnClose.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnClose.Image = ((System.Drawing.Image)(resources.GetObject("BtnClose.Image")));
            this.BtnClose.Location = new System.Drawing.Point(660, 1);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(19, 21);
            this.BtnClose.TabIndex = 0;
            this.BtnClose.UseVisualStyleBackColor = true;
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // SummaryViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.PnlCloser);
            this.Controls.Add(this.EdtURL);
            this.Controls.Add(this.LblTags);
            this.Controls.Add(this.LblRestricted);
            this.Controls.Add(this.LblExpiryDate);
            this.Controls.Add(this.LblDatePublished);
            this.Controls.Add(this.LblDescription);
            this.Controls.Add(this.LblCategory);
            this.Controls.Add(this.LblFileType);
            this.Controls.Add(this.LblFileName);
            this.Controls.Add(this.LblTitle);
            this.Controls.Add(this.LblTagsHead);
            this.Controls.Add(this.LblRestrictedHead);
            this.Controls.Add(this.LblExpiryDateHead);
            this.Controls.Add(this.LblDatePublishedHead);
            this.Controls.Add(this.LblURLHead);
            this.Controls.Add(this.LblDescriptionHead);
            this.Controls.Add(this.LblcategoryHead);
            this.Controls.Add(this.LblFileTypeHead);
            this.Controls.Add(this.LblFileNameHead);
            this.Controls.Add(this.LblTitleHead);
            this.Controls.Add(this.ImgAvatar);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SummaryViewer";
            this.Size = new System.Drawing.Size(681, 267);
            ((System.ComponentModel.ISupportInitialize)(this.ImgAvatar)).EndInit();
            this.PnlCloser.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox ImgAvatar;
        private System.Windows.Forms.Label LblTitleHead;
        private System.Windows.Forms.Label LblFileNameHead;
        private System.Windows.Forms.Label LblFileTypeHead;
        private System.Windows.Forms.Label LblcategoryHead;
        private System.Windows.Forms.Label LblDescriptionHead;
        private System.Windows.Forms.Label LblURLHead;
        private System.Windows.Forms.Label LblDatePublishedHead;
        private System.Windows.Forms.Label LblExpiryDateHead;
        private System.Windows.Forms.Label LblRestrictedHead;
        private System.Windows.Forms.Label LblTagsHead;
        private System.Windows.Forms.Label LblTitle;
        private System.Windows.Forms.Label LblFileName;
        private System.Windows.Forms.Label LblFileType;
        private System.Windows.Forms.Label LblCategory;
        private System.Windows.Forms.Label LblDescription;
        private System.Windows.Forms.Label LblDatePublished;
        private System.Windows.Forms.Label LblExpiryDate;
        private System.Windows.Forms.Label LblRestricted;
        private System.Windows.Forms.Label LblTags;
        private System.Windows.Forms.TextBox EdtURL;
        private System.Windows.Forms.Panel PnlCloser;
        private System.Windows.Forms.Button BtnClose;
        private System.Windows.Forms.Button BtnForward;
        private System.Windows.Forms.Button BtnBack;
    }
}
