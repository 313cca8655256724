/*
 * Runs a tray-resident publisher that signs a user in to a web service, keeps that user's
 * published items in a local data file, and walks them through a five-page wizard to publish a new
 * file or advert or to edit an existing one. Publish requests from the tray menu, the My Melvefen
 * window and registered window messages from other local processes all go into one queue,
 * _PublishList. PublishNext takes the head and opens the wizard, and closing the wizard starts the
 * next item, with PublishingInProgress keeping one wizard open at a time. A successful login
 * creates the publisher, loads the per-user list, starts the connection manager, the sync and
 * update timers and the access point, and DoLogOut takes these down again. Authorisation errors
 * reported by the service are classified on a background thread, and some of them force a logout
 * back on the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;
using System.Threading;
using System.Drawing;

using Microsoft.Win32;

using Melvefen.Serialization;

using Melvefen.Client.Settings;

using Melvefen.Logging;
using Melvefen.WebServices;
using Melvefen.WebServices.Exceptions;
using CyleRia.AccessPoint;
using Melvefen.Communications;
using Melvefen.Interop;
using Melvefen.Published;

namespace LorraRa
{
    /// <summary>
    /// The form starts minimized and hidden and lives mainly as the tray icon and as the receiver
    /// of registered window messages. It becomes visible only while the publishing wizard is open.
    /// </summary>
    public class FrmPublishing : Form
    {
		/// <summary>
		/// ShowMyMelvefen uses this delegate to call itself again through Invoke when it is reached
		/// from a thread other than the UI thread.
		/// </summary>
		private delegate void ShowMyMelvefenDelegate();

		private const string constFormTitle = "Melvefen Publish & Share";

		/// <summary>
		/// This is the screen position of the cursor when the drag started. Form_MouseMove
		/// subtracts it from the current cursor position to get the drag offset.
		/// </summary>
		private Point mouseStartingPosition;
		/// <summary>
		/// This is true from the moment a wizard or its file dialog is about to open until the
		/// wizard is closed or the dialog is cancelled. Every enqueue path checks it before calling
		/// PublishNext, and the tray menu disables Publish and Log Out while it is set.
		/// </summary>
		private bool PublishingInProgress = false;
		/// <summary>
		/// The constructor replaces this with the Environment setting. The value picks the name of
		/// the local data file at login and decides whether the environment is appended to the user
		/// name sent in reply to WM_CURRENTUSER.
		/// </summary>
		private string EnvironmentName = "LIVE";

		/// <summary>
		/// This is true only while DoLogIn is running, which includes the whole time its modal
		/// login dialog is open.
		/// </summary>
		private bool LogginInInProgess = false;

		private OpenFileDialog dlg = null;

		/// <summary>
		/// Form_MouseDown sets this and Form_MouseUp clears it. Form_MouseMove moves the form only
		/// while it is true.
		/// </summary>
		private bool formIsMoving = false;
		private Point formStartingLocation;
		/// <summary>
		/// Distance in pixels within which a dragged edge snaps to the working area edge.
		/// </summary>
		private int snapRange = 30;

		/// <summary>
		/// OnLoginComplete creates and starts this timer on each successful login. Its tick runs a
		/// content sync.
		/// </summary>
		private System.Windows.Forms.Timer SychCheckTimer;
		/// <summary>
		/// OnLoginComplete creates this timer only when the stored update interval is not -1.
		/// </summary>
		private System.Windows.Forms.Timer UpdateCheckTimer;

        /// <summary>
        /// StartAccesspointGoodness creates the manager after login. DoLogOut takes it with
        /// Interlocked.Exchange, and Dispose releases it if it is still set.
        /// </summary>
        private AccessPointManager accessPointManager;
		/// <summary>
		/// This provider is handed to the manager. Its web service calls are suspended and resumed
		/// by ProcessAuthorisationErrors and DoErrorThread.
		/// </summary>
		private AccessPointListProvider accessPointListProvider;

		/// <summary>
		/// The constructor sets this to the executable's folder plus "Thumbs\", ending in a
		/// separator. Every thumbnail the form generates is written here.
		/// </summary>
		private string ThumbnailFolder = "";
		private bool _rememberuser;
		private bool _autologin;
		/// <summary>
		/// This comes from settings in the constructor and is passed to the My Melvefen window when
		/// it is created.
		/// </summary>
		private string urlPath = "";

		/// <summary>
		/// The default of 6 hours is replaced at login by the stored UpdateCheckInterval setting.
		/// </summary>
		private int UpdateCheckHours = 6;

		/// <summary>
		/// EstablishWizardScreens sets this to "Advert" or "Content". The finish handler copies it
		/// into the item's Type and ContentType.Type.
		/// </summary>
		private string CurrentMediaType = "";
		/// <summary>
		/// Holds the work queue: "" for a file picked by dialog, a path string, or a PublishedFile
		/// to edit.
		/// </summary>
		List<object> _PublishList = new List<object>();
		bool _dblclicking = false;

		/// <summary>
		/// The logger is started in the constructor and stopped in FrmPublishing_FormClosed.
		/// </summary>
		DiskLogger diskLogger;
		private UserInstance instance;

	
		/// <summary>
		/// RegisterWindowMessage returns the same id in every process that registers the same name.
		/// These strings therefore form the contract with the other local programs and must not
		/// change on one side only.
		/// </summary>
		System.UInt32 WM_LOGIN = Melvefen.Interop.Interop.RegisterWindowMessage("Login".ToCharArray());
		/// <summary>
		/// WM_PUBLISH carries no data itself. WndProc reads the payload from the clipboard format
		/// "CF_IZIMIFILEFORMAT", and LParam selects between a single GUID and a file list.
		/// </summary>
		System.UInt32 WM_PUBLISH = Melvefen.Interop.Interop.RegisterWindowMessage("PublishFile".ToCharArray());
		System.UInt32 WM_GETFILES = Melvefen.Interop.Interop.RegisterWindowMessage("GetFiles".ToCharArray());
		System.UInt32 WM_PUBLISHNEXT = Melvefen.Interop.Interop.RegisterWindowMessage("PublishNext".ToCharArray());
		/// <summary>
		/// When WndProc receives WM_CURRENTUSER, it places the user name on the clipboard and sends
		/// the same message back to the window handle given in LParam.
		/// </summary>
		System.UInt32 WM_CURRENTUSER = Melvefen.Interop.Interop.RegisterWindowMessage("CurrentUser".ToCharArray());
		/// <summary>
		/// This stays "" until OnLoginComplete builds the per-user path. LoadPublishedFiles treats
		/// "" as no file and starts an empty list.
		/// </summary>
		private string PublishedDataFile = "";

		/// <summary>
		/// This is the full path of the file being published. It is set by the file dialog, by a
		/// queued path or by an edited item, and the finish handler reads its size and name from
		/// it.
		/// </summary>
		string PublishFileName = "";
		/// <summary>
		/// An empty value means there is no thumbnail. That value is stored as an item's
		/// Thumbnailpath, and the default embedded image is shown.
		/// </summary>
		string ThumbnailFileName = "";
		/// <summary>
		/// True means a Close really exits. ShowApp clears it so that closing the wizard only hides
		/// it.
		/// </summary>
		bool AppExiting = true;

		/// <summary>
		/// Only one About window exists at a time. FrmAbout_FormClosed clears the field so the next
		/// request creates a new window.
		/// </summary>
		AboutForm aboutfrm = null;
		/// <summary>
		/// Only one Settings window exists at a time. FrmSettings_FormClosed clears the field.
		/// </summary>
		SettingsForm settingsfrm = null;

		/// <summary>
		/// SetLoggedIn fetches this list from the publisher at login. The finish handler searches
		/// it for the ADULT or ALL rating by description.
		/// </summary>
		Melvefen.Published.ContentRatingList _contentratinglist = null;
		/// <summary>
		/// This is the service's full category list, which also holds the type of each category.
		/// The file and advert lists are built from it, and ShowApp(pf) searches it by ID.
		/// </summary>
		Melvefen.Published.ContentTypeList _contenttypelist = null;
		/// <summary>
		/// These are the categories whose Type is "Advert", copied behind a "Select one..."
		/// placeholder. This list is bound to the category combo for adverts.
		/// </summary>
		Melvefen.Published.ContentTypeList _adverttypelist = null;
		/// <summary>
		/// These are the categories whose Type is "Content", copied behind the same placeholder.
		/// This list is bound to the combo for files.
		/// </summary>
		Melvefen.Published.ContentTypeList _filetypelist = null;

		/// <summary>
		/// Atom added at login and deleted at logout.
		/// </summary>
		private UInt16 Atom;

		/// <summary>
		/// The port is read from user settings in FrmPublishing_Load and is chosen at random the
		/// first time. It is sent with the login and given to the connection manager.
		/// </summary>
		private int listenport;
        private bool LoggedIn = false;
        /// <summary>
        /// FrmPublishing_Load creates this once. Load also uses a non-null value to tell that it
        /// has already run, and every login and logout goes through this object.
        /// </summary>
        private AuthorisationObject authobj = null;
		/// <summary>
		/// The location GUID is loaded or created in FrmPublishing_Load, and it is sent with the
		/// login and stored on new items.
		/// </summary>
		private System.Guid locationID = System.Guid.Empty;
		/// <summary>
		/// OnLoginComplete creates the connection manager with the listen port. DoLogOut closes its
		/// connections.
		/// </summary>
		private Melvefen.Communications.ConnectionManager _connections = null;
		/// <summary>
		/// This list object is shared by reference with the connection manager and the My Melvefen
		/// window. Replacing it with a new object in LoadPublishedFiles is done before either of
		/// them receives it.
		/// </summary>
		private Melvefen.Published.PublishedFileList _PublishedFiles;
		
		/// <summary>
		/// This is null for a new publish and holds the item being edited after ShowApp(pf). It
		/// decides which branch the finish handler takes.
		/// </summary>
		private Melvefen.Published.PublishedFile _EditingFile = null;

		
		/// <summary>
		/// This holds the only My Melvefen window. MelvefenFormClose sets it back to null when that
		/// window closes.
		/// </summary>
		private FrmMyMelvefen MelvefenForm = null;
        /// <summary>
        /// This is non-null while the login dialog exists. CloseLoginForm clears it, and DoLogIn
        /// only brings the dialog forward while it is set.
        /// </summary>
        private FrmLogin LoginForm = null;
		/// <summary>
		/// This is non-null only between SetLoggedIn(true) and SetLoggedIn(false). Sync, publish,
		/// update and delete calls go through it.
		/// </summary>
		private PublishServiceObject _Publisher = null;

		#region Form Controls

		/// <summary>
		/// Components holds the tray icon and its context menu, so disposing the container also
		/// takes the icon out of the tray.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // The access point manager is released here as well, in case logout never ran.
                if (accessPointManager != null)
                {
                    accessPointManager.Dispose();
                    accessPointManager = null;
                }
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
		private Gui.Wizard.Wizard WzdPublishing;
		private System.Windows.Forms.NotifyIcon TrayNotifyIcon;
		private System.Windows.Forms.ContextMenuStrip MnuPopup;
		private System.Windows.Forms.ToolStripMenuItem Mnu_MyPublishedFiles;
		private System.Windows.Forms.ToolStripMenuItem Mnu_Publish_Now;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem mnu_LogOut;
		private System.Windows.Forms.ToolStripMenuItem Mnu_Exit;
		private System.Windows.Forms.ToolStripSeparator Mnu_Sep;
		private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem myAccountToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem Mnu_Settings;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem aboutMelvefenToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator MnuSep1;
		private System.Windows.Forms.ToolStripMenuItem MnuLogIn;
		private Gui.Wizard.WizardPage PgeSelectFile;
		private System.Windows.Forms.Panel PnlHeader;
		private System.Windows.Forms.Button BtnbrowseFile;
		private Gui.Wizard.WizardPage PgeTags;
		private System.Windows.Forms.Panel PnlTagsHeader;
		private Gui.Wizard.WizardPage PgeDetails;
		private System.Windows.Forms.Panel PnlDetailsHeader;
		private Gui.Wizard.WizardPage PgeSelectCategory;
		private System.Windows.Forms.Panel PnlcategoryHeader;
		private System.Windows.Forms.Label LblSelectCategory;
		private System.Windows.Forms.Label LblProvideDetails;
		private System.Windows.Forms.Label LblProvideTags;
		private System.Windows.Forms.Label LblTags2;
		private System.Windows.Forms.TextBox EdtTitle;
		private System.Windows.Forms.Label LblTitle;
		private System.Windows.Forms.TextBox EdtDescription;
		private System.Windows.Forms.Label LblDescription;
		private System.Windows.Forms.TextBox edtTags;
		private System.Windows.Forms.Label LblTagsRequired;
		private System.Windows.Forms.ListBox lbTags;
		private System.Windows.Forms.Label LblKeywords;
		private System.Windows.Forms.Button btnDeleteTag;
		private System.Windows.Forms.Button BtnAddTags;
		private System.Windows.Forms.ComboBox Cmbo_Categories;
		private System.Windows.Forms.Label LblCategory;
		private System.Windows.Forms.TextBox EdtFilePath;
		private System.Windows.Forms.Label LblPublishaFile;
		private System.Windows.Forms.Label lblFileLocation;
		private System.Windows.Forms.Label LblMaxNameChars;
		private System.Windows.Forms.Label LblMaxLengthDescription;
		private Gui.Wizard.WizardPage PgeTypeSelect;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label LblAdvertExplain;
		private System.Windows.Forms.Label LblFileExplain;
		private System.Windows.Forms.RadioButton RadAdvert;
		private System.Windows.Forms.RadioButton RadFiles;
		private System.Windows.Forms.Label lblSelectType;
		private System.Windows.Forms.Label LblThumbnail;
		private System.Windows.Forms.Button BtnBrowseAvatar;
		private System.Windows.Forms.PictureBox ImgAvatar;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.PictureBox pictureBox6;
		private System.Windows.Forms.CheckBox ChkConfirmRights;
		private System.Windows.Forms.CheckBox Chk_Restricted;
		private System.Windows.Forms.Button BtnClear;


		/// <summary>
		/// The wizard's page order comes from Pages.AddRange: select file, choose type, choose
		/// category, details, then tags, and only the tags page has IsFinishPage set. The details
		/// page wires both CloseFromNext and CloseFromBack to PgeDetails_CloseFromBack, so leaving
		/// it either way restores the wizard's default button. The tray double-click and the "My
		/// published files" menu item share one handler, and the category combo starts with a
		/// single "Select one..." item at index 0.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPublishing));
			this.WzdPublishing = new Gui.Wizard.Wizard();
			this.PgeDetails = new Gui.Wizard.WizardPage();
			this.BtnClear = new System.Windows.Forms.Button();
			this.LblProvideDetails = new System.Windows.Forms.Label();
			this.panel5 = new System.Windows.Forms.Panel();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.LblThumbnail = new System.Windows.Forms.Label();
			this.BtnBrowseAvatar = new System.Windows.Forms.Button();
			this.ImgAvatar = new System.Windows.Forms.PictureBox();
			this.LblMaxNameChars = new System.Windows.Forms.Label();
			this.LblMaxLengthDescription = new System.Windows.Forms.Label();
			this.EdtTitle = new System.Windows.Forms.TextBox();
			this.LblTitle = new System.Windows.Forms.Label();
			this.EdtDescription = new System.Windows.Forms.TextBox();
			this.LblDescription = new System.Windows.Forms.Label();
			this.PnlDetailsHeader = new System.Windows.Forms.Panel();
			this.PgeSelectCategory = new Gui.Wizard.WizardPage();
			this.LblSelectCategory = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.Cmbo_Categories = new System.Windows.Forms.ComboBox();
			this.LblCategory = new System.Windows.Forms.Label();
			this.PnlcategoryHeader = new System.Windows.Forms.Panel();
			this.PgeTypeSelect = new Gui.Wizard.WizardPage();
			this.lblSelectType = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.LblAdvertExplain = new System.Windows.Forms.Label();
			this.LblFileExplain = new System.Windows.Forms.Label();
			this.RadAdvert = new System.Windows.Forms.RadioButton();
			this.RadFiles = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.PgeSelectFile = new Gui.Wizard.WizardPage();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.LblPublishaFile = new System.Windows.Forms.Label();
			this.lblFileLocation = new System.Windows.Forms.Label();
			this.EdtFilePath = new System.Windows.Forms.TextBox();
			this.BtnbrowseFile = new System.Windows.Forms.Button();
			this.PnlHeader = new System.Windows.Forms.Panel();
			this.PgeTags = new Gui.Wizard.WizardPage();
			this.LblProvideTags = new System.Windows.Forms.Label();
			this.ChkConfirmRights = new System.Windows.Forms.CheckBox();
			this.Chk_Restricted = new System.Windows.Forms.CheckBox();
			this.panel6 = new System.Windows.Forms.Panel();
			this.pictureBox6 = new System.Windows.Forms.PictureBox();
			this.btnDeleteTag = new System.Windows.Forms.Button();
			this.BtnAddTags = new System.Windows.Forms.Button();
			this.lbTags = new System.Windows.Forms.ListBox();
			this.LblKeywords = new System.Windows.Forms.Label();
			this.edtTags = new System.Windows.Forms.TextBox();
			this.LblTagsRequired = new System.Windows.Forms.Label();
			this.LblTags2 = new System.Windows.Forms.Label();
			this.PnlTagsHeader = new System.Windows.Forms.Panel();
			this.TrayNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.MnuPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.Mnu_Publish_Now = new System.Windows.Forms.ToolStripMenuItem();
			this.MnuLogIn = new System.Windows.Forms.ToolStripMenuItem();
			this.Mnu_MyPublishedFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.Mnu_Sep = new System.Windows.Forms.ToolStripSeparator();
			this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.Mnu_Settings = new System.Windows.Forms.ToolStripMenuItem();
			this.MnuSep1 = new System.Windows.Forms.ToolStripSeparator();
			this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutMelvefenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnu_LogOut = new System.Windows.Forms.ToolStripMenuItem();
			this.Mnu_Exit = new System.Windows.Forms.ToolStripMenuItem();
			this.myAccountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.WzdPublishing.SuspendLayout();
			this.PgeDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ImgAvatar)).BeginInit();
			this.PgeSelectCategory.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			this.PgeTypeSelect.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.PgeSelectFile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.PgeTags.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
			this.MnuPopup.SuspendLayout();
			this.SuspendLayout();
			// 
			// WzdPublishing
			// 
			this.WzdPublishing.BackColor = System.Drawing.Color.White;
			this.WzdPublishing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.WzdPublishing.Controls.Add(this.PgeTags);
			this.WzdPublishing.Controls.Add(this.PgeDetails);
			this.WzdPublishing.Controls.Add(this.PgeSelectCategory);
			this.WzdPublishing.Controls.Add(this.PgeTypeSelect);
			this.WzdPublishing.Controls.Add(this.PgeSelectFile);
			this.WzdPublishing.Dock = System.Windows.Forms.DockStyle.Fill;
			this.WzdPublishing.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.WzdPublishing.ForeColor = System.Drawing.SystemColors.ControlText;
			this.WzdPublishing.Location = new System.Drawing.Point(0, 0);
			this.WzdPublishing.Name = "WzdPublishing";
			this.WzdPublishing.Pages.AddRange(new Gui.Wizard.WizardPage[] {
            this.PgeSelectFile,
            this.PgeTypeSelect,
            this.PgeSelectCategory,
            this.PgeDetails,
            this.PgeTags});
			this.WzdPublishing.Size = new System.Drawing.Size(543, 381);
			this.WzdPublishing.TabIndex = 10;
			this.WzdPublishing.TabStop = false;
			this.WzdPublishing.Load += new System.EventHandler(this.WzdPublishing_Load);
			// 
			// PgeDetails
			// 
			this.PgeDetails.Controls.Add(this.BtnClear);
			this.PgeDetails.Controls.Add(this.LblProvideDetails);
			this.PgeDetails.Controls.Add(this.panel5);
			this.PgeDetails.Controls.Add(this.pictureBox5);
			this.PgeDetails.Controls.Add(this.LblThumbnail);
			this.PgeDetails.Controls.Add(this.BtnBrowseAvatar);
			this.PgeDetails.Controls.Add(this.ImgAvatar);
			this.PgeDetails.Controls.Add(this.LblMaxNameChars);
			this.PgeDetails.Controls.Add(this.LblMaxLengthDescription);
			this.PgeDetails.Controls.Add(this.EdtTitle);
			this.PgeDetails.Controls.Add(this.LblTitle);
			this.PgeDetails.Controls.Add(this.EdtDescription);
			this.PgeDetails.Controls.Add(this.LblDescription);
			this.PgeDetails.Controls.Add(this.PnlDetailsHeader);
			this.PgeDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PgeDetails.IsFinishPage = false;
			this.PgeDetails.Location = new System.Drawing.Point(0, 0);
			this.PgeDetails.Name = "PgeDetails";
			this.PgeDetails.Size = new System.Drawing.Size(543, 333);
			this.PgeDetails.TabIndex = 6;
			this.PgeDetails.CloseFromNext += new Gui.Wizard.PageEventHandler(this.PgeDetails_CloseFromBack);
			this.PgeDetails.CloseFromBack += new Gui.Wizard.PageEventHandler(this.PgeDetails_CloseFromBack);
			this.PgeDetails.ShowFromBack += new System.EventHandler(this.PgeDetails_Show);
			this.PgeDetails.ShowFromNext += new System.EventHandler(this.PgeDetails_Show);
			// 
			// BtnClear
			// 
			this.BtnClear.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.BtnClear.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.BtnClear.FlatAppearance.BorderSize = 12;
			this.BtnClear.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.BtnClear.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
			this.BtnClear.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.BtnClear.ForeColor = System.Drawing.SystemColors.ControlText;
			this.BtnClear.Location = new System.Drawing.Point(238, 278);
			this.BtnClear.Name = "BtnClear";
			this.BtnClear.Size = new System.Drawing.Size(73, 21);
			this.BtnClear.TabIndex = 3;
			this.BtnClear.Text = "Clear";
			this.BtnClear.UseVisualStyleBackColor = false;
			this.BtnClear.Click += new System.EventHandler(this.BtnClear_Click);
			// 
			// LblProvideDetails
			// 
			this.LblProvideDetails.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
			this.LblProvideDetails.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.LblProvideDetails.Location = new System.Drawing.Point(158, 44);
			this.LblProvideDetails.Name = "LblProvideDetails";
			this.LblProvideDetails.Size = new System.Drawing.Size(378, 29);
			this.LblProvideDetails.TabIndex = 4;
			this.LblProvideDetails.Text = "Describe the content of your advert";
			// 
			// panel5
			// 
			this.panel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
			this.panel5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel5.Location = new System.Drawing.Point(126, 50);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(1, 261);
			this.panel5.TabIndex = 205;
			// 
			// pictureBox5
			// 
			this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
			this.pictureBox5.Location = new System.Drawing.Point(15, 50);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(76, 180);
			this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox5.TabIndex = 204;
			this.pictureBox5.TabStop = false;
			// 
			// LblThumbnail
			// 
			this.LblThumbnail.AutoSize = true;
			this.LblThumbnail.Location = new System.Drawing.Point(162, 233);
			this.LblThumbnail.Name = "LblThumbnail";
			this.LblThumbnail.Size = new System.Drawing.Size(104, 13);
			this.LblThumbnail.TabIndex = 32;
			this.LblThumbnail.Text = "Thumbnail (optional)";
			// 
			// BtnBrowseAvatar
			// 
			this.BtnBrowseAvatar.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.BtnBrowseAvatar.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.BtnBrowseAvatar.FlatAppearance.BorderSize = 12;
			this.BtnBrowseAvatar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.BtnBrowseAvatar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
			this.BtnBrowseAvatar.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.BtnBrowseAvatar.ForeColor = System.Drawing.SystemColors.ControlText;
			this.BtnBrowseAvatar.Location = new System.Drawing.Point(238, 251);
			this.BtnBrowseAvatar.Name = "BtnBrowseAvatar";
			this.BtnBrowseAvatar.Size = new System.Drawing.Size(73, 21);
			this.BtnBrowseAvatar.TabIndex = 2;
			this.BtnBrowseAvatar.Text = "Change it...";
			this.BtnBrowseAvatar.UseVisualStyleBackColor = false;
			this.BtnBrowseAvatar.Click += new System.EventHandler(this.BtnBrowseAvatar_Click);
			// 
			// ImgAvatar
			// 
			this.ImgAvatar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ImgAvatar.Image = global::LorraRa.Properties.Resources.content;
			this.ImgAvatar.Location = new System.Drawing.Point(162, 251);
			this.ImgAvatar.Name = "ImgAvatar";
			this.ImgAvatar.Size = new System.Drawing.Size(70, 65);
			this.ImgAvatar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.ImgAvatar.TabIndex = 30;
			this.ImgAvatar.TabStop = false;
			// 
			// LblMaxNameChars
			// 
			this.LblMaxNameChars.AutoSize = true;
			this.LblMaxNameChars.ForeColor = System.Drawing.SystemColors.ControlText;
			this.LblMaxNameChars.Location = new System.Drawing.Point(407, 88);
			this.LblMaxNameChars.Name = "LblMaxNameChars";
			this.LblMaxNameChars.Size = new System.Drawing.Size(104, 13);
			this.LblMaxNameChars.TabIndex = 23;
			this.LblMaxNameChars.Text = "(Max 50 characters)";
			// 
			// LblMaxLengthDescription
			// 
			this.LblMaxLengthDescription.AutoSize = true;
			this.LblMaxLengthDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			this.LblMaxLengthDescription.Location = new System.Drawing.Point(401, 138);
			this.LblMaxLengthDescription.Name = "LblMaxLengthDescription";
			this.LblMaxLengthDescription.Size = new System.Drawing.Size(110, 13);
			this.LblMaxLengthDescription.TabIndex = 22;
			this.LblMaxLengthDescription.Text = "(Max 500 characters)";
			this.LblMaxLengthDescription.Click += new System.EventHandler(this.LblMaxLengthDescription_Click);
			// 
			// EdtTitle
			// 
			this.EdtTitle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.EdtTitle.Location = new System.Drawing.Point(162, 106);
			this.EdtTitle.MaxLength = 50;
			this.EdtTitle.Name = "EdtTitle";
			this.EdtTitle.Size = new System.Drawing.Size(364, 21);
			this.EdtTitle.TabIndex = 0;
			this.EdtTitle.Enter += new System.EventHandler(this.EdtTitle_Enter);
			this.EdtTitle.Leave += new System.EventHandler(this.EdtTitle_Leave);
			this.EdtTitle.TextChanged += new System.EventHandler(this.EdtTitle_TextChanged);
			// 
			// LblTitle
			// 
			this.LblTitle.AutoSize = true;
			this.LblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.LblTitle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.LblTitle.Location = new System.Drawing.Point(162, 88);
			this.LblTitle.Name = "LblTitle";
			this.LblTitle.Size = new System.Drawing.Size(89, 13);
			this.LblTitle.TabIndex = 21;
			this.LblTitle.Text = "Name: (required)";
			// 
			// EdtDescription
			// 
			this.EdtDescription.AcceptsReturn = true;
			this.EdtDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			this.EdtDescription.Location = new System.Drawing.Point(162, 156);
			this.EdtDescription.MaxLength = 500;
			this.EdtDescription.Multiline = true;
			this.EdtDescription.Name = "EdtDescription";
			this.EdtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.EdtDescription.Size = new System.Drawing.Size(364, 64);
			this.EdtDescription.TabIndex = 1;
			this.EdtDescription.TextChanged += new System.EventHandler(this.EdtTitle_TextChanged);
			// 
			// LblDescription
			// 
			this.LblDescription.AutoSize = true;
			this.LblDescription.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.LblDescription.ForeColor = System.Drawing.SystemColors.ControlText;
			this.LblDescription.Location = new System.Drawing.Point(162, 138);
			this.LblDescription.Name = "LblDescription";
			this.LblDescription.Size = new System.Drawing.Size(109, 13);
			this.LblDescription.TabIndex = 2;
			this.LblDescription.Text = "Description (optional)";
			// 
			// PnlDetailsHeader
			// 
			this.PnlDetailsHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.PnlDetailsHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlDetailsHeader.Location = new System.Drawing.Point(0, 0);
			this.PnlDetailsHeader.Name = "PnlDetailsHeader";
			this.PnlDetailsHeader.Size = new System.Drawing.Size(543, 50);
			this.PnlDetailsHeader.TabIndex = 1;
			// 
			// PgeSelectCategory
			// 
			this.PgeSelectCategory.Controls.Add(this.LblSelectCategory);
			this.PgeSelectCategory.Controls.Add(this.panel4);
			this.PgeSelectCategory.Controls.Add(this.pictureBox4);
			this.PgeSelectCategory.Controls.Add(this.Cmbo_Categories);
			this.PgeSelectCategory.Controls.Add(this.LblCategory);
			this.PgeSelectCategory.Controls.Add(this.PnlcategoryHeader);
			this.PgeSelectCategory.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PgeSelectCategory.ForeColor = System.Drawing.SystemColors.ControlText;
			this.PgeSelectCategory.IsFinishPage = false;
			this.PgeSelectCategory.Location = new System.Drawing.Point(0, 0);
			this.PgeSelectCategory.Name = "PgeSelectCategory";
			this.PgeSelectCategory.Size = new System.Drawing.Size(543, 333);
			this.PgeSelectCategory.TabIndex = 5;
			this.PgeSelectCategory.ShowFromBack += new System.EventHandler(this.PgeSelectCategory_Show);
			this.PgeSelectCategory.ShowFromNext += new System.EventHandler(this.PgeSelectCategory_ShowFromNext);
			// 
			// LblSelectCategory
			// 
			this.LblSelectCategory.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
			this.LblSelectCategory.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.LblSelectCategory.Location = new System.Drawing.Point(158, 44);
			this.LblSelectCategory.Name = "LblSelectCategory";
			this.LblSelectCategory.Size = new System.Drawing.Size(349, 44);
			this.LblSelectCategory.TabIndex = 4;
			this.LblSelectCategory.Text = "Select a category for your advert";
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
			this.panel4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel4.Location = new System.Drawing.Point(126, 50);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(1, 261);
			this.panel4.TabIndex = 205;
			// 
			// pictureBox4
			// 
			this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
			this.pictureBox4.Location = new System.Drawing.Point(15, 50);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(76, 180);
			this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox4.TabIndex = 204;
			this.pictureBox4.TabStop = false;
			// 
			// Cmbo_Categories
			// 
			this.Cmbo_Categories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.Cmbo_Categories.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Cmbo_Categories.FormattingEnabled = true;
			this.Cmbo_Categories.Items.AddRange(new object[] {
            "Select one..."});
			this.Cmbo_Categories.Location = new System.Drawing.Point(162, 106);
			this.Cmbo_Categories.Name = "Cmbo_Categories";
			this.Cmbo_Categories.Size = new System.Drawing.Size(195, 21);
			this.Cmbo_Categories.TabIndex = 6;
			this.Cmbo_Categories.SelectedIndexChanged += new System.EventHandler(this.Cmbo_Categories_SelectedIndexChanged);
			// 
			// LblCategory
			// 
			this.LblCategory.AutoSize = true;
			this.LblCategory.ForeColor = System.Drawing.SystemColors.ControlText;
			this.LblCategory.Location = new System.Drawing.Point(162, 88);
			this.LblCategory.Name = "LblCategory";
			this.LblCategory.Size = new System.Drawing.Size(52, 13);
			this.LblCategory.TabIndex = 5;
			this.LblCategory.Text = "Category";
			// 
			// PnlcategoryHeader
			// 
			this.PnlcategoryHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.PnlcategoryHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlcategoryHeader.Location = new System.Drawing.Point(0, 0);
			this.PnlcategoryHeader.Name = "PnlcategoryHeader";
			this.PnlcategoryHeader.Size = new System.Drawing.Size(543, 50);
			this.PnlcategoryHeader.TabIndex = 1;
			// 
			// PgeTypeSelect
			// 
			this.PgeTypeSelect.Controls.Add(this.lblSelectType);
			this.PgeTypeSelect.Controls.Add(this.panel3);
			this.PgeTypeSelect.Controls.Add(this.pictureBox3);
			this.PgeTypeSelect.Controls.Add(this.LblAdvertExplain);
			this.PgeTypeSelect.Controls.Add(this.LblFileExplain);
			this.PgeTypeSelect.Controls.Add(this.RadAdvert);
			this.PgeTypeSelect.Controls.Add(this.RadFiles);
			this.PgeTypeSelect.Controls.Add(this.panel1);
			this.PgeTypeSelect.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PgeTypeSelect.IsFinishPage = false;
			this.PgeTypeSelect.Location = new System.Drawing.Point(0, 0);
			this.PgeTypeSelect.Name = "PgeTypeSelect";
			this.PgeTypeSelect.Size = new System.Drawing.Size(543, 333);
			this.PgeTypeSelect.TabIndex = 9;
			this.PgeTypeSelect.CloseFromNext += new Gui.Wizard.PageEventHandler(this.PgeTypeSelect_CloseFromNext);
			this.PgeTypeSelect.ShowFromBack += new System.EventHandler(this.PgeTypeSelect_ShowFromBack);
			this.PgeTypeSelect.ShowFromNext += new System.EventHandler(this.PgeTypeSelect_ShowFromNext);
			// 
			// lblSelectType
			// 
			this.lblSelectType.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSelectType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.lblSelectType.Location = new System.Drawing.Point(158, 44);
			this.lblSelectType.Name = "lblSelectType";
			this.lblSelectType.Size = new System.Drawing.Size(338, 39);
			this.lblSelectType.TabIndex = 33;
			this.lblSelectType.Text = "Select how you want to publish";
			this.lblSelectType.Click += new System.EventHandler(this.lblSelectType_Click);
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
			this.panel3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel3.Location = new System.Drawing.Point(126, 50);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(1, 261);
			this.panel3.TabIndex = 205;
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
			this.pictureBox3.Location = new System.Drawing.Point(15, 50);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(76, 180);
			this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox3.TabIndex = 204;
			this.pictureBox3.TabStop = false;
			// 
			// LblAdvertExplain
			// 
			this.LblAdvertExplain.Location = new System.Drawing.Point(180, 154);
			this.LblAdvertExplain.Name = "LblAdvertExplain";
			this.LblAdvertExplain.Size = new System.Drawing.Size(304, 17);
			this.LblAdvertExplain.TabIndex = 32;
			this.LblAdvertExplain.Text = "Publish a rich media advert. e.g. video, audio etc.";
			// 
			// LblFileExplain
			// 
			this.LblFileExplain.AutoSize = true;
			this.LblFileExplain.Location = new System.Drawing.Point(180, 106);
			this.LblFileExplain.Name = "LblFileExplain";
			this.LblFileExplain.Size = new System.Drawing.Size(225, 13);
			this.LblFileExplain.TabIndex = 31;
			this.LblFileExplain.Text = "Publish any file e.g. music, video, photos etc.";
			// 
			// RadAdvert
			// 
			this.RadAdvert.AutoSize = true;
			this.RadAdvert.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.RadAdvert.Location = new System.Drawing.Point(163, 134);
			this.RadAdvert.Name = "RadAdvert";
			this.RadAdvert.Size = new System.Drawing.Size(64, 17);
			this.RadAdvert.TabIndex = 1;
			this.RadAdvert.TabStop = true;
			this.RadAdvert.Text = "Advert";
			this.RadAdvert.UseVisualStyleBackColor = true;
			this.RadAdvert.CheckedChanged += new System.EventHandler(this.RadAdvert_CheckedChanged);
			// 
			// RadFiles
			// 
			this.RadFiles.AutoSize = true;
			this.RadFiles.Checked = true;
			this.RadFiles.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.RadFiles.Location = new System.Drawing.Point(163, 86);
			this.RadFiles.Name = "RadFiles";
			this.RadFiles.Size = new System.Drawing.Size(44, 17);
			this.RadFiles.TabIndex = 0;
			this.RadFiles.TabStop = true;
			this.RadFiles.Text = "File";
			this.RadFiles.UseVisualStyleBackColor = true;
			this.RadFiles.CheckedChanged += new System.EventHandler(this.RadAdvert_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(543, 50);
			this.panel1.TabIndex = 1;
			// 
			// PgeSelectFile
			// 
			this.PgeSelectFile.Controls.Add(this.pictureBox1);
			this.PgeSelectFile.Controls.Add(this.panel2);
			this.PgeSelectFile.Controls.Add(this.pictureBox2);
			this.PgeSelectFile.Controls.Add(this.LblPublishaFile);
			this.PgeSelectFile.Controls.Add(this.lblFileLocation);
			this.PgeSelectFile.Controls.Add(this.EdtFilePath);
			this.PgeSelectFile.Controls.Add(this.BtnbrowseFile);
			this.PgeSelectFile.Controls.Add(this.PnlHeader);
			this.PgeSelectFile.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PgeSelectFile.ForeColor = System.Drawing.SystemColors.ControlText;
			this.PgeSelectFile.IsFinishPage = false;
			this.PgeSelectFile.Location = new System.Drawing.Point(0, 0);
			this.PgeSelectFile.Name = "PgeSelectFile";
			this.PgeSelectFile.Size = new System.Drawing.Size(543, 333);
			this.PgeSelectFile.TabIndex = 0;
			this.PgeSelectFile.ShowFromBack += new System.EventHandler(this.PgeSelectFile_Show);
			this.PgeSelectFile.ShowFromNext += new System.EventHandler(this.PgeSelectFile_ShowFromNext);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(15, 50);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(76, 180);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
			this.panel2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel2.Location = new System.Drawing.Point(126, 50);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1, 261);
			this.panel2.TabIndex = 203;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(162, 50);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(347, 55);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox2.TabIndex = 202;
			this.pictureBox2.TabStop = false;
			// 
			// LblPublishaFile
			// 
			this.LblPublishaFile.AutoSize = true;
			this.LblPublishaFile.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.LblPublishaFile.Location = new System.Drawing.Point(162, 118);
			this.LblPublishaFile.Name = "LblPublishaFile";
			this.LblPublishaFile.Size = new System.Drawing.Size(175, 13);
			this.LblPublishaFile.TabIndex = 200;
			this.LblPublishaFile.Text = "Publish this file from your computer";
			// 
			// lblFileLocation
			// 
			this.lblFileLocation.AutoSize = true;
			this.lblFileLocation.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblFileLocation.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblFileLocation.Location = new System.Drawing.Point(162, 149);
			this.lblFileLocation.Name = "lblFileLocation";
			this.lblFileLocation.Size = new System.Drawing.Size(63, 13);
			this.lblFileLocation.TabIndex = 201;
			this.lblFileLocation.Text = "File location";
			// 
			// EdtFilePath
			// 
			this.EdtFilePath.BackColor = System.Drawing.SystemColors.Window;
			this.EdtFilePath.ForeColor = System.Drawing.SystemColors.ControlText;
			this.EdtFilePath.Location = new System.Drawing.Point(162, 167);
			this.EdtFilePath.Name = "EdtFilePath";
			this.EdtFilePath.ReadOnly = true;
			this.EdtFilePath.Size = new System.Drawing.Size(282, 21);
			this.EdtFilePath.TabIndex = 0;
			// 
			// BtnbrowseFile
			// 
			this.BtnbrowseFile.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.BtnbrowseFile.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.BtnbrowseFile.FlatAppearance.BorderSize = 12;
			this.BtnbrowseFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.BtnbrowseFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
			this.BtnbrowseFile.ForeColor = System.Drawing.SystemColors.ControlText;
			this.BtnbrowseFile.Location = new System.Drawing.Point(447, 167);
			this.BtnbrowseFile.Name = "BtnbrowseFile";
			this.BtnbrowseFile.Size = new System.Drawing.Size(73, 21);
			this.BtnbrowseFile.TabIndex = 1;
			this.BtnbrowseFile.Text = "Browse...";
			this.BtnbrowseFile.UseVisualStyleBackColor = false;
			this.BtnbrowseFile.Click += new System.EventHandler(this.BtnbrowseFile_Click);
			// 
			// PnlHeader
			// 
			this.PnlHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.PnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlHeader.Location = new System.Drawing.Point(0, 0);
			this.PnlHeader.Name = "PnlHeader";
			this.PnlHeader.Size = new System.Drawing.Size(543, 50);
			this.PnlHeader.TabIndex = 0;
			// 
			// PgeTags
			// 
			this.PgeTags.Controls.Add(this.LblProvideTags);
			this.PgeTags.Controls.Add(this.ChkConfirmRights);
			this.PgeTags.Controls.Add(this.Chk_Restricted);
			this.PgeTags.Controls.Add(this.panel6);
			this.PgeTags.Controls.Add(this.pictureBox6);
			this.PgeTags.Controls.Add(this.btnDeleteTag);
			this.PgeTags.Controls.Add(this.BtnAddTags);
			this.PgeTags.Controls.Add(this.lbTags);
			this.PgeTags.Controls.Add(this.LblKeywords);
			this.PgeTags.Controls.Add(this.edtTags);
			this.PgeTags.Controls.Add(this.LblTagsRequired);
			this.PgeTags.Controls.Add(this.LblTags2);
			this.PgeTags.Controls.Add(this.PnlTagsHeader);
			this.PgeTags.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PgeTags.IsFinishPage = true;
			this.PgeTags.Location = new System.Drawing.Point(0, 0);
			this.PgeTags.Name = "PgeTags";
			this.PgeTags.Size = new System.Drawing.Size(543, 333);
			this.PgeTags.TabIndex = 7;
			this.PgeTags.CloseFromNext += new Gui.Wizard.PageEventHandler(this.PgeTags_CloseFromNext);
			this.PgeTags.CloseFromBack += new Gui.Wizard.PageEventHandler(this.PgeTags_CloseFromBack);
			this.PgeTags.ShowFromBack += new System.EventHandler(this.PgeTags_Show);
			this.PgeTags.ShowFromNext += new System.EventHandler(this.PgeTags_Show);
			// 
			// LblProvideTags
			// 
			this.LblProvideTags.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
			this.LblProvideTags.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
			this.LblProvideTags.Location = new System.Drawing.Point(158, 44);
			this.LblProvideTags.Name = "LblProvideTags";
			this.LblProvideTags.Size = new System.Drawing.Size(372, 36);
			this.LblProvideTags.TabIndex = 4;
			this.LblProvideTags.Text = "Provide one or more tags";
			// 
			// ChkConfirmRights
			// 
			this.ChkConfirmRights.AutoSize = true;
			this.ChkConfirmRights.Location = new System.Drawing.Point(162, 280);
			this.ChkConfirmRights.Name = "ChkConfirmRights";
			this.ChkConfirmRights.Size = new System.Drawing.Size(210, 17);
			this.ChkConfirmRights.TabIndex = 5;
			this.ChkConfirmRights.Text = "I have the right to publish this content";
			this.ChkConfirmRights.UseVisualStyleBackColor = true;
			this.ChkConfirmRights.CheckedChanged += new System.EventHandler(this.ChkConfirmRights_CheckedChanged);
			// 
			// Chk_Restricted
			// 
			this.Chk_Restricted.AutoSize = true;
			this.Chk_Restricted.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Chk_Restricted.Location = new System.Drawing.Point(162, 257);
			this.Chk_Restricted.Name = "Chk_Restricted";
			this.Chk_Restricted.Size = new System.Drawing.Size(159, 17);
			this.Chk_Restricted.TabIndex = 4;
			this.Chk_Restricted.Text = "Restricted / Mature content";
			this.Chk_Restricted.UseVisualStyleBackColor = true;
			// 
			// panel6
			// 
			this.panel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
			this.panel6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.panel6.Location = new System.Drawing.Point(126, 50);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(1, 261);
			this.panel6.TabIndex = 205;
			// 
			// pictureBox6
			// 
			this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
			this.pictureBox6.Location = new System.Drawing.Point(15, 50);
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.Size = new System.Drawing.Size(76, 180);
			this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox6.TabIndex = 204;
			this.pictureBox6.TabStop = false;
			// 
			// btnDeleteTag
			// 
			this.btnDeleteTag.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.btnDeleteTag.Enabled = false;
			this.btnDeleteTag.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.btnDeleteTag.FlatAppearance.BorderSize = 12;
			this.btnDeleteTag.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.btnDeleteTag.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
			this.btnDeleteTag.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btnDeleteTag.Location = new System.Drawing.Point(453, 186);
			this.btnDeleteTag.Name = "btnDeleteTag";
			this.btnDeleteTag.Size = new System.Drawing.Size(73, 21);
			this.btnDeleteTag.TabIndex = 3;
			this.btnDeleteTag.Text = "Remove";
			this.btnDeleteTag.UseVisualStyleBackColor = false;
			this.btnDeleteTag.Click += new System.EventHandler(this.btnDeleteTag_Click);
			// 
			// BtnAddTags
			// 
			this.BtnAddTags.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.BtnAddTags.Enabled = false;
			this.BtnAddTags.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.BtnAddTags.FlatAppearance.BorderSize = 12;
			this.BtnAddTags.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DimGray;
			this.BtnAddTags.FlatAppearance.MouseOverBackColor = System.Drawing.Color.DimGray;
			this.BtnAddTags.ForeColor = System.Drawing.SystemColors.ControlText;
			this.BtnAddTags.Location = new System.Drawing.Point(453, 134);
			this.BtnAddTags.Name = "BtnAddTags";
			this.BtnAddTags.Size = new System.Drawing.Size(73, 21);
			this.BtnAddTags.TabIndex = 1;
			this.BtnAddTags.Text = "Add";
			this.BtnAddTags.UseVisualStyleBackColor = false;
			this.BtnAddTags.Click += new System.EventHandler(this.BtnaddTag_Click);
			// 
			// lbTags
			// 
			this.lbTags.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lbTags.FormattingEnabled = true;
			this.lbTags.IntegralHeight = false;
			this.lbTags.Location = new System.Drawing.Point(162, 186);
			this.lbTags.Name = "lbTags";
			this.lbTags.ScrollAlwaysVisible = true;
			this.lbTags.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbTags.Size = new System.Drawing.Size(275, 57);
			this.lbTags.Sorted = true;
			this.lbTags.TabIndex = 2;
			this.lbTags.SelectedIndexChanged += new System.EventHandler(this.lbTags_SelectedIndexChanged);
			this.lbTags.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lbTags_KeyUp);
			// 
			// LblKeywords
			// 
			this.LblKeywords.AutoSize = true;
			this.LblKeywords.ForeColor = System.Drawing.SystemColors.ControlText;
			this.LblKeywords.Location = new System.Drawing.Point(162, 168);
			this.LblKeywords.Name = "LblKeywords";
			this.LblKeywords.Size = new System.Drawing.Size(76, 13);
			this.LblKeywords.TabIndex = 22;
			this.LblKeywords.Text = "Tags attached";
			// 
			// edtTags
			// 
			this.edtTags.ForeColor = System.Drawing.SystemColors.ControlText;
			this.edtTags.Location = new System.Drawing.Point(162, 134);
			this.edtTags.MaxLength = 100;
			this.edtTags.Name = "edtTags";
			this.edtTags.Size = new System.Drawing.Size(275, 21);
			this.edtTags.TabIndex = 0;
			this.edtTags.KeyUp += new System.Windows.Forms.KeyEventHandler(this.BtnaddsTag_KeyUp);
			this.edtTags.TextChanged += new System.EventHandler(this.edtTags_TextChanged_1);
			// 
			// LblTagsRequired
			// 
			this.LblTagsRequired.AutoSize = true;
			this.LblTagsRequired.ForeColor = System.Drawing.SystemColors.ControlText;
			this.LblTagsRequired.Location = new System.Drawing.Point(162, 116);
			this.LblTagsRequired.Name = "LblTagsRequired";
			this.LblTagsRequired.Size = new System.Drawing.Size(127, 13);
			this.LblTagsRequired.TabIndex = 13;
			this.LblTagsRequired.Text = "Tag (1 required, 30 max)";
			// 
			// LblTags2
			// 
			this.LblTags2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.LblTags2.Location = new System.Drawing.Point(162, 88);
			this.LblTags2.Name = "LblTags2";
			this.LblTags2.Size = new System.Drawing.Size(371, 23);
			this.LblTags2.TabIndex = 5;
			this.LblTags2.Text = "Seperate each tag with a comma e.g. Skyscraper, New York, Big Apple";
			// 
			// PnlTagsHeader
			// 
			this.PnlTagsHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.PnlTagsHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.PnlTagsHeader.Location = new System.Drawing.Point(0, 0);
			this.PnlTagsHeader.Name = "PnlTagsHeader";
			this.PnlTagsHeader.Size = new System.Drawing.Size(543, 50);
			this.PnlTagsHeader.TabIndex = 1;
			// 
			// TrayNotifyIcon
			// 
			this.TrayNotifyIcon.ContextMenuStrip = this.MnuPopup;
			this.TrayNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("TrayNotifyIcon.Icon")));
			this.TrayNotifyIcon.Text = "melvefen";
			this.TrayNotifyIcon.Visible = true;
			this.TrayNotifyIcon.Click += new System.EventHandler(this.TrayNotifyIcon_Click);
			this.TrayNotifyIcon.DoubleClick += new System.EventHandler(this.Mnu_MyPublishedFiles_DblClick);
			// 
			// MnuPopup
			// 
			this.MnuPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Mnu_Publish_Now,
            this.MnuLogIn,
            this.Mnu_MyPublishedFiles,
            this.Mnu_Sep,
            this.settingsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.mnu_LogOut,
            this.Mnu_Exit});
			this.MnuPopup.Name = "contextMenuStrip1";
			this.MnuPopup.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.MnuPopup.Size = new System.Drawing.Size(170, 148);
			this.MnuPopup.Opening += new System.ComponentModel.CancelEventHandler(this.MnuPopup_Opening);
			// 
			// Mnu_Publish_Now
			// 
			this.Mnu_Publish_Now.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Mnu_Publish_Now.Name = "Mnu_Publish_Now";
			this.Mnu_Publish_Now.Size = new System.Drawing.Size(169, 22);
			this.Mnu_Publish_Now.Text = "&Publish now";
			this.Mnu_Publish_Now.Visible = false;
			this.Mnu_Publish_Now.Click += new System.EventHandler(this.menu_App_Publish_File);
			// 
			// MnuLogIn
			// 
			this.MnuLogIn.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MnuLogIn.Name = "MnuLogIn";
			this.MnuLogIn.Size = new System.Drawing.Size(169, 22);
			this.MnuLogIn.Text = "Log in";
			this.MnuLogIn.Click += new System.EventHandler(this.MnuLogIn_Click);
			// 
			// Mnu_MyPublishedFiles
			// 
			this.Mnu_MyPublishedFiles.Name = "Mnu_MyPublishedFiles";
			this.Mnu_MyPublishedFiles.Size = new System.Drawing.Size(169, 22);
			this.Mnu_MyPublishedFiles.Text = "My published files";
			this.Mnu_MyPublishedFiles.Visible = false;
			this.Mnu_MyPublishedFiles.Click += new System.EventHandler(this.Mnu_MyPublishedFiles_DblClick);
			// 
			// Mnu_Sep
			// 
			this.Mnu_Sep.Name = "Mnu_Sep";
			this.Mnu_Sep.Size = new System.Drawing.Size(166, 6);
			// 
			// settingsToolStripMenuItem
			// 
			this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Mnu_Settings,
            this.MnuSep1,
            this.helpToolStripMenuItem1,
            this.aboutMelvefenToolStripMenuItem});
			this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
			this.settingsToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
			this.settingsToolStripMenuItem.Text = "&More";
			// 
			// Mnu_Settings
			// 
			this.Mnu_Settings.Name = "Mnu_Settings";
			this.Mnu_Settings.Size = new System.Drawing.Size(136, 22);
			this.Mnu_Settings.Text = "&Settings";
			this.Mnu_Settings.Visible = false;
			this.Mnu_Settings.Click += new System.EventHandler(this.Mnu_Settings_Click);
			// 
			// MnuSep1
			// 
			this.MnuSep1.Name = "MnuSep1";
			this.MnuSep1.Size = new System.Drawing.Size(133, 6);
			// 
			// helpToolStripMenuItem1
			// 
			this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
			this.helpToolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
			this.helpToolStripMenuItem1.Text = "&Help";
			this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
			// 
			// aboutMelvefenToolStripMenuItem
			// 
			this.aboutMelvefenToolStripMenuItem.Name = "aboutMelvefenToolStripMenuItem";
			this.aboutMelvefenToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
			this.aboutMelvefenToolStripMenuItem.Text = "About &melvefen";
			this.aboutMelvefenToolStripMenuItem.Click += new System.EventHandler(this.aboutMelvefenToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(166, 6);
			// 
			// mnu_LogOut
			// 
			this.mnu_LogOut.Name = "mnu_LogOut";
			this.mnu_LogOut.Size = new System.Drawing.Size(169, 22);
			this.mnu_LogOut.Text = "&Log Out";
			this.mnu_LogOut.Visible = false;
			this.mnu_LogOut.Click += new System.EventHandler(this.mnu_LogOut_Click);
			// 
			// Mnu_Exit
			// 
			this.Mnu_Exit.Name = "Mnu_Exit";
			this.Mnu_Exit.Size = new System.Drawing.Size(169, 22);
			this.Mnu_Exit.Text = "E&xit";
			this.Mnu_Exit.Click += new System.EventHandler(this.menu_App_Exit);
			// 
			// myAccountToolStripMenuItem
			// 
			this.myAccountToolStripMenuItem.Name = "myAccountToolStripMenuItem";
			this.myAccountToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.myAccountToolStripMenuItem.Text = "My Account";
			// 
			// settingsToolStripMenuItem1
			// 
			this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
			this.settingsToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
			this.settingsToolStripMenuItem1.Text = "Settings";
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.aboutToolStripMenuItem.Text = "About";
			// 
			// FrmPublishing
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(543, 381);
			this.Controls.Add(this.WzdPublishing);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmPublishing";
			this.ShowInTaskbar = false;
			this.Text = "melvefen Publisher";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmPublishing_FormClosing);
			this.Load += new System.EventHandler(this.FrmPublishing_Load);
			this.WzdPublishing.ResumeLayout(false);
			this.PgeDetails.ResumeLayout(false);
			this.PgeDetails.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ImgAvatar)).EndInit();
			this.PgeSelectCategory.ResumeLayout(false);
			this.PgeSelectCategory.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			this.PgeTypeSelect.ResumeLayout(false);
			this.PgeTypeSelect.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.PgeSelectFile.ResumeLayout(false);
			this.PgeSelectFile.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.PgeTags.ResumeLayout(false);
			this.PgeTags.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
			this.MnuPopup.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		/*
		 * Form Moving
		 */
		private void Form_MouseMove(object sender, MouseEventArgs e)
		{
			// While dragging, an edge within snapRange (30 px) of the working area snaps flush. On
			// a 1920-wide area with the form 543 wide, an X of 1360 puts the right edge at 1903,
			// which is 17 px away, so X becomes 1377.
			if (formIsMoving)
			{
				int differenceX;
				int differenceY;
				int newLocationX;
				int newLocationY;

				// Control.MousePosition is in screen coordinates. Because of that, the offset does
				// not change as the form itself moves under the cursor, which it would if mouse
				// coordinates relative to the control were used.
				differenceX = Control.MousePosition.X - mouseStartingPosition.X;
				differenceY = Control.MousePosition.Y - mouseStartingPosition.Y;

				newLocationX = formStartingLocation.X + differenceX;
				newLocationY = formStartingLocation.Y + differenceY;

				// The working area of the screen that holds most of the form is used. This
				// excludes the taskbar, so snapping against it keeps the form off the taskbar.
				Screen sc = Screen.FromControl(this);
				Rectangle wa = sc.WorkingArea;
				Point loc = wa.Location;
				Size sz = wa.Size;

				// The left and top checks run before the right and bottom ones. If the working
				// area is so narrow that both edges are in range, the right or bottom position
				// wins.
				if (Math.Abs(newLocationX - loc.X) < snapRange)
				{
					newLocationX = loc.X;
				}
				// For example, with the working area's top at 0, a new Y of 20 is within 30 px and
				// becomes 0, while a Y of 45 is left unchanged.
				if (Math.Abs(newLocationY - loc.Y) < snapRange)
				{
					newLocationY = loc.Y;
				}
				if (Math.Abs((newLocationX + this.Width) - (sz.Width + loc.X)) < snapRange)
				{
					newLocationX = sz.Width + loc.X - this.Width;
				}
				// With a working area 1040 high and the form 381 high, a Y of 640 puts the bottom
				// at 1021, which is 19 px from 1040, so Y becomes 659.
				if (Math.Abs((newLocationY+this.Height) - (sz.Height+loc.Y)) < snapRange)
				{
					newLocationY = sz.Height + loc.Y - this.Height;
				}

				this.Location = new Point(newLocationX, newLocationY);
			}
		}

		/*
		 * Form Moving
		 */
		private void Form_MouseUp(object sender, MouseEventArgs e)
		{
			formIsMoving = false;
		}

		/*
		 * Form Moving
		 */
		private void Form_MouseDown(object sender, MouseEventArgs e)
		{
				// Both starting points are captured together. Each later move adds the cursor's
				// total offset to the form's original location rather than adding step by step.
				formIsMoving = true;

				mouseStartingPosition = Control.MousePosition;
				formStartingLocation = this.Location;

		}

		/// <summary>
		/// Index 0 of the category list is the "Select one..." placeholder.
		/// </summary>
		private void ResetAll()
		{
			// Sending the wizard back to the first page comes first, so the field resets below
			// apply to pages that are no longer showing.
			this.WzdPublishing.BackTo(PgeSelectFile);

			EdtTitle.Text = "";
			EdtDescription.Text = "";
			edtTags.Text = "";
			btnDeleteTag.Enabled = false;
			lbTags.Items.Clear();
			// When the combo is bound to one of the category lists, index 0 is that list's "Select
			// one..." entry. Selecting it leaves Next disabled on the category page.
			Cmbo_Categories.SelectedIndex = 0;
			Chk_Restricted.Checked = false;
			ChkConfirmRights.Checked = false;
		}
        #endregion

  
		/// <summary>
		/// HideApp runs before InitializeComponent, and reading Handle forces the window to be
		/// created early, once it has its size (Mono keeps the size a minimized window was made
		/// with). UserInstance needs a handle before the form has been shown.
		/// </summary>
		public FrmPublishing()
		{
			// SystemEvents.PowerModeChanged is a static event. Subscribing ties this form to
			// system power notifications for as long as the process runs.
			SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

			HideApp();//For app start up

			InitializeComponent();

			instance = new UserInstance(this.Handle);

			SMcMaster.TabOrderManager a = new SMcMaster.TabOrderManager(this);
			a.SetTabOrder(SMcMaster.TabOrderManager.TabScheme.AcrossFirst);

			// The logger is started before settings are read, so anything logged during start-up
			// and login is written.
			this.diskLogger = new DiskLogger();
			this.diskLogger.Start();
			// FormClosed stops the access point manager and the logger once the form has really
			// closed, that is, after FormClosing has allowed it.
			this.FormClosed += new FormClosedEventHandler(FrmPublishing_FormClosed);
			this.Shown += new EventHandler(FrmPublishing_Shown);


			// The stored ApplicationPath is read with "" as the default, so a first run counts as
			// a moved executable and stores the current path.
			AppSettingsObject appSettings = new AppSettingsObject();
			string ApplicationPath = appSettings.Retrieve("Settings", "ApplicationPath", "");
			// The stored path is refreshed whenever the executable has moved, so later runs see
			// the current location.
			if (ApplicationPath == "" | ApplicationPath != Application.ExecutablePath)
			{
				appSettings.Store("Settings", "ApplicationPath", Application.ExecutablePath);
				ApplicationPath = Application.ExecutablePath;
			}

			// Only the folder is kept from here on. For example, "C:\App\LorraRa.exe" becomes
			// "C:\App".
			ApplicationPath = Path.GetDirectoryName(ApplicationPath);


			// A trailing separator is ensured so names can be appended directly. For example,
			// "C:\App" becomes "C:\App\" and the thumbnails go in "C:\App\Thumbs\".
			string lastChar;
			lastChar = ApplicationPath.Substring(ApplicationPath.Length - 1, 1);
			if (lastChar != Path.DirectorySeparatorChar.ToString())
			{
				ApplicationPath = ApplicationPath + Path.DirectorySeparatorChar;
			}

			this.ThumbnailFolder = ApplicationPath + "Thumbs\\";
			// Path.GetDirectoryName of a path that ends in a separator returns the folder itself.
			// "C:\App\Thumbs\" gives "C:\App\Thumbs", which is created on first run.
			if (!Directory.Exists(Path.GetDirectoryName(this.ThumbnailFolder)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(this.ThumbnailFolder));
			}
			

			LorraRa.Properties.Settings settings = LorraRa.Properties.Settings.Default;
			this.urlPath = settings.URLPath;
			// A missing Environment setting falls back to "LIVE", which selects the plain
			// PublishedFiles.dat name at login.
			if (settings.Environment != null)
			{
				this.EnvironmentName = settings.Environment;
			}
			else
			{
				this.EnvironmentName = "LIVE";
			}
		}

		/// <summary>
		/// Going into suspend logs the user out. The network session would not survive sleep.
		/// </summary>
		private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			// Only Suspend acts here. Resuming does not log the user back in, so the user must log
			// in again from the tray.
			if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
			{
				// With notKnown as the error, DoLogOut does not reopen the login dialog.
				DoLogOut(AuthorisationErrorType.notKnown);
			}
		}

		/// <summary>
		/// Load's HideApp comes before the window is first shown, and Mono maps it all the same
		/// once the events of its showing are handled: hiding it after them keeps it out of view.
		/// </summary>
		private void FrmPublishing_Shown(object sender, EventArgs e)
		{
			// BeginInvoke queues HideApp to run after the Shown handler has returned, rather than
			// calling it during the showing.
			this.BeginInvoke(new MethodInvoker(this.HideApp));
		}

		public void HideApp()
		{
			// The taskbar button is removed before the window is minimized and hidden, so the
			// window is not left behind as an empty taskbar entry.
			this.ShowInTaskbar = false;
			this.WindowState = FormWindowState.Minimized;
			this.Hide();
		}

		/// <summary>
		/// PublishingInProgress is set first so that queued items wait until this wizard closes.
		/// ResetAll sends the wizard back to the first page.
		/// </summary>
		public void ShowApp()
		{
			// ShowApp opens the wizard for a new file. PublishFileName must already hold the
			// chosen path.
			this.PublishingInProgress = true;
			this.AppExiting = false;
			// Clearing the editing item makes the finish handler create a new PublishedFile
			// instead of updating one.
			this._EditingFile = null;

			this.ShowInTaskbar = true;
			this.ResetAll();

			this.EdtFilePath.Text = this.PublishFileName;

			// A thumbnail is generated into ThumbnailFolder from the file being published, and the
			// name it returns is remembered for the new item.
			Melvefen.ImageProcessing.ThumbNailCreator tn = new Melvefen.ImageProcessing.ThumbNailCreator();
			tn.ThumbnailDirectory = this.ThumbnailFolder;
			this.ThumbnailFileName = tn.SaveImageAsThumbnail(Path.GetDirectoryName(this.PublishFileName), Path.GetFileName(this.PublishFileName), Path.GetExtension(this.PublishFileName));
			// An empty name means no thumbnail could be made from the file. The embedded content
			// image is shown instead.
			if (ThumbnailFileName != "")
			{
				this.ImgAvatar.Load(ThumbnailFileName);
			}
			else
			{
				System.Reflection.Assembly thisExe;
				thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				System.IO.Stream thumbnailStream = thisExe.GetManifestResourceStream("LorraRa.Resources.content.gif");
				this.ImgAvatar.Image = new Bitmap(thumbnailStream);
			}

			// The file name without its folder becomes the default title, so "C:\pics\cat.jpg"
			// gives "cat.jpg". Setting Text in code is not cut to the 50-character MaxLength,
			// which limits only typing.
			string PublishTitle = Path.GetFileName(this.PublishFileName);
			this.EdtTitle.Text = PublishTitle;

			this.BtnbrowseFile.Enabled = true;

			// The form is shown before it is restored to Normal, and then it is brought to the
			// front by its window text.
			this.Show();
			WindowState = FormWindowState.Normal;
			WindowsHelper.ActivateWindow(Text);
		}

		/// <summary>
		/// ShowApp(pf) opens the same wizard filled from an existing item. The file cannot be
		/// changed, but its details, category, tags and thumbnail can.
		/// </summary>
		public void ShowApp(PublishedFile pf)
		{
			this.PublishingInProgress = true;
			this.AppExiting = false;
			this._EditingFile = pf;

			// Any type other than "Content" is treated as an advert.
			if (pf.Type == "Content")
			{
				this.EstablishWizardScreens(WizardType.Content);
				this.RadFiles.Checked = true;
			}
			else
			{
				this.EstablishWizardScreens(WizardType.Advert);
				RadAdvert.Checked = true;
			}

			this.ShowInTaskbar = true;
			this.ResetAll();

			// The file path comes from the stored item. PublishFileName is set to it as well,
			// because the finish handler reads the file's size from that path.
			this.EdtFilePath.Text = pf.Filepath;
			this.EdtTitle.Text = pf.Title;
			this.EdtDescription.Text = pf.Description;

			this.PublishFileName = pf.Filepath;

			this.lbTags.Items.Clear();
			string atag = "";
			// Stored tags longer than the 100-character limit of the tag box are cut to their
			// first 100 characters. A 130-character tag is listed as its first 100.
			for (int tagcount = 0; tagcount < pf.Taglist.Count; tagcount++)
			{
				atag = pf.Taglist[tagcount];
				if (atag.Length > 100)
				{
					atag = atag.Substring(0, 100);
				}
				lbTags.Items.Add(atag);
			}

			// A stored thumbnail is reused only if its file still exists. Otherwise a new one is
			// made and written back onto the item, or cleared.
			if ((pf.Thumbnailpath != "") && File.Exists(pf.Thumbnailpath))
			{
                this.ThumbnailFileName = pf.Thumbnailpath;
                this.ImgAvatar.Load(pf.Thumbnailpath);
            }
            else
            {
                Melvefen.ImageProcessing.ThumbNailCreator tn = new Melvefen.ImageProcessing.ThumbNailCreator();
                tn.ThumbnailDirectory = this.ThumbnailFolder;
                this.ThumbnailFileName = tn.SaveImageAsThumbnail(Path.GetDirectoryName(this.PublishFileName), Path.GetFileName(this.PublishFileName), Path.GetExtension(this.PublishFileName));
                if (ThumbnailFileName != "")
                {
                    pf.Thumbnailpath = this.ThumbnailFileName;
                    this.ImgAvatar.Load(ThumbnailFileName);
                }
                else
                {
                    System.Reflection.Assembly thisExe;
                    thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                    System.IO.Stream thumbnailStream = thisExe.GetManifestResourceStream("LorraRa.Resources.content.gif");
                    this.ImgAvatar.Image = new Bitmap(thumbnailStream);
                    pf.Thumbnailpath = "";

                }
            }

			// The Restricted box is ticked when the stored rating description equals ADULT,
			// compared without regard to case.
			this.Chk_Restricted.Checked = (string.Compare(pf.ContentRating.Description, "ADULT", true) == 0);
			// An item being edited has already been published, so the rights box starts ticked.
			this.ChkConfirmRights.Checked = true;

			

			// The loop stops at the first category whose ID equals the item's category ID. If none
			// matches, fct stays null.
			LocalContentType fct = null;
			for (int count = 0; (fct == null) && (count < this._contenttypelist.Count); count++)
			{
				if (pf.ContentType.ID == this._contenttypelist[count].ID)
				{
					fct = this._contenttypelist[count];
				}
			}
			// The category is set here, before the wizard opens. PgeSelectCategory_ShowFromNext
			// does not guess a category for an item that is being edited.
			Cmbo_Categories.SelectedItem = fct;


			// The file of an existing item cannot be changed, only its details.
			BtnbrowseFile.Enabled = false;

			// The form is shown and restored only after every field is filled, so the first page
			// appears complete.
			this.Show();
			WindowState = FormWindowState.Normal;
			WindowsHelper.ActivateWindow(Text);

		}

		/// <summary>
		/// Closing the wizard while not exiting only hides it. If more items are queued, the next
		/// one is started instead. AppExiting is then set to true so the next Close, from the Exit
		/// menu, really closes.
		/// </summary>
		private void FrmPublishing_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// AppExiting is false while a wizard opened by ShowApp is showing. A close from the
			// wizard or from CloseForm then lands in this branch.
			if (!this.AppExiting)
			{
				// The flag is cleared before the next queued item is started, so
				// PublishNextDelegate sees that no wizard is open.
				this.PublishingInProgress = false;
				e.Cancel = true;
				if (_PublishList.Count > 0)
				{
					// The queue is driven from a worker thread that calls Invoke. Invoke waits
					// until the UI thread is free, so PublishNext runs only after this closing
					// handler has returned.
					ThreadStart ts = new ThreadStart(DoThreadPublishNext);
					Thread t = new Thread(ts);
					t.Name = "Publish Next Thread";
					t.Start();
				}
				else
				{
					this.HideApp();
				}
				this.AppExiting = true;
			}
			else
			{
				// A real exit logs out first, but only when a user id above zero shows a session
				// exists, and hides the tray icon either way.
				if ((authobj != null) && (authobj.UserID > 0))
				{
					DoLogOut(AuthorisationErrorType.notKnown);
					e.Cancel = false;
				}
				// The tray icon is hidden here, before the process exits.
				this.TrayNotifyIcon.Visible = false;
			}
		}

        private void menu_App_Exit(object sender, System.EventArgs e)
        {
			// Setting the flag first makes FormClosing take the exit branch, so this Close ends
			// the application instead of hiding the wizard.
			this.AppExiting = true;
            this.Close();
        }

        private void menu_App_Publish_File(object sender, System.EventArgs e)
        {
            // When logged out, nothing is queued. Only the login dialog is opened, and the user
            // must choose Publish again afterwards.
            if (this.LoggedIn)
            {
                    // An empty string in the queue tells DoPublish to ask for the file with an
                    // open-file dialog.
                    this._PublishList.Add("");
                    if (!this.PublishingInProgress)
                    {
                        PublishNext();
                    }
            }
            else
            {
                this.DoLogIn(true);
            }
        }

		private void PgeStep1_Show(object sender, System.EventArgs e)
		{

		}

		private void PgeStep2_Show(object sender, System.EventArgs e)
		{

		}

		private void PgeStep3_Show(object sender, System.EventArgs e)
		{

		}

		private void edtTags_TextChanged(object sender, System.EventArgs e)
		{
			BtnAddTags.Enabled = (edtTags.Text.Length > 0);
		}

		/// <summary>
		/// Only letters, digits and whitespace are kept, so "rock'n'roll!" becomes "rocknroll".
		/// </summary>
		private string RemoveCrap(string TagString)
		{
			StringBuilder result = new StringBuilder();
			foreach (char c in TagString)
			{
				// char.IsLetterOrDigit is Unicode-aware, so accented letters such as the é in
				// "café" are kept.
				if ((char.IsLetterOrDigit(c)) || (char.IsWhiteSpace(c)))
				{
					result.Append(c);
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Tags are split on commas, cleaned and trimmed, and empty tags are dropped. " Big Apple,
		/// ,New-York" gives "Big Apple" and "NewYork". A string that starts with a comma is not
		/// split further: ",a,b" gives the single tag "ab".
		/// </summary>
		private List<string> GetTagsFromString(string Tags)
		{
			List<string> TagList = new List<string>();
			string TagStr = Tags;
			string Tag = "";

			// Each pass cuts the text before the first comma into one tag. For "a,b", the first
			// pass adds "a" and leaves "b", and the final block below adds "b".
			while ((TagStr.Length > 0 ) && (TagStr.IndexOf(",") > 0))
			{
				Tag = TagStr.Substring(0, TagStr.IndexOf(","));
				Tag = RemoveCrap(Tag).Trim();
				if (Tag != "")
				{
					TagList.Add(Tag);
				}
				// Removing up to and including the comma drops the tag and its separator together.
				TagStr = TagStr.Remove(0, TagStr.IndexOf(",") + 1);
			}

			if (TagStr.Length > 0)
			{
				TagStr = RemoveCrap(TagStr).Trim();
				if (TagStr != "")
				{
					TagList.Add(TagStr);
				}
			}
			return TagList;
		}

		private void BtnaddTag_Click(object sender, System.EventArgs e)
		{
			if (edtTags.Text != "")
			{
				// Tags already in the list are skipped, and this also covers repeats within one
				// input. "Rock, rock" adds "Rock", and the second "rock" then matches it.
				List<string> TagList = GetTagsFromString(this.edtTags.Text);
				for (int tagcount = 0; tagcount < TagList.Count; tagcount++)
				{
					// Duplicates are compared case-insensitively, so "Paris" is not added when
					// "PARIS" is already listed.
					bool AddThisTag = true;
					int count = 0;
					while ((AddThisTag)&&(count < lbTags.Items.Count))
					{
						if (lbTags.Items[count].ToString().ToUpper() == TagList[tagcount].ToUpper())
						{
							AddThisTag = false;
						}
						else
						{
							count++;
						}
					}
					if(AddThisTag)
                    {
						// lbTags is sorted, so a new tag appears in alphabetical order and not at
						// the end of the list.
						lbTags.Items.Add(TagList[tagcount]);
                    }
                    // At 30 tags the input is disabled and the remaining new tags are dropped.
                    // Removing tags turns input back on.
                    if(lbTags.Items.Count >= 30)
                    {
                        this.BtnAddTags.Enabled = false;
                        this.edtTags.Enabled = false;
                        break;
                    }
                }
                // The input is cleared even when every tag was a duplicate or was dropped, and it
                // gets focus back only if it is still enabled.
                edtTags.Text = "";
                if (edtTags.Enabled)
                {
                    edtTags.Focus();
                }



				// Finish needs both the rights box ticked and at least one tag.
				this.WzdPublishing.NextEnabled = ChkConfirmRights.Checked && (lbTags.Items.Count > 0);
			}
		}

		private void LblFilePath_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(EdtFilePath.Text);
		}

		/// <summary>
		/// Any read or deserialize failure, or a missing file, leaves an empty list instead of an
		/// exception.
		/// </summary>
		private void LoadPublishedFiles()
		{
			// An empty PublishedDataFile means no user has logged in yet, so the list starts
			// empty.
			if ((PublishedDataFile != "") && File.Exists(PublishedDataFile))
			{
				try
				{
					FileStream fs = new FileStream(PublishedDataFile, FileMode.Open);
					fs.Position = 0;
					byte[] buffer = new byte[fs.Length];
					// A single Read call fills the buffer sized to the file's length, and the
					// stream is closed before deserializing.
					fs.Read(buffer, 0, (int)fs.Length);
					fs.Close();
					fs = null;

					if (buffer.Length > 0)
					{
						try
						{
							this._PublishedFiles = BaggableSerializer.Deserialize(buffer) as PublishedFileList;
						}
						catch
						{
							this._PublishedFiles = new PublishedFileList();
						}
					}
					else
					{
						this._PublishedFiles = new PublishedFileList();
					}
				}
				catch
				{
					this._PublishedFiles = new PublishedFileList();
				}
			}
			else
			{
				this._PublishedFiles = new PublishedFileList();
			}
		}

		private void SavePublishedFiles()
		{
			try
			{
				// The whole list is serialized first. A serialization error and a write error are
				// both shown to the user in a message box and not rethrown.
				byte[] buffer = BaggableSerializer.Serialize(this._PublishedFiles);
				try
				{
					// The Profile\<user> folder does not exist before the first save for a user,
					// so it is created here.
					if (!Directory.Exists(Path.GetDirectoryName(PublishedDataFile)))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(PublishedDataFile));
					}
					// FileMode.Create truncates, so each save replaces the whole file with the
					// current list.
					FileStream fs = new FileStream(PublishedDataFile, FileMode.Create);
					fs.Write(buffer, 0, buffer.Length);
					fs.Close();
					fs = null;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#region "Form Moving"
		/*
		* Form Moving
		*/
        private void SetMoverControl(Control movercontrol)
        {
            // The three handlers are attached together so that dragging the given control moves
            // the form. MouseDown starts the drag, MouseMove follows it and MouseUp ends it.
            movercontrol.MouseDown += new MouseEventHandler(Form_MouseDown);
            movercontrol.MouseUp += new MouseEventHandler(Form_MouseUp);
            movercontrol.MouseMove += new MouseEventHandler(Form_MouseMove);
        }
        #endregion

		#region Event Handlers
		/// <summary>
		/// The listen port is picked once at random from 5000 to 65534, because Random.Next
		/// excludes its upper bound. It is stored so the same port is used on every later start.
		/// </summary>
		private void FrmPublishing_Load(object sender, System.EventArgs e)
		{
			// Load belongs to the first showing only; Mono raises it again when ShowInTaskbar
			// makes the window anew.
			if (this.authobj != null)
				return;
			// The window is hidden again here. The app then lives in the tray until the user or
			// another process asks for it.
			this.HideApp();

			// Selecting index 0 shows the designer's "Select one..." item before any category list
			// is bound.
			this.Cmbo_Categories.SelectedIndex = 0;
			//Establish an authorisation object.  This will hold every thing we need to authenticate
			//with the login service

			this.authobj = new AuthorisationObject();

			//Establish a handler routine to pick up authentication responses
			this.authobj.LogInComplete += new LogInCompleteHandler(OnLoginComplete);
			// Login and logout results arrive through these two events and not as return values.
			// OnLoginComplete and OnLogoutComplete do all the follow-up work.
			this.authobj.logOutComplete += new LogOutCompleteHandler(OnLogoutComplete);

			//We can establish our listen port now
			UsersettingsObject usersettings = new UsersettingsObject();
			// A stored value of 0, which is also the default, means no port has been chosen yet.
			this.listenport = usersettings.Retrieve("Settings", "ListenPort", 0);
			//Do we have a listen port - this is a random number allocated the first time
			if (listenport == 0)
			{
				Random rnd = new Random();
				listenport = rnd.Next(5000, 65535);
				usersettings.Store("Settings", "ListenPort", listenport);
			}

			AppSettingsObject appSettings = new AppSettingsObject();
			string ApplicationPath = appSettings.Retrieve("Settings", "ApplicationPath", "");
			if (ApplicationPath == "" | ApplicationPath != Application.ExecutablePath)
			{
				appSettings.Store("Settings", "ApplicationPath", Application.ExecutablePath);
			}

			// The location GUID is made once per installation and reused, so the service sees a
			// stable location across logins.
			string strLocationID = appSettings.Retrieve("Settings", "LocationID", "");
            if (strLocationID == "")
            {
                locationID = System.Guid.NewGuid();
                appSettings.Store("Settings", "LocationID", locationID.ToString());
            }
			else
			{
				// The stored string is parsed with new Guid(string), which throws FormatException
				// if the text is not a valid GUID.
				locationID = new System.Guid(strLocationID);
			}


			// Passing true lets the login dialog log in by itself when the user chose both to
			// remember the name and to log in automatically.
			this.DoLogIn(true);
		}

		private void SynchCheckTimer_Tick(object sender, EventArgs eArgs)
		{
			// The result of the sync is not used on a timer tick. A failed sync simply waits for
			// the next tick.
			DoSynchronizeContent();
		}
		private void UpdateCheckTimer_Tick(object sender, EventArgs eArgs)
		{
			// Timer ticks run on the UI thread, which is named once here.
			if (Thread.CurrentThread.Name == null)
			{
				Thread.CurrentThread.Name = "UpdateCheck Timer";
			}
			// A null response, or one that needs no update, does nothing. A required update opens
			// a modal update window.
			VersionCheckerResponse rsp = VersionChecker.CheckForUpdatedVersion();
			if (rsp != null)
			{
				if (rsp.UpdateRequired)
				{
					UpdateForm fUpdate = VersionChecker.DisplayUpdateRequired(rsp);
					if (fUpdate != null)
					{
						fUpdate.Reponse = rsp;
						fUpdate.ShowDialog();
					}
				}
			}
		}

		#endregion

		private void PgeTags_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			// Finish on the tags page raises CloseFromNext. The sender check confirms the wizard's
			// current page is the finish page before any item is built.
			if ((sender is Gui.Wizard.Wizard) && (((Gui.Wizard.Wizard)sender).Page.IsFinishPage))
			{
				// AppExiting is cleared so that the wizard's closing only hides the form and can
				// start the next queued item.
				this.AppExiting = false;
				////Create a new content detail object and add all relevant info to it
				if (this._EditingFile == null)
				{
					PublishedFile pf = new PublishedFile();
					// The URL holds the title only until OnPublishingComplete replaces it with the
					// web reference form.
					pf.URL = EdtTitle.Text;
					// This GUID identifies the item locally. WM_PUBLISH with LParam 500 looks up
					// an item for editing by this value.
					pf.UniqueID = System.Guid.NewGuid();
					pf.UserID = authobj.UserID;
					pf.Username = authobj.Username;
					pf.LocationID = this.locationID;
					pf.Filepath = this.PublishFileName;
					pf.Thumbnailpath = this.ThumbnailFileName;
					pf.Filename = Path.GetFileName(PublishFileName);
					pf.Title = EdtTitle.Text;
					pf.Headline = "";
					pf.Description = EdtDescription.Text;
					// The size is read from the file on disk at the moment of finishing.
					// FileInfo.Length throws FileNotFoundException if the file has been removed
					// since it was chosen.
					FileInfo fi = new FileInfo(PublishFileName);
					pf.Filesize = fi.Length;
					for (int tagcount = 0; tagcount < lbTags.Items.Count; tagcount++)
					{
						pf.Taglist.Add(lbTags.Items[tagcount].ToString());
					}
					// SelectedValue is the bound ID boxed as an object. This unboxing cast
					// succeeds only when the ID is stored as a byte.
					pf.ContentType.ID = (byte)Cmbo_Categories.SelectedValue;
					pf.ContentType.Description = Cmbo_Categories.Text;
					// The category's type and the item's type both come from CurrentMediaType,
					// which is the wizard mode chosen on the type page.
					pf.ContentType.Type = this.CurrentMediaType;
					pf.Type = this.CurrentMediaType;

					// If the item is restricted, the first loop looks for ADULT. If ADULT is
					// found, lcr is set and the ALL search is skipped. If it is not found, count
					// has already reached the list length, so ALL is not searched either and the
					// rating ends as empty with ID 0.
					Melvefen.Published.LocalContentRating lcr = null;

					int count = 0;
					if (Chk_Restricted.Checked)
					{
						while ((lcr == null) && (count < this._contentratinglist.Count))
						{
							if (_contentratinglist[count].Description.ToUpper() == "ADULT")
							{
								lcr = _contentratinglist[count];
							}
							else
							{
								count++;
							}
						}
					}

					while ((lcr == null) && (count < this._contentratinglist.Count))
					{
						if (_contentratinglist[count].Description.ToUpper() == "ALL")
						{
							lcr = _contentratinglist[count];
						}
						else
						{
							count++;
						}
					}

                    if (lcr != null)
                    {
                        pf.ContentRating.Description = lcr.Description;
                        pf.ContentRating.ID = lcr.ID;
                    }
                    else
                    {
                        pf.ContentRating.Description = "";
                        pf.ContentRating.ID = 0;                        
                    }

					pf.Fileextension = Path.GetExtension(pf.Filepath);
                    // CreateDate uses local time, so the 30-day advert expiry below is counted in
                    // local time too.
                    pf.CreateDate = DateTime.Now;
                    // Adverts expire 30 days after creation, for example created on day 1 and
                    // expiring on day 31. Files use DateTime.MaxValue and never expire.
                    if (String.Compare(pf.Type, "Advert", true) == 0)
                    {
                        pf.ExpiryDate = pf.CreateDate.AddDays(30);
                    }
                    else
                    {
                        pf.ExpiryDate = System.DateTime.MaxValue;
                    }
                    // The item must be in the local list before PublishFile is called.
                    // OnPublishingComplete handles only items found by IndexOf in that list and
                    // reports a generic error for any other.
                    _PublishedFiles.PublishedFiles.Add(pf);
					// While logged out there is no publisher, so the new item is added only to the
					// local list in memory.
					if (this._Publisher != null)
					{
						this._Publisher.PublishFile(pf);
					}
				}
				else
				{
					// For an edited item, the URL, UniqueID, web reference, file path and create
					// date are left as they were. Only the details shown in the wizard are
					// overwritten.
					this._EditingFile.Title = EdtTitle.Text;
					this._EditingFile.Headline = "";
					this._EditingFile.Description = EdtDescription.Text;
					FileInfo fi = new FileInfo(PublishFileName);
					this._EditingFile.Filesize = fi.Length;
					this._EditingFile.Thumbnailpath = this.ThumbnailFileName;
					// The tag list is replaced as a whole, so tags removed in the wizard are
					// removed from the item too.
					this._EditingFile.Taglist.Clear();
					for (int tagcount = 0; tagcount < lbTags.Items.Count; tagcount++)
					{
						this._EditingFile.Taglist.Add(lbTags.Items[tagcount].ToString());
					}
					this._EditingFile.ContentType.ID = (byte)Cmbo_Categories.SelectedValue;
					this._EditingFile.ContentType.Description = Cmbo_Categories.Text;
					this._EditingFile.ContentType.Type = this.CurrentMediaType;
					this._EditingFile.LocationID = authobj.LocationID;
					this._EditingFile.Type = this.CurrentMediaType;

					LocalContentRating lcr = null;

					// The rating search works as in the new-item branch, but here the descriptions
					// are compared with string.Compare ignoring case.
					int count = 0;
					if (Chk_Restricted.Checked)
					{
						while ((lcr == null) && (count < this._contentratinglist.Count))
						{
							if (string.Compare(_contentratinglist[count].Description, "ADULT", true) == 0)
							{
								lcr = _contentratinglist[count];
							}
							else
							{
								count++;
							}
						}
					}

					while ((lcr == null) && (count < this._contentratinglist.Count))
					{
						if (string.Compare(_contentratinglist[count].Description, "ALL", true) == 0)
						{
							lcr = _contentratinglist[count];
						}
						else
						{
							count++;
						}
					}
					if (lcr != null)
					{
						this._EditingFile.ContentRating.Description = lcr.Description;
						this._EditingFile.ContentRating.ID = lcr.ID;
					}
					else
					{
						this._EditingFile.ContentRating.Description = "";
						this._EditingFile.ContentRating.ID = 0;
					}

					if (this._Publisher != null)
					{
						// The edit is sent to the service. OnUpdatingComplete later saves the list
						// and refreshes the My Melvefen window.
						this._Publisher.UpdatePublish(this._EditingFile);
					}
				}
			}
		}


		private void btnDeleteTag_Click(object sender, System.EventArgs e)
		{
			// All selected tags are removed. The same index is then selected again if it is still
			// in range, so repeated Delete presses walk down the list.
			int SelectionIndex = lbTags.SelectedIndex;
			while (lbTags.SelectedItems.Count > 0)
			{
				lbTags.Items.Remove(lbTags.SelectedItems[0]);
			}
			if (lbTags.Items.Count > SelectionIndex)
			{
				lbTags.SelectedIndex = SelectionIndex;
			}

				// Any removal that takes the count below 30 turns tag input back on, after the add
				// handler disabled it at the limit.
				if (lbTags.Items.Count < 30)
				{
					BtnAddTags.Enabled = true;
					edtTags.Enabled = true;
				}
            WzdPublishing.NextEnabled = ChkConfirmRights.Checked && (lbTags.Items.Count > 0);
		}

		private void EdtTitle_TextChanged(object sender, System.EventArgs e)
		{
			// This handler is wired to both the title and the description. Typing enables Next for
			// any non-empty title, while PgeDetails_Show needs more than two characters when the
			// page is first shown.
			this.WzdPublishing.NextEnabled = EdtTitle.Text.Length > 0;
		}



		/// <summary>
		/// _dblclicking is set only while this handler runs. TrayNotifyIcon_Click checks it so the
		/// context menu is not opened during a double-click.
		/// </summary>
		private void Mnu_MyPublishedFiles_DblClick(object sender, System.EventArgs e)
		{
			try
			{
				_dblclicking = true;

				// A double-click while logged out opens the login dialog instead of the My
				// Melvefen window.
				if (this.LoggedIn)
				{
					ShowMyMelvefen();
				}
				else
				{
					DoLogIn(true);
				}
			}
			finally
			{
				_dblclicking = false;
			}
		}

		/// <summary>
		/// Calls from other threads are marshalled to the UI thread. Only one My Melvefen window
		/// exists, and MelvefenFormClose clears the field so a new one can be made.
		/// </summary>
		private void ShowMyMelvefen()
		{
			if (this.InvokeRequired)
			{
				ShowMyMelvefenDelegate method = new ShowMyMelvefenDelegate(ShowMyMelvefen);
				this.Invoke(method);
			}
			else
			{
				if (MelvefenForm == null)
				{
					MelvefenForm = new FrmMyMelvefen();
					// The window gets the same list object this form holds, so changes made here
					// show there after UpdateScreen is called.
					MelvefenForm.Publishedfiles = this._PublishedFiles;
					MelvefenForm.AddPublish += new AddPublishHandler(AddNewPublish);
					MelvefenForm.EditPublish += new EditPublishHandler(EditPublish);
					MelvefenForm.RemovePublish += new RemovePublishHandler(RemovePublish);
					MelvefenForm.Unpublish += new UnPublishHandler(UnPublish);
					MelvefenForm.FormClosed += new FormClosedEventHandler(MelvefenFormClose);
					MelvefenForm.LogOutClick += new DoMenuItemClickHandler(MelvefenForm_LogOutClick);
					MelvefenForm.ExitClick += new DoMenuItemClickHandler(MelvefenForm_ExitClick);
					MelvefenForm.SettingsClick += new DoMenuItemClickHandler(MelvefenForm_SettingsClick);
					MelvefenForm.UpdateCheckClick += new DoMenuItemClickHandler(MelvefenForm_UpdateCheckClick);
					MelvefenForm.HelpButtonClick += new DoMenuItemClickHandler(MelvefenForm_HelpButtonClick);
					MelvefenForm.AboutMelvefenClick += new DoMenuItemClickHandler(MelvefenForm_AboutMelvefenClick);

					// The user name is read from the current login, so this method is reached only
					// after a login has completed.
					MelvefenForm.Username = this.authobj.Username;
					MelvefenForm.URLPath = urlPath;
					MelvefenForm.Show();

					WindowsHelper.ActivateWindow(MelvefenForm.Text);
				}
				else
				{
					WindowsHelper.ActivateWindow(MelvefenForm.Text);
				}
			}
		}

		void MelvefenForm_AboutMelvefenClick(object source)
		{
			// If the About window already exists, it is brought forward by its window text instead
			// of being created again.
			if (aboutfrm == null)
			{
				aboutfrm = new AboutForm();
				aboutfrm.FormClosed += new FormClosedEventHandler(FrmAbout_FormClosed);
				aboutfrm.Show();
			}
			else
			{
				WindowsHelper.ActivateWindow(aboutfrm.Text);
			}
		}

		void MelvefenForm_HelpButtonClick(object source)
		{
			try
			{
				// The help URL comes from settings, and Process.Start opens it with the system's
				// default handler. Any failure is logged and not shown to the user.
				LorraRa.Properties.Settings settings = LorraRa.Properties.Settings.Default;
				string HelpURL = settings.HelpURL;
				System.Diagnostics.Process.Start(HelpURL);
			}
			catch(Exception exc)
			{
				Log.Exception("Help Link Click", exc);
			}
		}

		void MelvefenForm_UpdateCheckClick(object source)
		{
			CheckForUpdates(true);
		}

		void MelvefenForm_SettingsClick(object source)
		{
			if (settingsfrm == null)
			{
				settingsfrm = new SettingsForm();
				// This Settings window is given the current authorisation object. The tray's
				// Settings item creates the same form without it.
				settingsfrm.Authobject = authobj;
				settingsfrm.FormClosed += new FormClosedEventHandler(FrmSettings_FormClosed);
				settingsfrm.Show();
			}
			else
			{
				WindowsHelper.ActivateWindow(settingsfrm.Text);
			}
		}

		void MelvefenForm_LogOutClick(object source)
		{
			// The My Melvefen window's Log Out follows the tray menu's enabled state, so it obeys
			// the same rule.
			if (this.mnu_LogOut.Enabled)
				mnu_LogOut.PerformClick();
		}

		void MelvefenForm_ExitClick(object source)
		{
			// PerformClick runs menu_App_Exit, so an Exit from the My Melvefen window takes the
			// same real-exit path as the tray menu.
			this.Mnu_Exit.PerformClick();
		}

		private void LblFilePath_Click(object sender, EventArgs e)
		{
            System.Diagnostics.Process.Start(EdtFilePath.Text);
		}

		/// <summary>
		/// A new publish is queued only when the sync did not throw.
		/// </summary>
		private void AddNewPublish(object source)
		{
			if (this.LoggedIn)
			{
					if (this.DoSynchronizeContent())
					{
						this._PublishList.Add("");
						if (!this.PublishingInProgress)
						{
							PublishNext();
						}
					}

			}
			else
			{
				this.DoLogIn(true);
			}
		}

		private void EditPublish(object source, PublishedFile pf)
		{
			// The edit wizard opens straight away and does not go through the queue or check
			// PublishingInProgress.
			if (this.DoSynchronizeContent())
			{
				this.ShowApp(pf);
			}
		}

		private void RemovePublish(object source, PublishedFile pf)
		{
			if (this.DoSynchronizeContent())
			{
				// The item is not removed here. OnDeletingComplete removes it once the service
				// reports the deletion, and this save writes the list as it is now.
				_Publisher.DeletePublish(pf);
				this.SavePublishedFiles();
			}
		}

		private void UnPublish(object source, PublishedFile pf, bool SetPublished)
		{
			if (this.DoSynchronizeContent())
			{
				// The publisher changes the item's published state, and the list is saved right
				// after the call.
				_Publisher.UnPublish(pf, SetPublished);
				this.SavePublishedFiles();
			}
		}

		private void MelvefenFormClose(object source, FormClosedEventArgs arg)
		{
			// Clearing the field lets ShowMyMelvefen create a fresh window next time, since a
			// closed form cannot be shown again.
			this.MelvefenForm = null;
		}

		/// <summary>
		/// A global atom named "MelvefenLoggedIn" tells other processes that a user is signed in.
		/// Any leftover atom is deleted first so only one exists while logged in, and the logout
		/// branch deletes it again.
		/// </summary>
		private void SetLoggedIn(bool value)
		{
			string atomName = "MelvefenLoggedIn";
			// LoggedIn is set before the atom and menu work, and the enqueue paths read it to
			// decide between publishing and logging in.
			this.LoggedIn = value;
			if (value == true)
			{
				try
				{
					ushort oldAtom;

					//global atom needs removing first
					oldAtom = Interop.GlobalFindAtom(atomName);
					// GlobalFindAtom returns 0 when no atom with that name exists, so a leftover
					// atom is deleted only when one is found.
					if (oldAtom > 0)
					{
						Interop.GlobalDeleteAtom(oldAtom);
					}
					this.Atom = Melvefen.Interop.Interop.GlobalAddAtom(atomName);

					// The logged-in menu set is shown and Log in is hidden. The logout branch
					// below swaps them back.
					this.mnu_LogOut.Visible = true;
                    this.Mnu_MyPublishedFiles.Visible = true;
					this.Mnu_Publish_Now.Visible = true;
					this.Mnu_Settings.Visible = true;
					this.MnuSep1.Visible = true;
					this.MnuLogIn.Visible = false;

                    // A new publisher is built on every login and dropped on logout. Its
                    // completion events are what save the local list and refresh the My Melvefen
                    // window.
                    this._Publisher = new PublishServiceObject();
					this._Publisher.Authorisationobject = authobj;
					this._Publisher.PublishingComplete += new PublishServiceObject.PublishingCompleteHandler(OnPublishingComplete);
					this._Publisher.UpdatingComplete += new PublishServiceObject.UpdatingCompleteHandler(OnUpdatingComplete);
					this._Publisher.DeletionComplete += new PublishServiceObject.DeletionCompleteHandler(OnDeletingComplete);
					this._Publisher.UpdateLocalContent +=new PublishServiceObject.UpdateLocalContentHandler(UpdateLocalContent);
					this._Publisher.OnAuthorisationException +=new StringEventHandler(_Publisher_OnAuthorisationException);

					// Both lists are fetched from the service during login. If either call throws,
					// the exception is rethrown from the catch below.
					this._contentratinglist = this._Publisher.GetContentRatingList();
					this._contenttypelist = this._Publisher.GetContentTypeList();
					
					// Both category lists start with a "Select one..." entry with ID 0 at index 0.
					// That is why every category check enables Next only for SelectedIndex greater
					// than zero.
					this._adverttypelist = new ContentTypeList();
					LocalContentType firstItem = new LocalContentType("Select one...", 0, "N/A");
					this._adverttypelist.Add(firstItem);
					this._filetypelist = new ContentTypeList();
					LocalContentType firstFileItem = new LocalContentType("Select one...", 0, "N/A");
					this._filetypelist.Add(firstFileItem);

					foreach (LocalContentType lct in this._contenttypelist)
					{
						if (lct.Type == "Content")
						{
							// Each category is copied into a new object instead of being shared,
							// so the file and advert lists are independent of the service list.
							LocalContentType ect = new LocalContentType(lct.Description, lct.ID, lct.Type);
							this._filetypelist.Add(ect);

						}
						else if (lct.Type == "Advert")
						{
							LocalContentType ect = new LocalContentType(lct.Description, lct.ID, lct.Type);
							this._adverttypelist.Add(ect);
						}
					}
				}
				catch (Exception)
				{
					// Without the lists nothing can be published, so the login fails: the
					// login's completion handler reports it as failed, which logs out again.
					throw;
				}
			}
			else
			{
				// The atom saved at login is deleted, so other processes no longer see a logged-in
				// user.
				Melvefen.Interop.Interop.GlobalDeleteAtom(this.Atom);
				this.mnu_LogOut.Visible = false;
                this.Mnu_MyPublishedFiles.Visible = false;
				this.Mnu_Publish_Now.Visible = false;
				this.Mnu_Settings.Visible = false;
				this.MnuSep1.Visible = false;
				this.MnuLogIn.Visible = true;
				// Dropping the publisher makes the sync, publish and update paths skip their
				// service calls until the next login.
				this._Publisher = null;
			}
		}

		void _Publisher_OnAuthorisationException(object sender, StringEventArgs args)
		{
			// Authorisation errors from the publisher go through the same classification as those
			// from the access point list provider.
			ProcessAuthorisationErrors(args.Message);
		}
		
		/// <summary>
		/// The LogginInInProgess flag stops a second dialog from opening. ShowDialog pumps
		/// messages, so WM_LOGIN or a menu click can arrive while the dialog is open. Those only
		/// bring the existing dialog forward.
		/// </summary>
		private void DoLogIn(bool AllowAutoLogIn)
		{
			DoLogIn(AllowAutoLogIn, AuthorisationErrorType.notKnown);
		}

		private void DoLogIn(bool AllowAutoLogIn, AuthorisationErrorType error)
		{
			if (!this.LogginInInProgess)
			{
				this.LogginInInProgess = true;
				try
				{
					UsersettingsObject usersettings = new UsersettingsObject();

					// These three settings default to false when they have never been stored.
					bool RunonWindowsStartUp = usersettings.Retrieve("Settings", "RunOnWindowsStart", false);
					bool RememberUsername = usersettings.Retrieve("Settings", "RememberUser", false);
					bool AutomaticLogIn = usersettings.Retrieve("Settings", "AutoLogin", false);
					string Username = "";
					string Password = "";

					if (RememberUsername)
					{
						Username = usersettings.Retrieve("Settings", "UserName", "");
						// The password is read only when the user asked to be remembered, and it
						// is read through the encoded accessor.
						Password = usersettings.RetrieveEncoded("Settings", "Password", "");
					}

					// CloseLoginForm clears LoginForm when the dialog closes. A non-null value
					// therefore means a dialog is still open, and it is only activated.
					if (this.LoginForm == null)
					{
						this.LoginForm = new FrmLogin();
						this.LoginForm.ValidateUserName += new FrmLogin.ValidateUserNameHandler(this.ValidateUserName);
						this.LoginForm.FormClosed += new FormClosedEventHandler(CloseLoginForm);
						this.LoginForm.RunonWindowsStartUp = RunonWindowsStartUp;
						this.LoginForm.RememberUserName = RememberUsername;
						this.LoginForm.AutomaticallyLogMeIn = AutomaticLogIn;
						this.LoginForm.Username = Username;
						this.LoginForm.Password = Password;
						// Auto-login happens only when the caller allows it and the user chose
						// both to remember the name and to log in automatically.
						this.LoginForm.DoAutoLogin = (AllowAutoLogIn & RememberUsername & AutomaticLogIn);
						// Any error other than notKnown means the session was ended by the
						// service. The dialog then explains why instead of opening blank.
						if (error == AuthorisationErrorType.notKnown)
						{
							this.LoginForm.Errortext = "";
						}
						else
						{
							LoginForm.Errortext = "melvefen automatically logged you off\nPlease re-enter your details to log on";
						}
						// ShowDialog blocks here until the dialog closes. OnLoginComplete closes
						// it on success, and ValidateUserName starts the login from inside it.
						this.LoginForm.ShowDialog();
					}
					else
					{
						WindowsHelper.ActivateWindow(this.LoginForm.Text);
					}
				}
				finally
				{
					// The flag is cleared in finally, so an exception from the dialog does not
					// block every later login.
					this.LogginInInProgess = false;
				}
			}
			else
			{
				if (this.LoginForm != null)
				{
					WindowsHelper.ActivateWindow(this.LoginForm.Text);
				}
			}
		}
		
		/// <summary>
		/// An empty file name opens a file dialog. Cancelling it clears PublishingInProgress so the
		/// next queued item can start.
		/// </summary>
		private void DoPublish(string filename)
		{
			if (this.LoggedIn)
			{
				if (filename == "")
				{
					// The flag is set before the dialog opens, so queued items and the tray menu
					// wait while the user is choosing a file.
					this.PublishingInProgress = true;
					try
					{
						dlg = new OpenFileDialog();
						dlg.Title = "Select a file from your hard drive to publish";
						dlg.Multiselect = false;
						DialogResult result = dlg.ShowDialog();
						if (result == DialogResult.OK)
						{
							this.PublishFileName = dlg.FileName;
							// ShowApp sets PublishingInProgress again and keeps it set until the
							// wizard closes.
							ShowApp();
						}
						else
						{
							this.PublishingInProgress = false;
							// After a cancel the form is hidden again, because no wizard was
							// opened.
							HideApp();
						}
					}
					finally
					{
						dlg = null;
					}
				}
				else
				{
					// A queued path is not checked here. PgeSelectFile_Show checks that the file
					// exists before allowing Next when that page is shown from Back.
					PublishFileName = filename;
					ShowApp();
				}
			}
			else
			{
				DoLogIn(true);
			}
		}

		/// <summary>
		/// Queue entries are "" (ask for a file with a dialog), a file path string, or a
		/// PublishedFile to edit. The head is removed before it is handled, so a handler that
		/// queues more work does not see it again.
		/// </summary>
		private void PublishNext()
		{
			if (this._PublishList.Count > 0)
			{
				if (this._PublishList[0] is PublishedFile)
				{
					PublishedFile pf = (PublishedFile)this._PublishList[0];
					// List.Remove deletes the first equal element, and the head is that first
					// element, so the head is what gets removed. With ["", "a.txt", ""],
					// Remove("") deletes index 0.
					this._PublishList.Remove(pf);
					this.EditPublish(this, pf);
				}
				else
				{
					// Any entry that is not a PublishedFile is cast to string. The queue therefore
					// holds only these two kinds of entry.
					string filename = (string)this._PublishList[0];
					this._PublishList.Remove(filename);
					this.DoPublish(filename);
				}
			}
		}

		/// <summary>
		/// The order matters here. Peer connections close first, then the service logout, then the
		/// windows that depend on the session, and the access point last. Only invalidPassword and
		/// passwordChanged reopen the login dialog, and they do so with auto-login off.
		/// </summary>
		private void DoLogOut(AuthorisationErrorType error)
		{
			if (this._connections != null)
			{
				this._connections.CloseDownConnections();
			}
			// The service logout is started here. OnLogoutComplete then calls SetLoggedIn(false)
			// if it succeeded, which resets the menus and drops the publisher.
			authobj.LogOut();
			if (MelvefenForm != null)
			{
				Log.Message("Closing Melvefen Form");
				MelvefenForm.CloseForm();
				Log.Message("Melvefen Form Closed");
			}

			// A visible wizard is closed with AppExiting cleared, so its FormClosing only hides
			// the form and does not exit the app.
			if (this.Visible)
			{
				AppExiting = false;
				this.CloseForm();
			}
			// An error's logout may follow the user's (a call in flight when the session ends),
			// so the manager is taken at once and stopped by one of them only.
			AccessPointManager manager = Interlocked.Exchange(ref this.accessPointManager, null);
			if (manager != null)
			{
				manager.Stop();
				manager.Dispose();
				// The list provider reference is dropped together with the manager, so
				// ProcessAuthorisationErrors skips suspending calls once logged out.
				this.accessPointListProvider = null;
			}


			switch (error)
			{
				case AuthorisationErrorType.invalidPassword:
				case AuthorisationErrorType.passwordChanged:
					DoLogIn(false, error);
					break;
			}
		}

		private void mnu_LogOut_Click(object sender, System.EventArgs e)
		{
			// A manual logout passes notKnown, so the login dialog is not reopened.
			DoLogOut(AuthorisationErrorType.notKnown);
		}

		private void MnuLogIn_Click(object sender, System.EventArgs e)
		{
			// A login chosen from the menu does not auto-login, so the dialog always waits for the
			// user.
			this.DoLogIn(false);
		}

		/// <summary>
		/// The data file must be loaded before the connection manager is given the list and before
		/// the first sync. Otherwise both would work on an unset list.
		/// </summary>
		private void OnLoginComplete(object source, System.EventArgs e, bool Result, AuthorisationErrorType errorcode)
		{
			if (Result)
			{
				// The dialog is closed before SetLoggedIn(true), so the wizard and My Melvefen
				// windows are not opened on top of the modal dialog.
				LoginForm.Close();
				// If loading the category lists throws, the exception leaves this handler before
				// the data file, timers or access point are set up.
				SetLoggedIn(true);

				AppSettingsObject appSettings = new AppSettingsObject();
				string ApplicationPath = appSettings.Retrieve("Settings", "ApplicationPath", "");
				if (ApplicationPath == "" | ApplicationPath != Application.ExecutablePath)
				{
					appSettings.Store("Settings", "ApplicationPath", Application.ExecutablePath);
					ApplicationPath = Application.ExecutablePath;
				}
				
				ApplicationPath = Path.GetDirectoryName(ApplicationPath);

				string lastChar;
				lastChar = ApplicationPath.Substring(ApplicationPath.Length - 1, 1);
				if (lastChar != Path.DirectorySeparatorChar.ToString())
				{
					ApplicationPath = ApplicationPath + Path.DirectorySeparatorChar;
				}

				// LIVE uses Profile\<user>\PublishedFiles.dat. Another environment such as "TEST"
				// uses Profile\<user>\TESTPublishedFiles.dat, which keeps each environment's list
				// separate.
				if (this.EnvironmentName == "LIVE")
				{
					PublishedDataFile = ApplicationPath + @"Profile\" + authobj.Username + @"\PublishedFiles.dat";
				}
				else
				{
					PublishedDataFile = ApplicationPath + @"Profile\" + authobj.Username + @"\"+EnvironmentName+@"PublishedFiles.dat";
				}

				// The loaded list object is given to the connection manager and the My Melvefen
				// window below, and it is what the first sync updates.
				LoadPublishedFiles();

				this._connections = new Melvefen.Communications.ConnectionManager(this.listenport);
				this._connections.PublishedFiles = this._PublishedFiles;

				if (this._Publisher != null)
				{
					// One sync runs right after login, and the timer below repeats it.
					this._Publisher.SynchroniseContent();
				}

				SychCheckTimer = new System.Windows.Forms.Timer();
				// 30 × 60000 = 1,800,000 ms, so the sync runs every half hour while logged in.
				SychCheckTimer.Interval = 30 * 60000;//30 minutes
				SychCheckTimer.Tick += new EventHandler(SynchCheckTimer_Tick);
				SychCheckTimer.Start();

				//Do the update check timer
				UsersettingsObject usersettings = new UsersettingsObject();
				UpdateCheckHours = usersettings.Retrieve("Settings", "UpdateCheckInterval", 6);
				// A stored value of -1 turns update checks off. The default of 6 hours gives 6 ×
				// 3,600,000 = 21,600,000 ms.
				if (UpdateCheckHours > -1)
				{
					UpdateCheckTimer = new System.Windows.Forms.Timer();
					UpdateCheckTimer.Interval = UpdateCheckHours * 3600000;
					UpdateCheckTimer.Tick += new EventHandler(UpdateCheckTimer_Tick);
					UpdateCheckTimer.Start();
				}
				// The access point is started after the local list and sync are in place. It reads
				// its endpoints from the login result held in authobj.
				StartAccesspointGoodness();
				// After an automatic login the app stays in the tray. A manual login opens the My
				// Melvefen window.
				if (this._autologin == false)
				{
					this.ShowMyMelvefen();
				}

				// Items queued before login, from the tray menu or other programs, are started
				// here.
				if (this._PublishList.Count > 0)
				{
					// PublishNext is called here without checking PublishingInProgress, since no
					// wizard can be open before login.
					this.PublishNext();
				}
			}
			else
			{
				// A failed login resets the logged-in state and the menus before the message box
				// is shown.
				SetLoggedIn(false);
				MessageBox.Show("Invalid user name and password.  Please try again");
			}
			// After a login the dialog is closed, and may already be gone.
			if (LoginForm != null)
			{
				// The dialog's password is cleared after every attempt, and its Cancel button is
				// turned back on.
				LoginForm.Password = "";
				LoginForm.btnCancel.Enabled = true;
			}
		}

        private void OnLogoutComplete(object source, System.EventArgs e, bool Result)
        {
            // A failed logout leaves the logged-in menus and the publisher in place.
            if (Result)
            {
                SetLoggedIn(false);
            }
        }

		/// <summary>
		/// This WMI query reads the IP configuration of every enabled adapter. Adapters without a
		/// default gateway are left out, and each address of a multi-address adapter is added in
		/// order.
		/// </summary>
		public System.Collections.ArrayList IPAddresses()
		{
			System.Management.PropertyData IPAddress;
			System.Management.PropertyData DefaultIPGateway;

			// The capacity of 5 is only the starting size. The list grows to hold every address
			// found.
			System.Collections.ArrayList Addresses = new System.Collections.ArrayList(5);

			string Query = "SELECT IPAddress,DefaultIPGateway from Win32_NetworkAdapterConfiguration WHERE IPEnabled=true";

			System.Management.ManagementObjectSearcher Searcher = new System.Management.ManagementObjectSearcher(Query);

			System.Management.ManagementObjectCollection ManagementObjectCollection = Searcher.Get();

			foreach (System.Management.ManagementObject ManagementObject in ManagementObjectCollection)
			{
				IPAddress = ManagementObject.Properties["IPAddress"];
				DefaultIPGateway = ManagementObject.Properties["DefaultIPGateway"];

				// IsLocal is true when the property is defined on the queried WMI class itself.
				// Adapters whose gateway value is null are skipped.
				if (IPAddress.IsLocal && DefaultIPGateway.Value != null)
				{
					if (IPAddress.IsArray)
					{
						string[] addys = (string[])IPAddress.Value;
						// GetUpperBound(0) is the last index, so an adapter with two addresses
						// adds index 0 and then index 1.
						for (int i = 0; i <= addys.GetUpperBound(0); i++)
						{
							Addresses.Add(addys[i]);
						}
					}
					else
					{
						Addresses.Add(IPAddress.Value.ToString());
					}
				}
			}
			return Addresses;
		}

        /// <summary>
        /// The first address of an IP-enabled adapter that has a default gateway is sent as the
        /// local address. If no such adapter exists, no login is attempted and no settings are
        /// stored.
        /// </summary>
        private void ValidateUserName(object source, System.EventArgs e, string username, string password, bool rememberuser, bool runonwindowsstart, bool autologin)
        {
            // Only the first address found is used, so the choice of adapter follows the order WMI
            // returns them in.
            string  IPAddress = null;

			if (this.authobj != null)
			{
				System.Collections.ArrayList Addresses = IPAddresses();
				if ((Addresses.Count > 0) && (Addresses[0] != null))
				{
					IPAddress = (string)Addresses[0];
				}
				if (!string.IsNullOrEmpty(IPAddress))
				{
                    // The login is started before the settings are saved. Its result arrives later
                    // in OnLoginComplete through the LogInComplete event.
                    this.authobj.LogIn(username, password, locationID, IPAddress, this.listenport);
					this._rememberuser = rememberuser;
					this._autologin = autologin;
					UsersettingsObject usersettings = new UsersettingsObject();
					// The executable path is wrapped in quotes for the startup entry, so a path
					// with spaces such as "C:\Program Files\App\App.exe" stays one argument.
					usersettings.SetApplicationStartup(Application.ProductName, '"' + Application.ExecutablePath + '"', runonwindowsstart);
					usersettings.Store("Settings", "RunOnWindowsStart", runonwindowsstart);
					usersettings.Store("Settings", "RememberUser", rememberuser);
					usersettings.Store("Settings", "AutoLogin", autologin);
					// The name and encoded password are kept only when "remember me" is set.
					// Otherwise any earlier saved values are deleted.
					if (rememberuser)
					{
						usersettings.Store("Settings", "UserName", username);
						usersettings.StoreEncoded("Settings", "Password", password);
					}
					else
					{
						usersettings.DeleteValue("Settings", "UserName");
						usersettings.DeleteValue("Settings", "Password");
					}
				}
			}
        }

		private void CloseLoginForm(object source, EventArgs e)
		{
			// Clearing the field lets DoLogIn create a new dialog next time, because a closed form
			// cannot be shown again.
			LoginForm = null;
		}

		/// <summary>
		/// On success the web reference becomes the URL stem, so reference 4821 gives
		/// "4821.melvefen". The list is saved right away so the reference survives a restart.
		/// </summary>
		private void OnPublishingComplete(object source, System.EventArgs e, PublishedFile pf, long WebReference, bool Success)
		{
			// IndexOf finds the item in the local list. An item reported by the service that is
			// not in this list gets only the generic error message.
			if ((_PublishedFiles != null) && (_PublishedFiles.PublishedFiles.IndexOf(pf) > -1))
			{
				if (Success)
				{
					pf.Webreference = WebReference;
					pf.URL = WebReference + ".melvefen";
					SavePublishedFiles();
				}
                else
                {
                    MessageBox.Show("An error has occurred during the publishing of\n" + pf.Filepath);
                }
				// The My Melvefen window is refreshed after both success and failure, so it shows
				// the current state of the item.
				if (MelvefenForm != null)
				{
					MelvefenForm.UpdateScreen();
				}
			}
            else
            {
                MessageBox.Show("An error has occurred during publishing.\nNo information is available about the file that you were attempting to publish");
            }

		}

		private void OnUpdatingComplete(object source, System.EventArgs e, PublishedFile pf, long WebReference)
		{
			// Unknown items are ignored without any message. Known ones are saved and then shown.
			if ((_PublishedFiles != null) && (_PublishedFiles.PublishedFiles.IndexOf(pf) > -1))
			{
				SavePublishedFiles();
				if (MelvefenForm != null)
				{
					MelvefenForm.UpdateScreen();
				}
			}
		}

		/// <summary>
		/// The item is removed locally only after the service reports the deletion.
		/// </summary>
		private void OnDeletingComplete(object source, System.EventArgs e, PublishedFile pf, long WebReference)
		{
			if (_PublishedFiles != null)
			{
				// List.Remove does nothing when the item is absent, and the list is saved and
				// refreshed either way.
				_PublishedFiles.PublishedFiles.Remove(pf);
				SavePublishedFiles();
				if (MelvefenForm != null)
				{
					MelvefenForm.UpdateScreen();
				}

			}
		}

		private void LoadFileListIntoClipBoard()
		{
			IDataObject iData = Clipboard.GetDataObject();
			StringBuilder titles = new StringBuilder();
			foreach (PublishedFile apf in this._PublishedFiles.PublishedFiles)
			{
				if (apf == this._PublishedFiles.PublishedFiles[this._PublishedFiles.PublishedFiles.Count - 1])
				{
					titles.Append(apf.Title);
				}
				else
				{
					titles.Append(apf.Title + ',');
				}
			}
			iData.SetData(DataFormats.CommaSeparatedValue, titles.ToString());
		}


		protected override void WndProc(ref Message message)
		{
			// This message only shows the My Melvefen window. ShowMyMelvefen creates the window or
			// brings the existing one forward.
			if (message.Msg == Program.WM_STARTIZIMI)
			{
				ShowMyMelvefen();
			}
			else if (message.Msg == WM_LOGIN)
			{
				DoLogIn(true);
			}
			else if (message.Msg == WM_PUBLISH)
			{
				// An LParam of 500 means the clipboard holds one published item's GUID instead of
				// a file list. The layout is an Int16 stream type (skipped), an Int16 character
				// count, then that many characters of GUID text.
				if ((int)message.LParam == 500)
				{
					IDataObject idata = Clipboard.GetDataObject();
					if (idata != null)
					{
						// The clipboard data in "CF_IZIMIFILEFORMAT" is read as a MemoryStream and
						// rewound before parsing.
						MemoryStream memStream = (MemoryStream)idata.GetData("CF_IZIMIFILEFORMAT");
						memStream.Position = 0;
						BinaryReader binReader = new BinaryReader(memStream);
						binReader.ReadInt16();//Stream type
						int nLength = binReader.ReadInt16();//Length of the guid
						char[] pathAsChars = binReader.ReadChars(nLength);
						System.String path = new System.String(pathAsChars);
						// new Guid(string) throws FormatException when the text read is not a
						// valid GUID.
						Guid Unique = new Guid(path);
						PublishedFile pf = null;
						// The GUID is matched only against items already in the local list. The
						// clipboard is cleared whether or not an item was found.
						if ((_PublishedFiles != null) && (_PublishedFiles.PublishedFiles.Count > 0))
						{
							foreach (PublishedFile pfx in _PublishedFiles.PublishedFiles)
							{
								if (pfx.UniqueID == Unique)
								{
									pf = pfx;
									break;
								}
							}
							if (pf != null)
							{
								// The found item is queued as a PublishedFile, so PublishNext
								// opens it in edit mode.
								this._PublishList.Add(pf);
								if (!this.PublishingInProgress)
								{
									PublishNext();
								}
							}
						}
						Clipboard.Clear();
					}
				}
				else
				{
					IDataObject idata = Clipboard.GetDataObject();
					if (idata != null)
					{
						MemoryStream memStream = (MemoryStream)idata.GetData("CF_IZIMIFILEFORMAT");

						memStream.Position = 0;
						BinaryReader binReader = new BinaryReader(memStream);

						// The file-list message carries a UInt16 file count, then for each file a
						// UInt16 length followed by UTF-16 path bytes. Only length minus two bytes
						// are read, so a length of 10 gives 8 bytes, which is four characters.
						UInt16 FileCount = binReader.ReadUInt16();

						for (int fileCounter = 0; fileCounter < FileCount; fileCounter++)
						{
							UInt16 pathLength = binReader.ReadUInt16();
							byte[] filebuffer = binReader.ReadBytes(pathLength - 2);
							// "UTF-16" in .NET is little-endian UTF-16, so each path character
							// takes two bytes of the buffer.
							System.Text.Encoding Encode = Encoding.GetEncoding("UTF-16");
							string FileName = Encode.GetString(filebuffer, 0, filebuffer.Length);

							// Every path in the message is queued, and PublishNext later opens
							// them one wizard at a time in the order they were sent.
							this._PublishList.Add(FileName);
						}
						// Paths are queued even when logged out. OnLoginComplete drains the queue
						// after a later login, so nothing is lost before sign-in.
						if ((!this.PublishingInProgress) && (LoggedIn == true))
						{
							this.PublishNext();
						}
					}
				}
			}
			else if (message.Msg == WM_PUBLISHNEXT)
			{
				// The next queued item is started without checking PublishingInProgress.
				PublishNext();
			}
            else if (message.Msg == WM_CURRENTUSER)
            {
				// The reply is a uint byte count followed by the UTF-16 bytes of the user name.
				// Outside LIVE the environment is appended, so user "ann" in "test" becomes
				// "ann/TEST": 8 characters, 16 bytes, prefix 16.
				string dataformat = DataFormats.GetFormat("CF_USERNAMEFORMAT").Name;
				MemoryStream memStream = new MemoryStream();

				string name = this.authobj.Username;
				if ((this.EnvironmentName != "LIVE") && (this.EnvironmentName != ""))
				{
					name += "/" + this.EnvironmentName.ToUpper();
				}

				System.Text.Encoding encode = Encoding.GetEncoding("UTF-16");
				byte[] buffer = encode.GetBytes(name);

				BinaryWriter binWriter = new BinaryWriter(memStream);
				// The length is written as a four-byte uint and counts bytes, not characters.
				binWriter.Write((uint)buffer.Length);
				binWriter.Write(buffer);

				memStream.Position = 0;
                IDataObject oData = new DataObject();
				// Passing false as autoConvert stores the stream only under "CF_USERNAMEFORMAT",
				// with no conversion to other formats.
				oData.SetData("CF_USERNAMEFORMAT", false, memStream);
                // Passing true to SetDataObject keeps the data on the clipboard after this process
                // exits. The caller may read it only after the SendMessage below.
                Clipboard.SetDataObject(oData, true);

                // LParam carries the asking window's handle. The same registered message is sent
                // back to tell it the clipboard is ready.
                Melvefen.Interop.Interop.SendMessage(message.LParam, WM_CURRENTUSER, 0, 0);
            }

			// Every message, including the registered ones handled above, is passed on to the base
			// form's processing.
			base.WndProc(ref message);
		}

		private void FrmPublishing_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The manager is stopped here but not disposed. Dispose or DoLogOut releases it.
			if (accessPointManager != null)
			{
				accessPointManager.Stop();
			}

			if (diskLogger != null)
			{
				diskLogger.Stop();
			}
		}

		private void DoThreadPublishNext()
		{
			// Invoke blocks this worker thread until PublishNextDelegate has finished on the UI
			// thread, including any dialog that method opens.
			DelegatePublishNext dpn = new DelegatePublishNext(PublishNextDelegate);
			this.Invoke(dpn);
		}

		private void PublishNextDelegate()
		{
			// The flag is checked again because a wizard may have opened since the worker thread
			// was started.
			if (!PublishingInProgress)
			{
				PublishNext();
			}
		}

		private void BtnaddsTag_KeyUp(object sender, KeyEventArgs e)
		{
			// Enter adds the typed tags only while Add is enabled, so a blank box or a full list
			// of 30 tags ignores Enter.
			if (BtnAddTags.Enabled)
			{
				if (e.KeyCode == Keys.Enter)
				{
					e.SuppressKeyPress = true;
					BtnAddTags.PerformClick();
				}
			}
		}

		private void lbTags_KeyUp(object sender, KeyEventArgs e)
		{
			// Delete removes tags only when at least one tag is selected.
			if ((lbTags.SelectedIndex >= 0) && (e.KeyCode == Keys.Delete))
			{
				e.SuppressKeyPress = true;
				btnDeleteTag.PerformClick();
			}
		}

		private void lbTags_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Remove is enabled whenever any tag is selected, because the list allows several tags
			// to be selected at once.
			btnDeleteTag.Enabled = (lbTags.SelectedIndex != -1);
		}

		private void BtnbrowseFile_Click(object sender, System.EventArgs e)
		{
				try
				{
					// This dialog lets the user replace the file during a new publish. ShowApp(pf)
					// disables the button while an item is being edited.
					dlg = new OpenFileDialog();
					dlg.Title = "Select a file from your hard drive to publish";
					dlg.Multiselect = false;
					DialogResult result = dlg.ShowDialog();
					if (result == DialogResult.OK)
					{
						PublishFileName = dlg.FileName;
						EdtFilePath.Text = dlg.FileName;

						Melvefen.ImageProcessing.ThumbNailCreator tn = new Melvefen.ImageProcessing.ThumbNailCreator();
						tn.ThumbnailDirectory = ThumbnailFolder;
						// A new thumbnail is made from the newly chosen file and replaces the one
						// for the previous file.
						this.ThumbnailFileName = tn.SaveImageAsThumbnail(Path.GetDirectoryName(PublishFileName), Path.GetFileName(PublishFileName), Path.GetExtension(PublishFileName));
						if (this.ThumbnailFileName != "")
						{
							ImgAvatar.Load(ThumbnailFileName);
						}
						else
						{
							System.Reflection.Assembly thisExe;
							thisExe = System.Reflection.Assembly.GetExecutingAssembly();
							System.IO.Stream thumbnailStream = thisExe.GetManifestResourceStream("LorraRa.Resources.content.gif");
							this.ImgAvatar.Image = new Bitmap(thumbnailStream);
						}

						string PublishTitle = Path.GetFileName(PublishFileName);
						// Picking a file resets the title to the new file's name, replacing
						// anything the user typed for the previous file.
						EdtTitle.Text = PublishTitle;
					}
				}
				finally
				{
					dlg = null;
				}
		}

		private void PgeSelectFile_Show(object sender, System.EventArgs e)
		{
			// This runs when the page is reached with Back. Next is allowed only for a non-empty
			// path that exists on disk.
			WzdPublishing.NextEnabled = (EdtFilePath.Text != "") && File.Exists(EdtFilePath.Text);
		}

		private void PgeSelectCategory_Show(object sender, System.EventArgs e)
		{
			// Coming back to this page keeps the category the user chose. Only ShowFromNext tries
			// to guess one.
			this.Cmbo_Categories.Focus();
			this.WzdPublishing.NextEnabled = (this.Cmbo_Categories.SelectedIndex > 0);
		}

		private void Cmbo_Categories_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 is the placeholder, so any real category enables Next.
			this.WzdPublishing.NextEnabled = (this.Cmbo_Categories.SelectedIndex > 0);
		}

		private void PgeDetails_Show(object sender, System.EventArgs e)
		{
			EdtTitle.Focus();
			// When the page is shown, Next needs a title longer than two characters.
			WzdPublishing.NextEnabled = (EdtTitle.Text.Length > 2);
		}

		private void PgeTags_Show(object sender, System.EventArgs e)
		{
			// On the tags page, Enter adds the typed tags instead of finishing the wizard.
			this.AcceptButton = this.BtnAddTags;
			this.WzdPublishing.NextEnabled = lbTags.Items.Count > 0;
			this.edtTags.Focus();
		}

		private void BtnClose_Click(object sender, System.EventArgs e)
		{
			this.AppExiting = false;
			this.Close();
		}

		private void EstablishWizardScreens(WizardType wizardtype)
		{
			// Binding a new DataSource replaces the combo's items with that list and resets the
			// selection to its placeholder entry.
			switch (wizardtype)
			{
				case WizardType.Advert:
					{
						this.CurrentMediaType = "Advert";
						this.LblSelectCategory.Text = "Select a category for your advert";
						this.Chk_Restricted.Text = "Restricted / Mature content";
						this.LblProvideDetails.Text = "Describe the content of your advert";
						this.LblProvideTags.Text = "Provide one or more tags";
						this.LblKeywords.Text = "Tags describing your advert";
						// DisplayMember shows each category's Description, and ValueMember makes
						// SelectedValue the category's ID, which the finish handler casts to byte.
						this.Cmbo_Categories.DataSource = this._adverttypelist;
						this.Cmbo_Categories.DisplayMember = "Description";
						this.Cmbo_Categories.ValueMember = "ID";

						break;
					}
				case WizardType.Content:
					{
						this.CurrentMediaType = "Content";
						this.LblSelectCategory.Text = "Select a category for your file";
						this.Chk_Restricted.Text = "Restricted / Mature content";
						this.LblProvideDetails.Text = "Describe the content of your file";
						this.LblProvideTags.Text = "Provide one or more tags";
						this.LblKeywords.Text = "Tags describing your file";
						this.Cmbo_Categories.DataSource = this._filetypelist;
						this.Cmbo_Categories.DisplayMember = "Description";
						this.Cmbo_Categories.ValueMember = "ID";
						break;
					}
			}

		}

		private void BtnPublishFile_Click(object sender, EventArgs e)
		{

		}

		private void BtnPublishAdvert_Click(object sender, EventArgs e)
		{

		}

		private void BtnBrowseAvatar_Click(object sender, EventArgs e)
		{
			try
			{
				// This dialog picks an image for the thumbnail. The image is copied into
				// ThumbnailFolder as a thumbnail rather than used directly.
				dlg = new OpenFileDialog();
				dlg.Title = "Select a file from your hard drive to use as an avatar for your file";
				dlg.Multiselect = false;
				// The dialog opens on the current thumbnail only while that file still exists.
				if ((ThumbnailFileName != "") && (File.Exists(ThumbnailFileName)))
				{
					dlg.FileName = ThumbnailFileName;
				}
				else
				{
					dlg.FileName = "";
				}
				DialogResult result = dlg.ShowDialog();
				if (result == DialogResult.OK)
				{
					this.ThumbnailFileName = dlg.FileName;

					Melvefen.ImageProcessing.ThumbNailCreator tn = new Melvefen.ImageProcessing.ThumbNailCreator();
					tn.ThumbnailDirectory = ThumbnailFolder;
					// The chosen image's folder, name and extension are passed in, and the
					// generated thumbnail's path replaces the picked path.
					this.ThumbnailFileName = tn.SaveImageAsThumbnail(Path.GetDirectoryName(ThumbnailFileName), Path.GetFileName(ThumbnailFileName), Path.GetExtension(ThumbnailFileName));
					if (ThumbnailFileName == "")
					{
						System.Reflection.Assembly thisExe;
						thisExe = System.Reflection.Assembly.GetExecutingAssembly();
						System.IO.Stream thumbnailStream = thisExe.GetManifestResourceStream("LorraRa.Resources.content.gif");
						this.ImgAvatar.Image = new Bitmap(thumbnailStream);
						this.ThumbnailFileName = "";
					}
					else
					{
						ImgAvatar.Load(ThumbnailFileName);
					}

				}

			}
			finally
			{

				dlg = null;
			}
		}

		/// <summary>
		/// Items are matched by web reference. Every matching local item gets the service's values
		/// and the list is saved.
		/// </summary>
		private void UpdateLocalContent(object sender, PublishedFile pf)
		{
			// The loop does not stop at the first match. Every local item with the same web
			// reference gets the values, and each match saves the list once.
			foreach (PublishedFile apf in this._PublishedFiles.PublishedFiles)
			{
				if (apf.Webreference == pf.Webreference)
				{
					apf.CopyValues(pf);
					this.SavePublishedFiles();
					if (this.MelvefenForm != null)
					{
						MelvefenForm.UpdateScreen();
					}
				}
			}
		}

		/// <summary>
		/// The access point gets both the local endpoint and the external endpoint from the login
		/// result. IPAddress.Parse throws FormatException if either address string is malformed.
		/// </summary>
		private void StartAccesspointGoodness()
		{
            CyleRia.AccessPoint.ClientInfo ClientDetail = new ClientInfo(
                    this.authobj.Token,
                    this.authobj.UserID,
                    this.authobj.SessionID,
                    this.authobj.LocationID,
                    new IPEndPoint(IPAddress.Parse(authobj.IPAddress), this.authobj.Listenport),
                    new IPEndPoint(IPAddress.Parse(authobj.ExternalIP), this.authobj.ExternalPort));

			// The manager is stored in the field that DoLogOut later exchanges for null.
			this.accessPointManager = new AccessPointManager(ClientDetail);

			this.accessPointListProvider = new AccessPointListProvider();
			// Errors from the list provider go through ProcessAuthorisationErrors, which may
			// suspend its calls and log out.
			this.accessPointListProvider.WebServiceExceptionOccurred += new StringEventHandler(AccessPointListProvider_WebServiceExceptionOccurred);
			this.accessPointManager.AccessPointListProvider = this.accessPointListProvider;

			// Start is called only after the list provider and registration service are attached
			// to the manager.
			this.accessPointManager.AccessPointRegistrationService = new AccessPointRegistrationService();
			this.accessPointManager.Start();
		}

		void AccessPointListProvider_WebServiceExceptionOccurred(object sender, StringEventArgs args)
		{
			ProcessAuthorisationErrors(args.Message);
		}

		/// <summary>
		/// Failures of the update check are ignored. The "up to date" box appears only when the
		/// user asked for the check.
		/// </summary>
		private void CheckForUpdates(bool DisplayUserResponse)
		{
			try
			{
				// This check runs on the UI thread. A required update opens the update window as a
				// modal dialog.
				VersionCheckerResponse rsp = VersionChecker.CheckForUpdatedVersion();
                if (rsp.UpdateRequired)
                {
                    UpdateForm fUpdate = VersionChecker.DisplayUpdateRequired(rsp);
                    if (fUpdate != null)
                    {
                        fUpdate.Reponse = rsp;
                        fUpdate.ShowDialog();
                    }
                }
                else
                {
                    if (DisplayUserResponse)
                    {
                        MessageBox.Show("melvefen is up to date", "melvefen - Version Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
			}
			catch
			{
			}

		}
		private void edtTags_TextChanged_1(object sender, EventArgs e)
		{
			// Text made only of spaces leaves Add disabled, because it is trimmed before the
			// check.
			this.BtnAddTags.Enabled = this.edtTags.Text.Trim() != "";
		}

        /// <summary>
        /// Publish and Log Out are offered only while the wizard is minimized or hidden and no
        /// publish is in progress.
        /// </summary>
        private void MnuPopup_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Mnu_Publish_Now.Enabled = ((this.WindowState == FormWindowState.Minimized || !this.Visible) && (PublishingInProgress == false));
            this.mnu_LogOut.Enabled = this.Mnu_Publish_Now.Enabled;
        }

        private void aboutMelvefenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This is the same single-instance About window that the My Melvefen window opens,
            // shared through the aboutfrm field.
            if (aboutfrm == null)
            {
                aboutfrm = new AboutForm();
                aboutfrm.FormClosed += new FormClosedEventHandler(FrmAbout_FormClosed);
                aboutfrm.Show();
            }
            else
            {
                WindowsHelper.ActivateWindow(aboutfrm.Text);
            }
        }

        private void FrmAbout_FormClosed(object sender, FormClosedEventArgs e)
        {
            aboutfrm = null;
        }

        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // This runs the same help launch as the My Melvefen Help button. Failures are logged
            // only.
            try
            {
                LorraRa.Properties.Settings settings = LorraRa.Properties.Settings.Default;
                string HelpURL = settings.HelpURL;
                System.Diagnostics.Process.Start(HelpURL);
            }
            catch (Exception exc)
            {
                Log.Exception("Help Link Click", exc);
            }
        }

        private void Mnu_Settings_Click(object sender, EventArgs e)
        {
            // Unlike MelvefenForm_SettingsClick, this path does not assign Authobject before
            // showing the form.
            if (settingsfrm == null)
            {
                settingsfrm = new SettingsForm();
                settingsfrm.FormClosed += new FormClosedEventHandler(FrmSettings_FormClosed);
                settingsfrm.Show();
            }
            else
            {
                WindowsHelper.ActivateWindow(settingsfrm.Text);
            }
        }

        private void FrmSettings_FormClosed(object sender, FormClosedEventArgs e)
        {
            settingsfrm = null;
        }

        private void PgeTypeSelect_ShowFromBack(object sender, EventArgs e)
        {
            // Both radio buttons are in the same container, so at most one is checked, and
            // RadFiles starts checked in the designer.
            this.RadFiles.Focus();
            this.WzdPublishing.NextEnabled = (RadAdvert.Checked | RadFiles.Checked);
        }

        private void RadAdvert_CheckedChanged(object sender, EventArgs e)
        {
            WzdPublishing.NextEnabled = (RadAdvert.Checked | RadFiles.Checked);
        }

        /// <summary>
        /// Rebinding the category list to the chosen type resets the selection to the placeholder.
        /// </summary>
        private void PgeTypeSelect_CloseFromNext(object sender, Gui.Wizard.PageEventArgs e)
		{
			// The category list is bound before the category page is shown, so that page's guess
			// and its placeholder check run against the right list.
			if (RadFiles.Checked)
			{
				this.Cmbo_Categories.DataSource = this._filetypelist;
				this.Cmbo_Categories.DisplayMember = "Description";
				this.Cmbo_Categories.ValueMember = "ID";
				this.EstablishWizardScreens(WizardType.Content);
			}
			else
			{
				this.Cmbo_Categories.DataSource = this._adverttypelist;
				this.Cmbo_Categories.DisplayMember = "Description";
				this.Cmbo_Categories.ValueMember = "ID";
				this.EstablishWizardScreens(WizardType.Advert);
			}
		}

        private void ChkConfirmRights_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking the rights box alone is not enough. Finish also needs at least one tag in
            // the list.
            this.WzdPublishing.NextEnabled = ChkConfirmRights.Checked && (lbTags.Items.Count > 0);
        }

        private void PgeTypeSelect_ShowFromNext(object sender, EventArgs e)
        {
            // Focus goes to whichever radio is already checked, so Enter or Space keeps the
            // current choice.
            if (this.RadFiles.Checked)
            {
                this.RadFiles.Focus();
            }
            else
            {
                this.RadAdvert.Focus();
            }
            this.WzdPublishing.NextEnabled = (RadAdvert.Checked | RadFiles.Checked);
        }

        /// <summary>
        /// The initial type follows the My Melvefen tab that is showing: Files or Adverts. With no
        /// window open it defaults to File.
        /// </summary>
        private void PgeSelectFile_ShowFromNext(object sender, EventArgs e)
        {
            if (MelvefenForm != null)
            {
                if (MelvefenForm.ControlMyMelvefen.SelectedTab == MelvefenForm.PgeFiles)
                {
                    this.RadFiles.Checked = true;
                }
                else if (MelvefenForm.ControlMyMelvefen.SelectedTab == MelvefenForm.PgeAdverts)
                {
                    this.RadAdvert.Checked = true;
                }
            }
            else
            {
                this.RadFiles.Checked = true;
            }
            // Focus goes to the read-only path box. Browse is the way to change the file.
            this.EdtFilePath.Focus();
        }

        private void WzdPublishing_Load(object sender, EventArgs e)
        {
            // The wizard's Next button becomes the form's default once the wizard control has
            // loaded.
            SetWizardNextDefault();
        }

        /// <summary>
        /// The Next or Finish button is found by its control names inside the wizard. If those
        /// names change, Enter no longer advances the wizard. When both buttons are present, the
        /// last one found wins.
        /// </summary>
        private void SetWizardNextDefault()
        {
            foreach (Control c in this.WzdPublishing.Controls)
            {
                if (c.Name == "pnlButtons")
                {
                    // The cast assumes the control named "pnlButtons" is a DividerPanel. Any other
                    // type with that name would throw InvalidCastException.
                    Gui.DividerPanel.DividerPanel pnlButtons = (Gui.DividerPanel.DividerPanel)c;
                    
                    foreach(Control cc in pnlButtons.Controls)
                    {
                        if ((cc.Name == "btnNext") || (cc.Name == "btnFinish"))
                        {
                            this.AcceptButton = (Button)cc;
                        }
                    }
                }
            }
        }

        private void PgeTags_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            // Leaving the tags page with Back restores Next as the default button, which
            // PgeTags_Show had replaced with Add.
            SetWizardNextDefault();
        }

        private void EdtTitle_Enter(object sender, EventArgs e)
        {
            // On entering the title, the default button is set to Next again, so Enter in the
            // title moves the wizard on.
            SetWizardNextDefault();
        }

        private void EdtTitle_Leave(object sender, EventArgs e)
        {
            // Enter in other fields is not tied to any button after leaving the title.
            this.AcceptButton = null;
        }

        private void PgeDetails_CloseFromBack(object sender, Gui.Wizard.PageEventArgs e)
        {
            // This handler is wired to both closing directions of the details page, so the default
            // button is reset whichever way the user leaves it.
            SetWizardNextDefault();
        }

        /// <summary>
        /// A left click on the tray icon opens the same context menu as a right click. This is done
        /// by calling the NotifyIcon's non-public ShowContextMenu method through reflection, and it
        /// happens only while the form is hidden.
        /// </summary>
        private void TrayNotifyIcon_Click(object sender, EventArgs e)
        {
            if (!this.Visible && !this._dblclicking)
            {
                // Calling the private method ShowContextMenu using reflection; where NotifyIcon has
                // none (Mono), the menu is shown here unless the right button has opened it already
                System.Reflection.MethodInfo showContextMenu = this.TrayNotifyIcon.GetType().GetMethod("ShowContextMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // When the method exists, the NotifyIcon shows its own context menu. Otherwise the
                // menu is shown at the cursor unless it is already open.
                if (showContextMenu != null)
                    showContextMenu.Invoke(TrayNotifyIcon, null);
                else if (!this.MnuPopup.Visible)
                    this.MnuPopup.Show(Cursor.Position);
            }
        }

        private void LblMaxLengthDescription_Click(object sender, EventArgs e)
        {

        }

        private void lblSelectType_Click(object sender, EventArgs e)
        {

        }

        private void BtnClear_Click(object sender, EventArgs e)
        {
            // A Yes answer puts back the embedded default image and clears the thumbnail path, so
            // the item is saved without a thumbnail.
            if (MessageBox.Show("Clear this thumbnail image?", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                System.Reflection.Assembly thisExe;
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                System.IO.Stream thumbnailStream = thisExe.GetManifestResourceStream("LorraRa.Resources.content.gif");
                this.ImgAvatar.Image = new Bitmap(thumbnailStream);
                this.ThumbnailFileName = "";
            }
        }

        /// <summary>
        /// The category is guessed from the file's MIME type. For example, application/zip selects
        /// the first category starting with "archive". FindString returns -1 when nothing matches,
        /// which leaves Next disabled below. An item being edited keeps the category it has.
        /// </summary>
        private void PgeSelectCategory_ShowFromNext(object sender, EventArgs e)
        {
            this.Cmbo_Categories.Focus();

            string extension = FileExtensionHelper.GetHeaderTypeForExtension(Path.GetExtension(this.EdtFilePath.Text));
            // A file type that maps to the generic octet-stream type, or an item being edited,
            // skips the guess and keeps the current selection.
            if (extension != System.Net.Mime.MediaTypeNames.Application.Octet && this._EditingFile == null)
            {
                // The type is split at the slash into a prefix and a postfix, and both are
                // compared in lower case.
                string prefix = extension.Substring(0, extension.IndexOf("/")).ToLower();
                string postfix = extension.Substring(extension.IndexOf("/") + 1, (extension.Length - (extension.IndexOf("/") + 1))).ToLower();
                switch (prefix)
                {
                    case "application": //Map to document
                        switch(postfix)
                        {
                            case "msword": 
                            case "x-msexcel":
                            case "pdf":
                            case "mspowerpointpot":
                                // FindString matches the start of an item's displayed Description
                                // and ignores case. "document" therefore matches a category shown
                                // as "Documents".
                                this.Cmbo_Categories.SelectedIndex = this.Cmbo_Categories.FindString("document");
                                break;

                            case "lzh":
                            case "lha":
                            case "zip":
                                this.Cmbo_Categories.SelectedIndex = this.Cmbo_Categories.FindString("archive");
                                break;

                            default:
                                // Any other application subtype selects the first category whose
                                // description starts with "application".
                                this.Cmbo_Categories.SelectedIndex = this.Cmbo_Categories.FindString("application");
                                break;
                        }
                        break;
                    
                    case "audio":  //Map to audio
                        this.Cmbo_Categories.SelectedIndex = this.Cmbo_Categories.FindString("audio");
                        break;
                    
                    case "image":  //Map to image
                        this.Cmbo_Categories.SelectedIndex = this.Cmbo_Categories.FindString("image");
                        break;
                        
                    case "text":  //Map to document
                        this.Cmbo_Categories.SelectedIndex = this.Cmbo_Categories.FindString("document");
                        break;

                    case "video": //Map to video
                        this.Cmbo_Categories.SelectedIndex = this.Cmbo_Categories.FindString("video");
                        break;
                }
            }
            // A failed guess sets SelectedIndex to -1 and the placeholder is index 0, so Next is
            // enabled only when a real category is selected.
            this.WzdPublishing.NextEnabled = (this.Cmbo_Categories.SelectedIndex > 0);
        }

        #region Stuff from the committee
        /// <summary>
        /// Web service calls are suspended before the error is classified. They resume only when
        /// the error does not lead to a logout, or when classification itself throws.
        /// </summary>
        private void ProcessAuthorisationErrors(string ErrorMessage)
        {
            if (accessPointListProvider != null)
            {
                accessPointListProvider.SuspendWebServiceCalls();
            }
            try
            {
                // The error message text is classified into an AuthorisationErrorType before the
                // decision thread starts.
                AuthorisationErrorType ErrorType = AuthorisationExceptionHandler.processException(ErrorMessage);
                // The decision runs on a background thread. A logout is posted to the UI thread, as
                // it closes the windows and may open the login dialog.
                Thread errorThread = new Thread(new ParameterizedThreadStart(DoErrorThread));
                // A background thread does not keep the process running, so exiting does not wait
                // for it.
                errorThread.IsBackground = true;
                errorThread.Start(ErrorType);
            }
            catch
            {
                if (accessPointListProvider != null)
                {
                    accessPointListProvider.ResumeWebServiceCalls();
                }
            }
        }

        private void DoErrorThread(object errorType)
        {
            // The parameter arrives as an object from ParameterizedThreadStart and is unboxed back
            // to the enum here.
            AuthorisationErrorType et = (AuthorisationErrorType)errorType;

            switch (et)
            {
                // These three error types end the session. Any other type just lets the suspended
                // web service calls continue.
                case AuthorisationErrorType.passwordChanged:
                case AuthorisationErrorType.sessionExpired:
                case AuthorisationErrorType.userBlocked:
                    // BeginInvoke returns at once, and the logout then runs on the UI thread that
                    // owns the windows it closes.
                    this.BeginInvoke(new MethodInvoker(delegate { DoLogOut(et); }));
                    break;
                default:
                    if (accessPointListProvider != null)
                    {
                        accessPointListProvider.ResumeWebServiceCalls();
                    }
                    break;
            }
        }

        /// <summary>
        /// dlg is non-null only while a file dialog is open. That dialog is closed first so the
        /// form can close.
        /// </summary>
        public void CloseForm()
        {
            // When called from another thread, CloseForm runs itself again on the UI thread
            // through Invoke and waits for it to finish.
            if (this.InvokeRequired)
            {
                CloseFormDelegate d = new CloseFormDelegate(CloseForm);
                this.Invoke(d);
            }
            else
            {
                if (this.dlg != null)
                {
                    // The open file dialog is found by its title and closed. Otherwise its modal
                    // loop would keep the form from closing.
                    WindowsHelper.CloseDownWindow(this.dlg.Title);
                }
                this.Close();
            }
        }

        private bool DoSynchronizeContent()
        {
            // With no publisher, that is while logged out, nothing is synced and the result is
            // still true. Only an exception from the sync returns false.
            bool Success = true;
            try
            {
                if (_Publisher != null)
                {
                    _Publisher.SynchroniseContent();
                }
            }
            catch
            {
                Success = false;
            }
            return Success;
        }
        #endregion


	}
}
