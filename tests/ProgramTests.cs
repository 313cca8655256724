/*
 * Exercises parts of the LorraRa program that need no web service: making thumbnails from image
 * files, registering window messages and global atoms through Melvefen.Interop, loading form icons
 * and images from the program's embedded resources, and restoring and closing a window found by
 * its title. Each test builds and removes its own state. Names carry a fresh GUID so leftovers
 * from earlier runs, or other windows and atoms, cannot match.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using LorraRa;
using Melvefen.ImageProcessing;
using Xunit;

namespace Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ThumbnailIsASmallCopyOfAnImageAndEmptyForOtherFiles()
        {
            // A fresh folder per run keeps earlier thumbnails out of the assertions, and the
            // finally block deletes it recursively even when an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), "thumbs" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // A 400 by 200 source is expected back as 100 by 50, a quarter on each side with
                // the 2:1 shape kept.
                using (Bitmap b = new Bitmap(400, 200)) b.Save(Path.Combine(dir, "holiday.png"), ImageFormat.Png);
                // The file has an image extension but text content, so the creator must judge by
                // content and return an empty string rather than fail.
                File.WriteAllText(Path.Combine(dir, "notes.png"), "no picture");
                ThumbNailCreator tn = new ThumbNailCreator();
                tn.ThumbnailDirectory = dir;

                string thumb = tn.SaveImageAsThumbnail(dir, "holiday.png", ".png");
                // Image.FromFile keeps the file open until disposed, so the using block lets the
                // folder be deleted afterwards.
                using (Image small = Image.FromFile(thumb))
                {
                    Assert.Equal(new Size(100, 50), small.Size);
                    Assert.Equal(ImageFormat.Png, small.RawFormat);
                }
                Assert.Equal("", tn.SaveImageAsThumbnail(dir, "notes.png", ".png"));
                Assert.Equal("", tn.SaveImageAsThumbnail(dir, "missing.jpg", ".jpg"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RegisteredMessagesAndAtomsAreKeptByName()
        {
            string name = "Test" + Guid.NewGuid().ToString("N");
            // The same name must give the same identifier on every call, and the value must fall
            // in the 0xC000 to 0xFFFF range Windows keeps for registered messages.
            uint login = Melvefen.Interop.Interop.RegisterWindowMessage("Login".ToCharArray());
            uint publish = Melvefen.Interop.Interop.RegisterWindowMessage("PublishFile".ToCharArray());
            Assert.InRange(login, 0xC000u, 0xFFFFu);
            Assert.Equal(login, Melvefen.Interop.Interop.RegisterWindowMessage("Login".ToCharArray()));
            Assert.NotEqual(login, publish);

            // The unique name must be absent before adding. GlobalDeleteAtom returns zero on
            // success, after which the lookup finds nothing again.
            Assert.Equal(0, Melvefen.Interop.Interop.GlobalFindAtom(name));
            ushort atom = Melvefen.Interop.Interop.GlobalAddAtom(name);
            Assert.NotEqual(0, atom);
            Assert.Equal(atom, Melvefen.Interop.Interop.GlobalFindAtom(name));
            Assert.Equal(0, Melvefen.Interop.Interop.GlobalDeleteAtom(atom));
            Assert.Equal(0, Melvefen.Interop.Interop.GlobalFindAtom(name));
        }

        [Fact]
        public void FormResourcesLoadByName()
        {
            // Resources are read from the assembly holding WindowsHelper, using the
            // "LorraRa.<form>" base names and "$this.Icon" keys of designer-made resource files.
            System.Reflection.Assembly program = typeof(WindowsHelper).Assembly;
            foreach (string form in new[] { "FrmLogin", "FrmMyMelvefen", "FrmPublishing" })
            {
                Assert.IsType<Icon>(new ResourceManager("LorraRa." + form, program).GetObject("$this.Icon"));
            }
            Assert.IsType<Bitmap>(new ResourceManager("LorraRa.FrmPublishing", program).GetObject("pictureBox1.Image"));
            Assert.IsType<Bitmap>(new ResourceManager("LorraRa.Properties.Resources", program).GetObject("content"));
            using (Stream gif = program.GetManifestResourceStream("LorraRa.Resources.content.gif"))
            using (Bitmap content = new Bitmap(gif))
            {
                Assert.Equal(ImageFormat.Gif, content.RawFormat);
            }
        }

        [Fact]
        public void WindowsHelperActivatesAndClosesTheProgramsWindowByTitle()
        {
            using (Form form = new Form())
            {
                form.Text = "Test window " + Guid.NewGuid();
                // Starting minimized shows that ActivateWindow restores the window to Normal as
                // well as finding it by its unique title.
                form.WindowState = FormWindowState.Minimized;
                form.Show();
                WindowsHelper.ActivateWindow(form.Text);
                Assert.Equal(FormWindowState.Normal, form.WindowState);
                // Closing a shown modeless form disposes it, so IsDisposed confirms the close
                // reached this window.
                WindowsHelper.CloseDownWindow(form.Text);
                Assert.True(form.IsDisposed);
            }
        }
    }
}
