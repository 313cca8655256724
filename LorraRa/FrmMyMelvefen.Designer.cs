namespace LorraRa
{
    partial class FrmMyMelvefen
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMyMelvefen));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "Sample rider on Wistler.MP4",
            "EggPlant to 720 drop in",
            "http://sampleuser.example/2525.melvefen",
            "MP4 Video",
            "1st Feb 2007",
            "2nd Mar 2007"}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "Nokia.MP4",
            "Nokia 9230 unblocking",
            "http://Sampleuser.example/46464.melvefen",
            "Document",
            "unpublished",
            "-"}, -1);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.LblUserName = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblTotal = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.publishNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.logOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gotoWebsiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ControlMyMelvefen = new System.Windows.Forms.TabControl();
            this.PgeFiles = new System.Windows.Forms.TabPage();
            this.SpContFiles = new System.Windows.Forms.SplitContainer();
            this.VwrContentSummary = new SummaryViewer.SummaryViewer();
            this.PgeAdverts = new System.Windows.Forms.TabPage();
            this.SpContAdverts = new System.Windows.Forms.SplitContainer();
            this.PnlAdvertSummary = new Gui.DividerPanel.DividerPanel();
            this.VwrSummary = new SummaryViewer.SummaryViewer();
            this.StrpToolButtons = new System.Windows.Forms.ToolStrip();
            this.BtnAddNewPublish = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.BtnEditPublication = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDeletePublication = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.BtnEmail = new System.Windows.Forms.ToolStripButton();
            this.BtnPublishPublication = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.BtnUnPublishPublication = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.BtnPreviewPane = new System.Windows.Forms.ToolStripButton();
            this.lvSharedFiles = new SI.Controls.LvSort();
            this.ClmFileName = new System.Windows.Forms.ColumnHeader();
            this.ClmTitle = new System.Windows.Forms.ColumnHeader();
            this.ClmURL = new System.Windows.Forms.ColumnHeader();
            this.ClmType = new System.Windows.Forms.ColumnHeader();
            this.ClmDatePublished = new System.Windows.Forms.ColumnHeader();
            this.lvAdverts = new SI.Controls.LvSort();
            this.ClmAdvFileName = new System.Windows.Forms.ColumnHeader();
            this.ClmAdvTitle = new System.Windows.Forms.ColumnHeader();
            this.ClmAdvURL = new System.Windows.Forms.ColumnHeader();
            this.ClmAdvType = new System.Windows.Forms.ColumnHeader();
            this.ClmAdvDatePublished = new System.Windows.Forms.ColumnHeader();
            this.ClmExpiry = new System.Windows.Forms.ColumnHeader();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.ControlMyMelvefen.SuspendLayout();
            this.PgeFiles.SuspendLayout();
            this.SpContFiles.Panel1.SuspendLayout();
            this.SpContFiles.Panel2.SuspendLayout();
            this.SpContFiles.SuspendLayout();
            this.PgeAdverts.SuspendLayout();
            this.SpContAdverts.Panel1.SuspendLayout();
            this.SpContAdverts.Panel2.SuspendLayout();
            this.SpContAdverts.SuspendLayout();
            this.PnlAdvertSummary.SuspendLayout();
            this.StrpToolButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LblUserName,
            this.LblTotal});
            this.statusStrip1.Location = new System.Drawing.Point(0, 434);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(692, 22);
            this.statusStrip1.TabIndex = 6;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // LblUserName
            // 
            this.LblUserName.Name = "LblUserName";
            this.LblUserName.Size = new System.Drawing.Size(69, 17);
            this.LblUserName.Text = "Hello Zaphod";
            // 
            // LblTotal
            // 
            this.LblTotal.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.LblTotal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.LblTotal.Name = "LblTotal";
            this.LblTotal.Size = new System.Drawing.Size(608, 17);
            this.LblTotal.Spring = true;
            this.LblTotal.Text = "You have 0 Published Files";
            this.LblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.moreToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip1.Size = new System.Drawing.Size(692, 24);
            this.menuStrip1.TabIndex = 7;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.publishNowToolStripMenuItem,
            this.toolStripMenuItem1,
            this.logOutToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // publishNowToolStripMenuItem
            // 
            this.publishNowToolStripMenuItem.Name = "publishNowToolStripMenuItem";
            this.publishNowToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.publishNowToolStripMenuItem.Text = "&Publish now";
            this.publishNowToolStripMenuItem.Click += new System.EventHandler(this.publishNowToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(138, 6);
            // 
            // logOutToolStripMenuItem
            // 
            this.logOutToolStripMenuItem.Name = "logOutToolStripMenuItem";
            this.logOutToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.logOutToolStripMenuItem.Text = "&Log out";
            this.logOutToolStripMenuItem.Click += new System.EventHandler(this.logOutToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(141, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // moreToolStripMenuItem
            // 
            this.moreToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem});
            this.moreToolStripMenuItem.Name = "moreToolStripMenuItem";
            this.moreToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.moreToolStripMenuItem.Text = "&More";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.settingsToolStripMenuItem.Text = "&Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkForUpdatesToolStripMenuItem,
            this.gotoWebsiteToolStripMenuItem,
            this.toolStripMenuItem2,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "&Check for Updates";
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // 
            // gotoWebsiteToolStripMenuItem
            // 
            this.gotoWebsiteToolStripMenuItem.Name = "gotoWebsiteToolStripMenuItem";
            this.gotoWebsiteToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.gotoWebsiteToolStripMenuItem.Text = "&Goto Website ->";
            this.gotoWebsiteToolStripMenuItem.Click += new System.EventHandler(this.gotoWebsiteToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(171, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(174, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // ControlMyMelvefen
            // 
            this.ControlMyMelvefen.Controls.Add(this.PgeFiles);
            this.ControlMyMelvefen.Controls.Add(this.PgeAdverts);
            this.ControlMyMelvefen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ControlMyMelvefen.ItemSize = new System.Drawing.Size(80, 19);
            this.ControlMyMelvefen.Location = new System.Drawing.Point(0, 49);
            this.ControlMyMelvefen.Margin = new System.Windows.Forms.Padding(0);
            this.ControlMyMelvefen.Name = "ControlMyMelvefen";
            this.ControlMyMelvefen.Padding = new System.Drawing.Point(0, 0);
            this.ControlMyMelvefen.SelectedIndex = 0;
            this.ControlMyMelvefen.Size = new System.Drawing.Size(692, 385);
            this.ControlMyMelvefen.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.ControlMyMelvefen.TabIndex = 8;
            this.ControlMyMelvefen.SelectedIndexChanged += new System.EventHandler(this.ControlMyMelvefen_SelectedIndexChanged);
            // 
            // PgeFiles
            // 
            this.PgeFiles.Controls.Add(this.SpContFiles);
            this.PgeFiles.Location = new System.Drawing.Point(4, 23);
            this.PgeFiles.Margin = new System.Windows.Forms.Padding(0);
            this.PgeFiles.Name = "PgeFiles";
            this.PgeFiles.Padding = new System.Windows.Forms.Padding(3);
            this.PgeFiles.Size = new System.Drawing.Size(684, 358);
            this.PgeFiles.TabIndex = 0;
            this.PgeFiles.Text = "Files";
            this.PgeFiles.UseVisualStyleBackColor = true;
            // 
            // SpContFiles
            // 
            this.SpContFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SpContFiles.Location = new System.Drawing.Point(3, 3);
            this.SpContFiles.Margin = new System.Windows.Forms.Padding(0);
            this.SpContFiles.Name = "SpContFiles";
            this.SpContFiles.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SpContFiles.Panel1
            // 
            this.SpContFiles.Panel1.Controls.Add(this.lvSharedFiles);
            this.SpContFiles.Panel1MinSize = 100;
            // 
            // SpContFiles.Panel2
            // 
            this.SpContFiles.Panel2.Controls.Add(this.VwrContentSummary);
            this.SpContFiles.Panel2MinSize = 100;
            this.SpContFiles.Size = new System.Drawing.Size(678, 352);
            this.SpContFiles.SplitterDistance = 180;
            this.SpContFiles.TabIndex = 11;
            this.SpContFiles.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SpContFiles_SplitterMoved);
            // 
            // VwrContentSummary
            // 
            this.VwrContentSummary.AutoSize = true;
            this.VwrContentSummary.BackButtonEnabled = false;
            this.VwrContentSummary.BackColor = System.Drawing.Color.White;
            this.VwrContentSummary.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.VwrContentSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.VwrContentSummary.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VwrContentSummary.ForwardButtonEnabled = false;
            this.VwrContentSummary.Location = new System.Drawing.Point(0, 0);
            this.VwrContentSummary.Name = "VwrContentSummary";
            this.VwrContentSummary.Size = new System.Drawing.Size(678, 254);
            this.VwrContentSummary.TabIndex = 1;
            this.VwrContentSummary.URLPath = "";
            this.VwrContentSummary.BackButtonClick += new SummaryViewer.SummaryViewer.DoClickDelegate(this.VwrContentSummary_BackButtonClick);
            this.VwrContentSummary.ForwardButtonClick += new SummaryViewer.SummaryViewer.DoClickDelegate(this.VwrContentSummary_ForwardButtonClick);
            this.VwrContentSummary.CloseButtonClick += new SummaryViewer.SummaryViewer.DoClickDelegate(this.VwrContentSummary_CloseButtonClick);
            // 
            // PgeAdverts
            // 
            this.PgeAdverts.Controls.Add(this.SpContAdverts);
            this.PgeAdverts.Location = new System.Drawing.Point(4, 23);
            this.PgeAdverts.Name = "PgeAdverts";
            this.PgeAdverts.Padding = new System.Windows.Forms.Padding(3);
            this.PgeAdverts.Size = new System.Drawing.Size(684, 358);
            this.PgeAdverts.TabIndex = 1;
            this.PgeAdverts.Text = "Adverts";
            this.PgeAdverts.UseVisualStyleBackColor = true;
            // 
            // SpContAdverts
            // 
            this.SpContAdverts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SpContAdverts.Location = new System.Drawing.Point(3, 3);
            this.SpContAdverts.Name = "SpContAdverts";
            this.SpContAdverts.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SpContAdverts.Panel1
            // 
            this.SpContAdverts.Panel1.Controls.Add(this.lvAdverts);
            this.SpContAdverts.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.SpContAdverts.Panel1MinSize = 100;
            // 
            // SpContAdverts.Panel2
            // 
            this.SpContAdverts.Panel2.Controls.Add(this.PnlAdvertSummary);
            this.SpContAdverts.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.SpContAdverts.Panel2MinSize = 100;
            this.SpContAdverts.Size = new System.Drawing.Size(678, 352);
            this.SpContAdverts.SplitterDistance = 180;
            this.SpContAdverts.TabIndex = 11;
            // 
            // PnlAdvertSummary
            // 
            this.PnlAdvertSummary.AutoScroll = true;
            this.PnlAdvertSummary.BackColor = System.Drawing.Color.White;
            this.PnlAdvertSummary.Border3DStyle = System.Windows.Forms.Border3DStyle.Adjust;
            this.PnlAdvertSummary.BorderSide = System.Windows.Forms.Border3DSide.Top;
            this.PnlAdvertSummary.Controls.Add(this.VwrSummary);
            this.PnlAdvertSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PnlAdvertSummary.Location = new System.Drawing.Point(0, 0);
            this.PnlAdvertSummary.Name = "PnlAdvertSummary";
            this.PnlAdvertSummary.Size = new System.Drawing.Size(678, 168);
            this.PnlAdvertSummary.TabIndex = 11;
            // 
            // VwrSummary
            // 
            this.VwrSummary.BackButtonEnabled = false;
            this.VwrSummary.BackColor = System.Drawing.Color.White;
            this.VwrSummary.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.VwrSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.VwrSummary.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VwrSummary.ForwardButtonEnabled = false;
            this.VwrSummary.Location = new System.Drawing.Point(0, 0);
            this.VwrSummary.Name = "VwrSummary";
            this.VwrSummary.Size = new System.Drawing.Size(661, 220);
            this.VwrSummary.TabIndex = 4;
            this.VwrSummary.URLPath = "";
            this.VwrSummary.BackButtonClick += new SummaryViewer.SummaryViewer.DoClickDelegate(this.VwrSummary_BackButtonClick);
            this.VwrSummary.ForwardButtonClick += new SummaryViewer.SummaryViewer.DoClickDelegate(this.VwrSummary_ForwardButtonClick);
            this.VwrSummary.CloseButtonClick += new SummaryViewer.SummaryViewer.DoClickDelegate(this.VwrSummary_CloseButtonClick);
            // 
            // StrpToolButtons
            // 
            this.StrpToolButtons.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.StrpToolButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.StrpToolButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.BtnAddNewPublish,
            this.toolStripSeparator1,
            this.BtnEditPublication,
            this.toolStripSeparator2,
            this.btnDeletePublication,
            this.toolStripSeparator3,
            this.BtnEmail,
            this.BtnPublishPublication,
            this.toolStripSeparator4,
            this.toolStripSeparator5,
            this.BtnUnPublishPublication,
            this.toolStripSeparator6,
            this.BtnPreviewPane});
            this.StrpToolButtons.Location = new System.Drawing.Point(0, 24);
            this.StrpToolButtons.Name = "StrpToolButtons";
            this.StrpToolButtons.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.StrpToolButtons.Size = new System.Drawing.Size(692, 25);
            this.StrpToolButtons.TabIndex = 15;
            this.StrpToolButtons.Text = "toolStrip1";
            // 
            // BtnAddNewPublish
            // 
            this.BtnAddNewPublish.Image = ((System.Drawing.Image)(resources.GetObject("BtnAddNewPublish.Image")));
            this.BtnAddNewPublish.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnAddNewPublish.Name = "BtnAddNewPublish";
            this.BtnAddNewPublish.Size = new System.Drawing.Size(48, 22);
            this.BtnAddNewPublish.Text = "New";
            this.BtnAddNewPublish.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // BtnEditPublication
            // 
            this.BtnEditPublication.Enabled = false;
            this.BtnEditPublication.Image = ((System.Drawing.Image)(resources.GetObject("BtnEditPublication.Image")));
            this.BtnEditPublication.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnEditPublication.Name = "BtnEditPublication";
            this.BtnEditPublication.Size = new System.Drawing.Size(45, 22);
            this.BtnEditPublication.Text = "Edit";
            this.BtnEditPublication.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnDeletePublication
            // 
            this.btnDeletePublication.Enabled = false;
            this.btnDeletePublication.Image = ((System.Drawing.Image)(resources.GetObject("btnDeletePublication.Image")));
            this.btnDeletePublication.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeletePublication.Name = "btnDeletePublication";
            this.btnDeletePublication.Size = new System.Drawing.Size(58, 22);
            this.btnDeletePublication.Text = "Delete";
            this.btnDeletePublication.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // BtnEmail
            // 
            this.BtnEmail.Enabled = false;
            this.BtnEmail.Image = ((System.Drawing.Image)(resources.GetObject("BtnEmail.Image")));
            this.BtnEmail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnEmail.Name = "BtnEmail";
            this.BtnEmail.Size = new System.Drawing.Size(51, 22);
            this.BtnEmail.Text = "Email";
            this.BtnEmail.Click += new System.EventHandler(this.BtnEmail_Click);
            // 
            // BtnPublishPublication
            // 
            this.BtnPublishPublication.Enabled = false;
            this.BtnPublishPublication.Image = ((System.Drawing.Image)(resources.GetObject("BtnPublishPublication.Image")));
            this.BtnPublishPublication.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnPublishPublication.Name = "BtnPublishPublication";
            this.BtnPublishPublication.Size = new System.Drawing.Size(60, 22);
            this.BtnPublishPublication.Tag = "Publish";
            this.BtnPublishPublication.Text = "Publish";
            this.BtnPublishPublication.Click += new System.EventHandler(this.BtnPublish_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // BtnUnPublishPublication
            // 
            this.BtnUnPublishPublication.Enabled = false;
            this.BtnUnPublishPublication.Image = ((System.Drawing.Image)(resources.GetObject("BtnUnPublishPublication.Image")));
            this.BtnUnPublishPublication.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnUnPublishPublication.Name = "BtnUnPublishPublication";
            this.BtnUnPublishPublication.Size = new System.Drawing.Size(73, 22);
            this.BtnUnPublishPublication.Tag = "UnPublish";
            this.BtnUnPublishPublication.Text = "Unpublish";
            this.BtnUnPublishPublication.Click += new System.EventHandler(this.BtnPublish_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // BtnPreviewPane
            // 
            this.BtnPreviewPane.Checked = true;
            this.BtnPreviewPane.CheckState = System.Windows.Forms.CheckState.Checked;
            this.BtnPreviewPane.Enabled = false;
            this.BtnPreviewPane.Image = ((System.Drawing.Image)(resources.GetObject("BtnPreviewPane.Image")));
            this.BtnPreviewPane.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.BtnPreviewPane.Name = "BtnPreviewPane";
            this.BtnPreviewPane.Size = new System.Drawing.Size(92, 22);
            this.BtnPreviewPane.Text = "Preview Pane";
            this.BtnPreviewPane.Click += new System.EventHandler(this.BtnPreviewPane_Click);
            // 
            // lvSharedFiles
            // 
            this.lvSharedFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ClmFileName,
            this.ClmTitle,
            this.ClmURL,
            this.ClmType,
            this.ClmDatePublished});
            this.lvSharedFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvSharedFiles.FixedStringForLastItem = null;
            this.lvSharedFiles.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvSharedFiles.FullRowSelect = true;
            this.lvSharedFiles.HideSelection = false;
            this.lvSharedFiles.LabelWrap = false;
            this.lvSharedFiles.Location = new System.Drawing.Point(0, 0);
            this.lvSharedFiles.MultiSelect = false;
            this.lvSharedFiles.Name = "lvSharedFiles";
            this.lvSharedFiles.Order = System.Windows.Forms.SortOrder.None;
            this.lvSharedFiles.OwnerDraw = true;
            this.lvSharedFiles.ShowGroups = false;
            this.lvSharedFiles.Size = new System.Drawing.Size(678, 180);
            this.lvSharedFiles.SortColumn = 0;
            this.lvSharedFiles.TabIndex = 3;
            this.lvSharedFiles.Tag = "Content";
            this.lvSharedFiles.UseCompatibleStateImageBehavior = false;
            this.lvSharedFiles.View = System.Windows.Forms.View.Details;
            this.lvSharedFiles.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lvSharedFiles_DrawItem);
            this.lvSharedFiles.SelectedIndexChanged += new System.EventHandler(this.lvSharedFiles_SelectedIndexChanged);
            this.lvSharedFiles.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lvSharedFiles_DrawSubItem);
            this.lvSharedFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvAdverts_ColumnClick);
            this.lvSharedFiles.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvSharedFiles_MouseMove);
            this.lvSharedFiles.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lvSharedFiles_DrawColumnHeader);
            // 
            // ClmFileName
            // 
            this.ClmFileName.Text = "Name";
            this.ClmFileName.Width = 120;
            // 
            // ClmTitle
            // 
            this.ClmTitle.Text = "Title";
            this.ClmTitle.Width = 180;
            // 
            // ClmURL
            // 
            this.ClmURL.Text = "URL";
            this.ClmURL.Width = 184;
            // 
            // ClmType
            // 
            this.ClmType.Text = "Category";
            this.ClmType.Width = 90;
            // 
            // ClmDatePublished
            // 
            this.ClmDatePublished.Text = "Date Published";
            this.ClmDatePublished.Width = 100;
            // 
            // lvAdverts
            // 
            this.lvAdverts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ClmAdvFileName,
            this.ClmAdvTitle,
            this.ClmAdvURL,
            this.ClmAdvType,
            this.ClmAdvDatePublished,
            this.ClmExpiry});
            this.lvAdverts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAdverts.FixedStringForLastItem = null;
            this.lvAdverts.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvAdverts.FullRowSelect = true;
            this.lvAdverts.HideSelection = false;
            this.lvAdverts.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.lvAdverts.Location = new System.Drawing.Point(0, 0);
            this.lvAdverts.MultiSelect = false;
            this.lvAdverts.Name = "lvAdverts";
            this.lvAdverts.Order = System.Windows.Forms.SortOrder.None;
            this.lvAdverts.OwnerDraw = true;
            this.lvAdverts.ShowGroups = false;
            this.lvAdverts.Size = new System.Drawing.Size(678, 180);
            this.lvAdverts.SortColumn = 0;
            this.lvAdverts.TabIndex = 3;
            this.lvAdverts.Tag = "Adverts";
            this.lvAdverts.UseCompatibleStateImageBehavior = false;
            this.lvAdverts.View = System.Windows.Forms.View.Details;
            this.lvAdverts.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lvSharedFiles_DrawItem);
            this.lvAdverts.SelectedIndexChanged += new System.EventHandler(this.lvSharedFiles_SelectedIndexChanged);
            this.lvAdverts.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lvSharedFiles_DrawSubItem);
            this.lvAdverts.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvAdverts_ColumnClick);
            this.lvAdverts.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvSharedFiles_MouseMove);
            this.lvAdverts.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lvSharedFiles_DrawColumnHeader);
            // 
            // ClmAdvFileName
            // 
            this.ClmAdvFileName.Text = "Name";
            this.ClmAdvFileName.Width = 150;
            // 
            // ClmAdvTitle
            // 
            this.ClmAdvTitle.Text = "Title";
            this.ClmAdvTitle.Width = 200;
            // 
            // ClmAdvURL
            // 
            this.ClmAdvURL.Text = "URL";
            this.ClmAdvURL.Width = 200;
            // 
            // ClmAdvType
            // 
            this.ClmAdvType.Text = "Category";
            this.ClmAdvType.Width = 100;
            // 
            // ClmAdvDatePublished
            // 
            this.ClmAdvDatePublished.Text = "Date Published";
            this.ClmAdvDatePublished.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ClmAdvDatePublished.Width = 100;
            // 
            // ClmExpiry
            // 
            this.ClmExpiry.Text = "Expiry Date";
            this.ClmExpiry.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ClmExpiry.Width = 100;
            // 
            // FrmMyMelvefen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 456);
            this.Controls.Add(this.ControlMyMelvefen);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.StrpToolButtons);
            this.Controls.Add(this.menuStrip1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "FrmMyMelvefen";
            this.Text = "melvefen - My published files";
            this.Shown += new System.EventHandler(this.FrmMyMelvefen_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMyMelvefen_FormClosing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmMyMelvefen_KeyUp);
            this.Load += new System.EventHandler(this.FrmMyMelvefen_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ControlMyMelvefen.ResumeLayout(false);
            this.PgeFiles.ResumeLayout(false);
            this.SpContFiles.Panel1.ResumeLayout(false);
            this.SpContFiles.Panel2.ResumeLayout(false);
            this.SpContFiles.Panel2.PerformLayout();
            this.SpContFiles.ResumeLayout(false);
            this.PgeAdverts.ResumeLayout(false);
            this.SpContAdverts.Panel1.ResumeLayout(false);
            this.SpContAdverts.Panel2.ResumeLayout(false);
            this.SpContAdverts.ResumeLayout(false);
            this.PnlAdvertSummary.ResumeLayout(false);
            this.StrpToolButtons.ResumeLayout(false);
            this.StrpToolButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel LblUserName;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        public System.Windows.Forms.TabControl ControlMyMelvefen;
        public System.Windows.Forms.TabPage PgeFiles;
        public System.Windows.Forms.TabPage PgeAdverts;
        private System.Windows.Forms.ToolStrip StrpToolButtons;
        private System.Windows.Forms.ToolStripButton BtnAddNewPublish;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton BtnEditPublication;
        private System.Windows.Forms.ToolStripButton btnDeletePublication;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton BtnPublishPublication;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton BtnUnPublishPublication;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton BtnPreviewPane;
        private System.Windows.Forms.ToolStripButton BtnEmail;
        private System.Windows.Forms.SplitContainer SpContFiles;
        private SI.Controls.LvSort lvSharedFiles;
        private System.Windows.Forms.ColumnHeader ClmFileName;
        private System.Windows.Forms.ColumnHeader ClmTitle;
        private System.Windows.Forms.ColumnHeader ClmURL;
        private System.Windows.Forms.ColumnHeader ClmType;
        private System.Windows.Forms.ColumnHeader ClmDatePublished;
        private System.Windows.Forms.SplitContainer SpContAdverts;
        private SI.Controls.LvSort lvAdverts;
        private System.Windows.Forms.ColumnHeader ClmAdvFileName;
        private System.Windows.Forms.ColumnHeader ClmAdvTitle;
        private System.Windows.Forms.ColumnHeader ClmAdvURL;
        private System.Windows.Forms.ColumnHeader ClmAdvType;
        private System.Windows.Forms.ColumnHeader ClmAdvDatePublished;
        private System.Windows.Forms.ColumnHeader ClmExpiry;
        private Gui.DividerPanel.DividerPanel PnlAdvertSummary;
        private SummaryViewer.SummaryViewer VwrSummary;
        private SummaryViewer.SummaryViewer VwrContentSummary;
        private System.Windows.Forms.ToolStripMenuItem publishNowToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem logOutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moreToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem gotoWebsiteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel LblTotal;
    }
}
