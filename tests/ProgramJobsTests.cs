/*
 * Drives the program's main form FrmPublishing inside the test process as a user would, reading
 * and calling its private members by reflection, against the StandInServerFixture. ProgramFixture,
 * one instance shared by every ProgramJobsTests test, saves and later restores the program's
 * registry values and folders, then runs one STA UI thread whose message loop outlives each form.
 * On and Later run code on that thread, waiting or queued; Until polls; Window and Answer find and
 * close dialogs; Opens records a URL the program opens. Tests share the one program, so each first
 * brings it to the state it needs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using LorraRa;
using Melvefen.Published;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>The program's FrmPublishing on a UI thread of its own, against the stand-in server.</summary>
    public class ProgramFixture : IDisposable
    {
        /// <summary>
        /// Created and disposed with this fixture, so the server lives as long as the program under
        /// test.
        /// </summary>
        public readonly StandInServerFixture Server = new StandInServerFixture();
        /// <summary>
        /// A per-run folder that the constructor puts first on PATH, so the scripts Opens writes
        /// there are the ones found.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "jobs" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Exceptions raised on the UI thread, added under a lock by the ThreadException handler.
        /// </summary>
        public readonly List<Exception> Errors = new List<Exception>();
        /// <summary>
        /// Volatile because it is assigned on the UI thread and polled from the test thread.
        /// </summary>
        public volatile FrmPublishing Main;
        public int ListenPort;
        readonly Thread ui;
        /// <summary>
        /// A control created on the UI thread; its Invoke and BeginInvoke carry every action there.
        /// </summary>
        Control keeper;
        /// <summary>
        /// Undo steps run in Dispose in the order they were added.
        /// </summary>
        readonly List<Action> restore = new List<Action>();
        readonly string exeDir = Path.GetDirectoryName(Application.ExecutablePath);

        public ProgramFixture()
        {
            Directory.CreateDirectory(Dir);
            // The colon is the Unix PATH separator, and Dir goes first so its programs win over
            // system ones.
            Environment.SetEnvironmentVariable("PATH", Dir + ":" + Environment.GetEnvironmentVariable("PATH"));
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                RegistryKey key = root.CreateSubKey(@"Software\MelvefenSN\Settings");
                // Each value is saved with its kind, so the restore step can delete values added
                // since and rewrite the saved ones exactly.
                var saved = key.GetValueNames().ToDictionary(n => n, n => Tuple.Create(key.GetValue(n), key.GetValueKind(n)));
                restore.Add(() =>
                {
                    key = root.CreateSubKey(@"Software\MelvefenSN\Settings");
                    foreach (string n in key.GetValueNames().Where(n => !saved.ContainsKey(n))) key.DeleteValue(n);
                    foreach (var v in saved) key.SetValue(v.Key, v.Value.Item1, v.Value.Item2);
                });
            }
            // Only folders absent before the run are deleted at the end; foreach gives each lambda
            // its own d.
            foreach (string d in new[] { "Thumbs", "Profile" })
                if (!Directory.Exists(Path.Combine(exeDir, d))) restore.Add(() => Directory.Delete(Path.Combine(exeDir, d), true));
            // AutoLogin off, so the first Start opens the login dialog instead of signing in by
            // itself.
            new Melvefen.Client.Settings.UsersettingsObject().Store("Settings", "AutoLogin", false);
            // A free port for the program's listener, written to the settings on every Start.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            ListenPort = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // Mono's own context posts async completions to the thread that made its first control, maybe another class's:
            // this UI thread, whose loop outlives each FrmPublishing, posts them to itself.
            Application.ThreadException += (s, e) => { lock (Errors) Errors.Add(e.Exception); };
            ui = new Thread(() =>
            {
                // AutoInstall off, so making the control does not install its own context over the
                // one set next.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                Control c = new Control();
                c.CreateControl();
                // PostTo routes the thread's async completions back through the control, which
                // keeps them on this thread.
                SynchronizationContext.SetSynchronizationContext(new PostTo(c));
                keeper = c;
                // A loop with no form keeps running while forms come and go, until Dispose calls
                // ExitThread.
                Application.Run();
            }) { IsBackground = true };
            // STA, which the clipboard calls in one test need.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // The helpers use keeper, so the constructor waits for the UI thread to set it before
            // starting the program.
            Until(() => keeper != null);
            Start();
        }

        public static void Set(string name, object value) { Registry.CurrentUser.CreateSubKey(@"Software\MelvefenSN\Settings").SetValue(name, value); }

        /// <summary>Starts the program's main form; its login dialog opens unless it signs in by itself.</summary>
        public void Start()
        {
            Set("ListenPort", ListenPort);
            // The form is built and shown on the UI thread; Until waits for Main to be assigned.
            keeper.BeginInvoke((Action)(() => { Main = new FrmPublishing(); Main.Show(); }));
            Until(() => Main != null);
        }

        /// <summary>
        /// Later queues and returns at once, for actions that open a modal dialog: Invoke would
        /// wait until the dialog closed.
        /// </summary>
        public void Later(Action a) { keeper.BeginInvoke(a); }
        public T On<T>(Func<T> f) { return (T)keeper.Invoke(f); }
        public void On(Action a) { keeper.Invoke(a); }
        public object Field(string name) { return Get(Main, name); }
        /// <summary>
        /// Finds a public or non-public instance field by name; a wrong name leaves GetField null
        /// and the call throws.
        /// </summary>
        public static object Get(object o, string name) { return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o); }
        /// <summary>
        /// Only non-public instance methods are found.
        /// </summary>
        public static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args); }
        public static T Find<T>(Control c, string name) where T : Control { return (T)Get(c, name); }

        public static T Until<T>(Func<T> f, int ms = 15000)
        {
            // Polls every 50 ms until f returns a non-default value, failing after ms (15 s by
            // default). For bool this waits for true; for int, a genuine 0 is taken as not ready.
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); ; Thread.Sleep(50))
            {
                T v = f();
                if (!EqualityComparer<T>.Default.Equals(v, default(T))) return v;
                Assert.True(DateTime.Now < end, "timed out");
            }
        }

        /// <summary>The open form that matches, found on the UI thread (modal dialogs included).</summary>
        public Form Window(Func<Form, bool> match) { return Until(() => On(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f)))); }

        /// <summary>Answers the message box the UI thread shows with the given result; its text.</summary>
        public string Answer(DialogResult result)
        {
            // The message box is found by its type name, its text read from the msgbox_text field,
            // and setting DialogResult closes it and returns that result to the code that showed
            // it.
            Form box = Window(f => f.GetType().Name == "MessageBoxForm");
            return On(() => { string text = (string)Get(box, "msgbox_text"); box.DialogResult = result; return text; });
        }

        /// <summary>
        /// Waits until the main form's LoginForm exists and is visible.
        /// </summary>
        public FrmLogin Login { get { return Until(() => On(() => { FrmLogin f = Field("LoginForm") as FrmLogin; return f != null && f.Visible ? f : null; })); } }
        public bool LoggedIn { get { return (bool)Field("LoggedIn"); } }
        /// <summary>
        /// Waits until the main form's MelvefenForm exists.
        /// </summary>
        public FrmMyMelvefen MyMelvefen { get { return Until(() => Field("MelvefenForm") as FrmMyMelvefen); } }

        public void SignIn(string user, string password, bool remember = false, bool auto = false)
        {
            FrmLogin login = Login;
            On(() => { login.Username = user; login.Password = password; login.RememberUserName = remember; login.AutomaticallyLogMeIn = auto; });
            // Clicking until OK turns disabled confirms a sign-in started; a click that did
            // nothing leaves it enabled and is repeated.
            Until(() => On(() => { login.btnOK.PerformClick(); return !login.btnOK.Enabled; }));
        }

        /// <summary>The running program, signed in as alice.</summary>
        public FrmPublishing SignedIn()
        {
            // Signs in only when needed, then waits for both the flag and the My Melvefen form.
            if (!LoggedIn) { SignIn("alice", "secret"); Until(() => LoggedIn && Field("MelvefenForm") != null); }
            return Main;
        }

        public void Exit()
        {
            if (Main == null) return;
            // An open login dialog is closed first, so the exit runs with no dialog open.
            On(() => { Form login = Field("LoginForm") as Form; if (login != null) login.Close(); });
            bool closed = false;
            // The handler is attached and the exit clicked in one queued step on the UI thread.
            Later(() => { Main.FormClosed += (s, e) => closed = true; ((ToolStripMenuItem)Field("Mnu_Exit")).PerformClick(); });
            Until(() => closed);
            On(() => Main.Dispose());
            Thread.Sleep(2000); // a login dialog opened sooner after a log-out does not show (see report)
            // Cleared so the next Start makes a new form.
            Main = null;
        }

        /// <summary>Mono opens a URL by running the program of that name on the PATH first: one that records it stands in for the browser or mail client.</summary>
        public Func<bool> Opens(string url)
        {
            string program = Path.Combine(Dir, url), mark = Path.Combine(Dir, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.GetDirectoryName(program));
            File.WriteAllText(program, "#!/bin/sh\ntouch " + mark + "\n");
            // chmod makes the script runnable, and WaitForExit makes sure it is before the URL is
            // opened.
            System.Diagnostics.Process.Start("chmod", "+x '" + program + "'").WaitForExit();
            return () => File.Exists(mark);
        }

        public void Dispose()
        {
            // The program exits first, then the UI loop stops, then the server is disposed and the
            // saved settings and folders come back.
            Exit();
            keeper.Invoke((Action)Application.ExitThread);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            Server.Dispose();
            foreach (Action a in restore) a();
            Directory.Delete(Dir, true);
        }
    }

    /// <summary>
    /// Sends all posted work to one control: Post queues it with BeginInvoke, Send waits for it
    /// with Invoke.
    /// </summary>
    class PostTo : SynchronizationContext
    {
        readonly Control control;
        public PostTo(Control control) { this.control = control; }
        public override void Post(SendOrPostCallback d, object state) { control.BeginInvoke(d, state); }
        public override void Send(SendOrPostCallback d, object state) { control.Invoke(d, state); }
    }

    /// <summary>
    /// The one ProgramFixture is shared by every test in this class, and the order of the tests is
    /// not fixed, so each test sets up what it needs.
    /// </summary>
    public class ProgramJobsTests : IClassFixture<ProgramFixture>
    {
        readonly ProgramFixture app;

        public ProgramJobsTests(ProgramFixture app) { this.app = app; }

        [Fact]
        public void SignInNeedsBothFieldsAndRefusesAWrongPassword()
        {
            if (app.Main == null) app.Start();
            // When signed in, log out, wait two seconds, then reopen the login dialog through
            // Later because it may be modal.
            if (app.LoggedIn) { app.Later(() => ((ToolStripMenuItem)app.Field("mnu_LogOut")).PerformClick()); ProgramFixture.Until(() => !app.LoggedIn); Thread.Sleep(2000); app.Later((Action)(() => ProgramFixture.Call(app.Main, "MnuLogIn_Click", null, EventArgs.Empty))); }
            FrmLogin login = app.Login;
            app.On(() =>
            {
                // OK stays disabled while the password is empty; ticking automatic log-in also
                // ticks remember, and clearing remember clears automatic log-in.
                login.Username = "alice"; login.Password = "";
                Assert.False(login.btnOK.Enabled);
                login.Password = "wrong";
                Assert.True(login.btnOK.Enabled);
                login.AutomaticallyLogMeIn = true;
                Assert.True(login.RememberUserName);
                login.RememberUserName = false;
                Assert.False(login.AutomaticallyLogMeIn);
            });
            // Queued because the refusal shows a modal box, which Answer then closes.
            app.Later((Action)(() => login.btnOK.PerformClick()));
            Assert.Equal("Invalid user name and password.  Please try again", app.Answer(DialogResult.OK));
            // After a refusal the dialog stays open with its password cleared and Cancel enabled
            // again.
            Until(() => app.On(() => login.Visible && login.Password == "" && login.btnCancel.Enabled));
            Assert.False(app.LoggedIn);
            app.SignIn("alice", "secret");
            FrmMyMelvefen my = app.MyMelvefen;
            Assert.True(app.LoggedIn);
            // The greeting is "Hello" followed by the user name.
            Assert.Equal("Hello alice", app.On(() => ((ToolStripItem)ProgramFixture.Get(my, "LblUserName")).Text));
        }

        static object Get(object o, string name) { return ProgramFixture.Get(o, name); }
        static T Until<T>(Func<T> f) { return ProgramFixture.Until(f); }
        static List<string[]> Rows(FrmMyMelvefen my, string list)
        {
            // Each row becomes the texts of its subitems, column 0 first.
            return ((ListView)Get(my, list)).Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text).ToArray()).ToList();
        }
        /// <summary>
        /// Runs on the UI thread and waits, so it suits only clicks that open no modal dialog.
        /// </summary>
        void Click(object control, string name) { app.On(() => { object c = Get(control, name); if (c is ToolStripItem) ((ToolStripItem)c).PerformClick(); else ((Button)c).PerformClick(); }); }
        void Select(ListView list, int row) { app.On(() => { list.SelectedIndices.Clear(); list.SelectedIndices.Add(row); }); }

        /// <summary>Publishes a file queued as the partner programs queue one, through the wizard's pages as a user would; the item once it has its URL.</summary>
        PublishedFile Publish(string name, bool advert, string tags, string category = null)
        {
            string path = Path.Combine(app.Dir, name);
            // A .png name gets a real 200 by 100 bitmap, so the program can make a thumbnail;
            // other names get plain text.
            if (name.EndsWith(".png")) using (Bitmap b = new Bitmap(200, 100)) b.Save(path);
            else File.WriteAllText(path, "content of " + name);
            FrmPublishing main = app.SignedIn();
            Gui.Wizard.Wizard wizard = (Gui.Wizard.Wizard)app.Field("WzdPublishing");
            Action<string> press = n => ProgramFixture.Find<Button>(wizard, n).PerformClick();
            app.On(() =>
            {
                ((List<object>)app.Field("_PublishList")).Add(path);
                ProgramFixture.Call(main, "PublishNext");
                press("btnNext");
                ((RadioButton)app.Field(advert ? "RadAdvert" : "RadFiles")).Checked = true;
                press("btnNext");
                ComboBox categories = (ComboBox)app.Field("Cmbo_Categories");
                if (category != null) categories.SelectedIndex = categories.FindString(category);
                // With no category named, the guess stands; index 0 counts as no choice here, and
                // index 1 is taken instead.
                if (categories.SelectedIndex <= 0) categories.SelectedIndex = 1;
                // The following two pages are passed with what they already hold.
                press("btnNext");
                press("btnNext");
                ((TextBox)app.Field("edtTags")).Text = tags;
                ((Button)app.Field("BtnAddTags")).PerformClick();
                ((CheckBox)app.Field("ChkConfirmRights")).Checked = true;
                press("btnFinish");
            });
            PublishedFileList list = (PublishedFileList)app.Field("_PublishedFiles");
            // The item counts as published only once its URL, which the service's answer supplies,
            // ends in ".melvefen".
            return Until(() => app.On(() => list.PublishedFiles.FirstOrDefault(p => p.Filepath == path && p.URL.EndsWith(".melvefen"))));
        }

        [Fact]
        public void WizardPublishesAFileAndAnAdvertThatAreListedWithTheirUrls()
        {
            // The tags "sea, Sand ,SEA" are trimmed, "SEA" is dropped as a duplicate of "sea"
            // regardless of case, and the list comes out as "Sand", "sea".
            PublishedFile file = Publish("beach.png", false, "sea, Sand ,SEA");
            PublishedFile advert = Publish("bike.txt", true, "bike");
            Assert.Equal("Image", file.ContentType.Description);
            Assert.True(File.Exists(file.Thumbnailpath));
            Assert.Equal(new[] { "Sand", "sea" }, file.Taglist);
            Assert.Equal("Advert", advert.Type);
            // The advert's category, left unchosen, comes out as "For sale".
            Assert.Equal("For sale", advert.ContentType.Description);
            FrmMyMelvefen my = app.MyMelvefen;
            string url = "http://alice.localhost:3004/" + file.URL;
            // Column 1 holds the file name and column 2 the URL.
            Assert.Contains(app.On(() => Rows(my, "lvSharedFiles")), r => r[2] == url && r[1] == "beach.png");
            Assert.Contains(app.On(() => Rows(my, "lvAdverts")), r => r[2] == "http://alice.localhost:3004/" + advert.URL);
        }

        [Fact]
        public void MyMelvefenSortsByAColumnAndPreviewsWithBackAndForward()
        {
            Publish("alpha.mp3", false, "one");
            Publish("bravo.mp3", false, "two");
            FrmMyMelvefen my = app.MyMelvefen;
            ListView files = (ListView)Get(my, "lvSharedFiles");
            Func<List<string>> titles = () => app.On(() => Rows(my, "lvSharedFiles").Select(r => r[1]).ToList());
            // OnColumnClick is protected and called by reflection; the first click on a column
            // sorts ascending, the second descending, both case-insensitive.
            app.On(() => ProgramFixture.Call(files, "OnColumnClick", new ColumnClickEventArgs(1)));
            Assert.Equal(titles().OrderBy(t => t, StringComparer.CurrentCultureIgnoreCase), titles());
            app.On(() => ProgramFixture.Call(files, "OnColumnClick", new ColumnClickEventArgs(1)));
            Assert.Equal(titles().OrderByDescending(t => t, StringComparer.CurrentCultureIgnoreCase), titles());

            SummaryViewer.SummaryViewer viewer = (SummaryViewer.SummaryViewer)Get(my, "VwrContentSummary");
            Func<string> shown = () => app.On(() => ProgramFixture.Find<Label>(viewer, "LblTitle").Text);
            Select(files, 1);
            // Row 1 is selected, so the preview shows the second title; Back then moves to row 0
            // and Forward returns to row 1.
            Click(my, "BtnPreviewPane");
            Assert.Equal(titles()[1], shown());
            // Opening the preview un-collapses the split container's second panel.
            Assert.False(app.On(() => ((SplitContainer)Get(my, "SpContFiles")).Panel2Collapsed));
            app.On(() => ProgramFixture.Find<Button>(viewer, "BtnBack").PerformClick());
            Assert.Equal(titles()[0], shown());
            app.On(() => ProgramFixture.Find<Button>(viewer, "BtnForward").PerformClick());
            Assert.Equal(titles()[1], shown());
        }

        [Fact]
        public void MyMelvefenEditsUnpublishesRepublishesMailsAndDeletes()
        {
            PublishedFile pf = Publish("charlie.mp3", false, "three", "Video");
            FrmMyMelvefen my = app.MyMelvefen;
            ListView files = (ListView)Get(my, "lvSharedFiles");
            // The last column holds the item's UniqueID; the row index is looked up afresh because
            // the lists are rebuilt.
            Func<int> row = () => app.On(() => Rows(my, "lvSharedFiles").FindIndex(r => r.Last() == pf.UniqueID.ToString()));
            // The service's answer rebuilds the lists, dropping the selection, so each step waits for it.
            int answered = 0;
            // Counted in a handler on the UI thread and read there through On.
            app.On(() => ((PublishServiceObject)app.Field("_Publisher")).UpdatingComplete += (s, e, p, w) => answered++);

            Select(files, row());
            Click(my, "BtnEditPublication");
            Gui.Wizard.Wizard wizard = (Gui.Wizard.Wizard)app.Field("WzdPublishing");
            app.On(() =>
            {
                // Two Next clicks reach the category page.
                for (int i = 0; i < 2; i++) ProgramFixture.Find<Button>(wizard, "btnNext").PerformClick();
                // The category page keeps the item's own category instead of the one its file type suggests.
                Assert.Equal("Video", ((ComboBox)app.Field("Cmbo_Categories")).Text);
                ProgramFixture.Find<Button>(wizard, "btnNext").PerformClick();
                ((TextBox)app.Field("EdtTitle")).Text = "Charlie live";
                ProgramFixture.Find<Button>(wizard, "btnNext").PerformClick();
                ProgramFixture.Find<Button>(wizard, "btnFinish").PerformClick();
            });
            // Waits for exactly one service answer and the new title in the list.
            Until(() => app.On(() => answered == 1 && Rows(my, "lvSharedFiles").Any(r => r[1] == "Charlie live")));

            // Unpublish and then republish, each confirmed with Yes, each waiting for a further
            // answer and for Published to match.
            foreach (string button in new[] { "BtnUnPublishPublication", "BtnPublishPublication" })
            {
                int before = app.On(() => answered);
                Select(files, row());
                Assert.True(app.On(() => ((ToolStripItem)Get(my, button)).Enabled));
                // Queued because the confirmation box is modal.
                app.Later((Action)(() => ((ToolStripItem)Get(my, button)).PerformClick()));
                Assert.StartsWith("Are you sure you want to " + (button == "BtnPublishPublication" ? "republish" : "unpublish"), app.Answer(DialogResult.Yes));
                bool published = button == "BtnPublishPublication";
                Assert.True(Until(() => app.On(() => answered > before && pf.Published == published)));
            }

            // The e-mail button must open exactly this mailto URL, with the item's full address as
            // the body.
            Func<bool> mailed = app.Opens("mailto:?subject=Hey, Check out my Melvefen published file.  Follow the URL to download it&body=http://alice.localhost:3004/" + pf.URL);
            Select(files, row());
            Click(my, "BtnEmail");
            Until(mailed);

            Select(files, row());
            app.Later((Action)(() => ((ToolStripItem)Get(my, "btnDeletePublication")).PerformClick()));
            // The delete confirmation names the file; after Yes its row and its list entry are
            // gone.
            Assert.Contains("remove charlie.mp3", app.Answer(DialogResult.Yes));
            Until(() => row() < 0);
            Assert.DoesNotContain(pf, app.On(() => ((PublishedFileList)app.Field("_PublishedFiles")).PublishedFiles));
        }

        [Fact]
        public void UpdateCheckShowsTheUpdateWindowOnlyForANewerVersion()
        {
            app.SignedIn();
            ToolStripItem check = (ToolStripItem)Get(app.MyMelvefen, "checkForUpdatesToolStripMenuItem");
            app.Later((Action)(() => check.PerformClick()));
            // With the served version.xml unchanged, the check reports the program as up to date.
            Assert.Equal("melvefen is up to date", app.Answer(DialogResult.OK));
            string version = Path.Combine(app.Server.Data, "version.xml"), released = File.ReadAllText(version);
            File.WriteAllText(version, released.Replace("<Major>1</Major>", "<Major>99</Major>"));
            try
            {
                app.Later((Action)(() => check.PerformClick()));
                UpdateForm update = (UpdateForm)app.Window(f => f is UpdateForm);
                Assert.Equal("99.0.0.0", app.On(() => update.Version));
                app.On(() => update.Close());
            }
            finally
            {
                File.WriteAllText(version, released);
            }
        }

        [Fact]
        public void SettingsAboutAndHelpOpenFromTheMenus()
        {
            app.SignedIn();
            FrmMyMelvefen my = app.MyMelvefen;
            Click(my, "settingsToolStripMenuItem");
            SettingsForm settings = (SettingsForm)app.Window(f => f is SettingsForm);
            app.On(() =>
            {
                Assert.Equal("Settings for alice", ProgramFixture.Find<Label>(settings, "LblUser").Text);
                ProgramFixture.Find<CheckBox>(settings, "ChkUpdateCheck").Checked = false;
                ProgramFixture.Find<Button>(settings, "BtnOK").PerformClick();
            });
            // Unticking the update check stores an interval of -1; the default of 6 shows the
            // value was really stored.
            Assert.Equal(-1, new Melvefen.Client.Settings.UsersettingsObject().Retrieve("Settings", "UpdateCheckInterval", 6));

            Click(my, "aboutToolStripMenuItem");
            AboutForm about = (AboutForm)app.Window(f => f is AboutForm);
            // A second click on About opens no second window.
            Click(my, "aboutToolStripMenuItem");
            Assert.Equal(1, app.On(() => Application.OpenForms.OfType<AboutForm>().Count()));
            // The label shows the version of the assembly that holds AboutForm.
            Assert.Equal("Version " + typeof(AboutForm).Assembly.GetName().Version, app.On(() => ProgramFixture.Find<Label>(about, "LblVersion").Text));
            app.On(() => about.Close());

            // The website menu item must open this help URL.
            Func<bool> helped = app.Opens("http://127.0.0.1:3003/Help.htm");
            Click(my, "gotoWebsiteToolStripMenuItem");
            Until(helped);
        }

        [Fact]
        public void RememberedUserSignsInByItselfOnTheNextStartThenLogsOutInAndExits()
        {
            // A fresh start shows the login dialog, where remember and automatic log-in are
            // ticked.
            app.Exit();
            app.Start();
            app.SignIn("alice", "secret", true, true);
            Until(() => app.LoggedIn);
            app.Exit();
            Melvefen.Client.Settings.UsersettingsObject settings = new Melvefen.Client.Settings.UsersettingsObject();
            // The exit kept the user name in the settings.
            Assert.Equal("alice", settings.Retrieve("Settings", "UserName", ""));
            try
            {
                app.Start();
                Until(() => app.LoggedIn);
                // Signing in by itself at start opens no My Melvefen window.
                Assert.Null(app.Field("MelvefenForm"));

                app.Later(() => ((ToolStripMenuItem)app.Field("mnu_LogOut")).PerformClick());
                Until(() => !app.LoggedIn);
                Thread.Sleep(2000);
                app.Later((Action)(() => ProgramFixture.Call(app.Main, "MnuLogIn_Click", null, EventArgs.Empty)));
                FrmLogin login = app.Login;
                // A second's wait, after which LoggedIn is still false, shows the reopened dialog
                // does not sign in by itself.
                Thread.Sleep(1000);
                Assert.False(app.LoggedIn);
                Assert.Equal("alice", app.On(() => login.Username));
                // OK signs in with no password typed, so the dialog came filled from what was
                // remembered.
                app.On(() => login.btnOK.PerformClick());
                Until(() => app.LoggedIn);
            }
            finally
            {
                // Both flags are cleared, so later starts show the login dialog again.
                settings.Store("Settings", "AutoLogin", false);
                settings.Store("Settings", "RememberUser", false);
            }
            // Restarts so the next test finds a program that shows the login dialog.
            app.Exit();
            app.Start();
        }

        [Fact]
        public void ExitAfterLogOutTakesTheTrayIconAway()
        {
            app.SignedIn();
            app.Later(() => ((ToolStripMenuItem)app.Field("mnu_LogOut")).PerformClick());
            Until(() => !app.LoggedIn);
            NotifyIcon icon = (NotifyIcon)app.Field("TrayNotifyIcon");
            bool shownAtClose = true;
            // Reads whether the tray icon is still visible at the moment the form closes.
            app.On(() => app.Main.FormClosed += (s, e) => shownAtClose = icon.Visible);
            app.Exit();
            Assert.False(shownAtClose);
            app.Start();
        }

        [Fact]
        public void ASecondStartEndsAtOnceAndLeavesTheFirstRunning()
        {
            Melvefen.Client.Settings.UsersettingsObject settings = new Melvefen.Client.Settings.UsersettingsObject();
            // Cleared first, so the first instance's write of its process id can be seen.
            settings.Store("Settings", "InstanceProcess", 0);
            // Each start runs the program as a separate mono process.
            Func<System.Diagnostics.Process> start = () => System.Diagnostics.Process.Start("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorraRa.exe") + "\"");
            System.Diagnostics.Process first = start(), second = null;
            try
            {
                // Up to 30 s for the first instance to record itself.
                ProgramFixture.Until(() => settings.Retrieve("Settings", "InstanceProcess", 0) == first.Id, 30000);
                second = start();
                // The second start ends within 15 s, while the first keeps running and its id
                // stays recorded.
                Assert.True(second.WaitForExit(15000));
                Assert.False(first.HasExited);
                Assert.Equal(first.Id, settings.Retrieve("Settings", "InstanceProcess", 0));
            }
            finally
            {
                // Any process still running is killed, whatever the outcome.
                foreach (System.Diagnostics.Process p in new[] { first, second })
                    if (p != null && !p.HasExited) p.Kill();
            }
        }

        /// <summary>Whether Mono's X11 driver has the form's window mapped, whatever Visible reads.</summary>
        static bool Mapped(Control c)
        {
            // Hwnd is not public, so it is found by name in the Windows Forms assembly and its
            // Mapped property read for the form's handle.
            Type hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
            return (bool)hwnd.GetProperty("Mapped").GetValue(hwnd.GetMethod("ObjectFromHandle").Invoke(null, new object[] { c.Handle }));
        }

        [Fact]
        public void PublishingWindowIsOutOfViewAfterStartAndFinishAndTheTrayThenOffersPublishNowAndLogOut()
        {
            // A fresh start and sign-in, so the hidden state is checked right after the program
            // starts.
            app.Exit();
            app.Start();
            FrmPublishing main = app.SignedIn();
            Func<bool> hiddenAndOffered = () => app.On(() =>
            {
                // MnuPopup_Opening is called first so the menu items take the state they get on
                // opening, then the window must be hidden, unmapped, and offer Publish Now and Log
                // Out.
                ProgramFixture.Call(main, "MnuPopup_Opening", null, new System.ComponentModel.CancelEventArgs());
                return !main.Visible && !Mapped(main) && ((ToolStripMenuItem)app.Field("Mnu_Publish_Now")).Enabled && ((ToolStripMenuItem)app.Field("mnu_LogOut")).Enabled;
            });
            Until(hiddenAndOffered);
            // The same must hold after a wizard finishes.
            Publish("hidden.txt", false, "hidden");
            Until(hiddenAndOffered);
        }

        [Fact]
        public void TrayClickWhileTheWindowIsHiddenOpensTheMenu()
        {
            FrmPublishing main = app.SignedIn();
            ContextMenuStrip menu = (ContextMenuStrip)app.Field("MnuPopup");
            Until(() => app.On(() => !main.Visible));
            // A window the sign-in shows may take the focus late and close the menu, so the click is repeated until it shows.
            Until(() => app.On(() => { ProgramFixture.Call(main, "TrayNotifyIcon_Click", main, EventArgs.Empty); return menu.Visible; }));
            app.On(() => menu.Close());
        }

        [Fact]
        public void AnEmptyPublishedFileGivesAnEmptyListAndAnEditMessageBeforeSignInIsIgnored()
        {
            Publish("delta.txt", false, "four");
            // The path of the program's file of published items, emptied while the program is
            // closed.
            string data = (string)app.Field("PublishedDataFile");
            app.Exit();
            File.WriteAllText(data, "");
            app.Start();
            FrmLogin login = app.Login;
            MemoryStream guid = new MemoryStream();
            BinaryWriter w = new BinaryWriter(guid);
            // The clipboard payload: two shorts, 0 and 36, then the 36 characters of a GUID
            // string.
            w.Write((short)0); w.Write((short)36); w.Write(Guid.NewGuid().ToString().ToCharArray());
            app.On(() =>
            {
                DataObject o = new DataObject();
                o.SetData("CF_IZIMIFILEFORMAT", false, guid);
                Clipboard.SetDataObject(o);
                // WM_PUBLISH, with lParam 500, reaches WndProc before anyone is signed in.
                Message m = Message.Create(app.Main.Handle, (int)(uint)app.Field("WM_PUBLISH"), IntPtr.Zero, (IntPtr)500);
                ProgramFixture.Call(app.Main, "WndProc", m);
            });
            app.SignIn("alice", "secret");
            Until(() => app.LoggedIn && app.Field("MelvefenForm") != null);
            // After sign-in the list is empty: the empty file gave no items and the earlier edit
            // message added none.
            Assert.Empty(app.On(() => ((PublishedFileList)app.Field("_PublishedFiles")).PublishedFiles));
        }

        [Fact]
        public void AnExpiredSessionLogsOutOnTheUIThread()
        {
            FrmPublishing main = app.SignedIn();
            AuthorisationObject auth = (AuthorisationObject)app.Field("authobj");
            // The UI thread, to be compared with the thread logOutComplete runs on.
            Thread ui = app.On(() => Thread.CurrentThread), loggedOut = null;
            LogOutCompleteHandler done = (s, e, r) => loggedOut = Thread.CurrentThread;
            app.On(() => auth.logOutComplete += done);
            // Restarting the server ends the session, so the next synchronisation logs out.
            app.Server.Restart();
            try
            {
                app.Later(() => ProgramFixture.Call(main, "DoSynchronizeContent"));
                // The logout must complete on the UI thread.
                Assert.Same(ui, Until(() => loggedOut));
                Until(() => !app.LoggedIn);
            }
            finally
            {
                app.On(() => auth.logOutComplete -= done);
            }
            // Waits two seconds, then reopens the login dialog for the following tests.
            Thread.Sleep(2000);
            app.Later((Action)(() => ProgramFixture.Call(main, "MnuLogIn_Click", null, EventArgs.Empty)));
        }

        [Fact]
        public void SignInFailsWhenTheCategoriesCannotBeFetched()
        {
            if (app.LoggedIn) { app.Later(() => ((ToolStripMenuItem)app.Field("mnu_LogOut")).PerformClick()); Until(() => !app.LoggedIn); Thread.Sleep(2000); app.Later((Action)(() => ProgramFixture.Call(app.Main, "MnuLogIn_Click", null, EventArgs.Empty))); }
            string content = Path.Combine(app.Server.Data, "content.xml"), kept = File.ReadAllText(content);
            // The categories file is cut to an unclosed element, so fetching the categories fails.
            File.WriteAllText(content, "<ContentTypes>");
            try
            {
                app.SignIn("alice", "secret");
                // A failed fetch gives the same message as a wrong password, and no publisher is
                // kept.
                Assert.Equal("Invalid user name and password.  Please try again", app.Answer(DialogResult.OK));
                Assert.False(app.LoggedIn);
                Assert.Null(app.Field("_Publisher"));
            }
            finally
            {
                // The categories file is restored even if an assert failed.
                File.WriteAllText(content, kept);
            }
            Thread.Sleep(2000);
            app.Later((Action)(() => ProgramFixture.Call(app.Main, "MnuLogIn_Click", null, EventArgs.Empty)));
        }

        [Fact]
        public void TagsSplitOnCommasWithoutDuplicatesUpToThirty()
        {
            FrmPublishing main = app.SignedIn();
            app.On(() =>
            {
                // " Big Apple, ,New-York" becomes "Big Apple" and "NewYork": entries trimmed, the
                // empty one dropped, the hyphen removed.
                Assert.Equal(new[] { "Big Apple", "NewYork" }, (List<string>)ProgramFixture.Call(main, "GetTagsFromString", " Big Apple, ,New-York"));
                ListBox tags = (ListBox)app.Field("lbTags");
                TextBox edit = (TextBox)app.Field("edtTags");
                tags.Items.Clear();
                // Each round adds t(i) to t(i+4) plus "T" + i, a duplicate of "t" + i regardless
                // of case, so five new tags a round; six rounds make 30 and disable the box, which
                // ends the loop.
                for (int i = 0; i < 50 && edit.Enabled; i += 5)
                {
                    edit.Text = string.Join(",", Enumerable.Range(i, 5).Select(n => "t" + n)) + ",T" + i;
                    ProgramFixture.Call(main, "BtnaddTag_Click", null, EventArgs.Empty);
                }
                Assert.Equal(30, tags.Items.Count);
                Assert.False(edit.Enabled);
                // Deleting one tag leaves 29 and enables the box again.
                tags.SelectedIndex = 0;
                ProgramFixture.Call(main, "btnDeleteTag_Click", null, EventArgs.Empty);
                Assert.Equal(29, tags.Items.Count);
                Assert.True(edit.Enabled);
                tags.Items.Clear();
            });
        }

        [Fact]
        public void CategoryIsGuessedFromTheFileType()
        {
            FrmPublishing main = app.SignedIn();
            Gui.Wizard.Wizard wizard = (Gui.Wizard.Wizard)app.Field("WzdPublishing");
            app.On(() =>
            {
                ((RadioButton)app.Field("RadFiles")).Checked = true;
                // Leaving the type page with files chosen fills the categories used for the
                // guesses.
                ProgramFixture.Call(main, "PgeTypeSelect_CloseFromNext", wizard, new Gui.Wizard.PageEventArgs());
                ComboBox category = (ComboBox)app.Field("Cmbo_Categories");
                TextBox file = (TextBox)app.Field("EdtFilePath");
                // Each file name and the category its extension should select; ".JPG" shows the
                // match ignores case.
                foreach (string[] c in new[] { new[] { "song.mp3", "Audio" }, new[] { "beach.JPG", "Image" }, new[] { "clip.avi", "Video" }, new[] { "notes.txt", "Document" }, new[] { "paper.pdf", "Document" }, new[] { "pack.zip", "Archive" }, new[] { "tool.exe", "Application" } })
                {
                    file.Text = c[0];
                    ProgramFixture.Call(main, "PgeSelectCategory_ShowFromNext", wizard, EventArgs.Empty);
                    Assert.True(c[1] == "" ? category.SelectedIndex <= 0 : category.Text == c[1], c[0]);
                    // Next is enabled only when a category was chosen.
                    Assert.Equal(c[1] != "", wizard.NextEnabled);
                }
                file.Text = "";
            });
        }

        [Fact]
        public void UpdateScreenSplitsFilesFromAdvertsAndCountsThem()
        {
            Func<string, string, DateTime, bool, PublishedFile> item = (name, type, expiry, web) => new PublishedFile { Filename = name, Title = name, Type = type, URL = name + ".melvefen", ExpiryDate = expiry, PublishedtoWeb = web, UniqueID = Guid.NewGuid() };
            PublishedFileList list = new PublishedFileList();
            // a is content on the web, b an advert already expired, c an advert ending in five
            // days, d content not on the web; d shows in neither list nor the total.
            list.PublishedFiles.AddRange(new[] { item("a", "content", DateTime.MaxValue, true), item("b", "Advert", DateTime.Now.AddDays(-1), true), item("c", "Advert", DateTime.Now.AddDays(5), true), item("d", "Content", DateTime.MaxValue, false) });
            app.On(() =>
            {
                using (FrmMyMelvefen my = new FrmMyMelvefen { Publishedfiles = list, Username = "bob", URLPath = ".localhost:3004/" })
                {
                    my.UpdateScreen();
                    Assert.Equal("Files (1)", my.PgeFiles.Text);
                    Assert.Equal("Adverts (2)", ((TabPage)Get(my, "PgeAdverts")).Text);
                    Assert.Equal("You have 3 shared files", ((ToolStripItem)Get(my, "LblTotal")).Text);
                    Assert.Equal("http://bob.localhost:3004/a.melvefen", Rows(my, "lvSharedFiles").Single()[2]);
                    // The expiry column reads "expired" for a past date and the date as "dd MMMM
                    // yyyy" otherwise.
                    Assert.Equal(new[] { "expired", DateTime.Now.AddDays(5).ToString("dd MMMM yyyy") }, Rows(my, "lvAdverts").Select(r => r[5]));
                    // Only a remains, and the total switches to the singular "file".
                    list.PublishedFiles.RemoveRange(1, 3);
                    my.UpdateScreen();
                    Assert.Equal("You have 1 shared file", ((ToolStripItem)Get(my, "LblTotal")).Text);
                }
            });
        }
    }
}
