/*
 * Drives WinForms controls inside a shown form and checks them by clicking buttons, reading
 * control texts and sampling rendered pixels. It covers the wizard's page order and events, the
 * divider panel's border side, the summary viewer's labels and buttons, list view sorting, and tab
 * index assignment. Host shows a 700x400 form holding the control, so it is laid out and its
 * handle exists; the caller disposes the form. Inked renders a control and looks for a dark pixel
 * as a sign of drawn text, and Titles reads item texts in display order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Gui.Wizard;
using LorraRa;
using SI.Controls;
using SMcMaster;
using Xunit;

namespace Tests
{
    public class ControlsTests
    {
        private static Form Host(Control control)
        {
            Form form = new Form();
            form.ClientSize = new Size(700, 400);
            form.Controls.Add(control);
            form.Show();
            return form;
        }

        [Fact]
        public void WizardWalksItsPagesRaisingTheirEvents()
        {
            List<string> log = new List<string>();
            Wizard wizard = new Wizard();
            WizardPage[] pages = new WizardPage[3];
            for (int i = 0; i < 3; i++)
            {
                WizardPage page = pages[i] = new WizardPage();
                string name = "p" + (i + 1);
                page.Dock = DockStyle.Fill;
                page.ShowFromNext += delegate { log.Add(name + " ShowFromNext"); };
                page.ShowFromBack += delegate { log.Add(name + " ShowFromBack"); };
                // Each close handler also logs whether the wizard's Page is still this page; every
                // close entry expected below is True, so close events fire before the page
                // changes.
                page.CloseFromNext += delegate(object s, PageEventArgs e) { log.Add(name + " CloseFromNext " + (((Wizard)s).Page == page)); };
                page.CloseFromBack += delegate(object s, PageEventArgs e) { log.Add(name + " CloseFromBack " + (((Wizard)s).Page == page)); };
                wizard.Controls.Add(page);
            }
            pages[2].IsFinishPage = true;
            // Pages are added both as child controls and to the wizard's page list.
            wizard.Pages.AddRange(pages);
            wizard.Dock = DockStyle.Fill;
            bool closed = false;
            using (Form form = Host(wizard))
            {
                // As the publishing form does: closing only hides the wizard.
                form.FormClosing += delegate(object s, FormClosingEventArgs e) { e.Cancel = true; closed = true; };
                Control buttons = wizard.Controls["pnlButtons"];
                Assert.IsType<Gui.DividerPanel.DividerPanel>(buttons);
                // The first page must sit wholly above the button panel.
                Assert.True(pages[0].Bottom <= buttons.Top);
                Button next = (Button)buttons.Controls["btnNext"], finish = (Button)buttons.Controls["btnFinish"];
                Button back = (Button)buttons.Controls["btnBack"];
                next.PerformClick();
                back.PerformClick();
                next.PerformClick();
                // Next, Back, Next, Next walks p1, p2, p1, p2, p3.
                next.PerformClick();
                Assert.Same(pages[2], wizard.Page);
                // On the finish page, Finish is shown and Next is hidden.
                Assert.True(finish.Visible && !next.Visible);
                wizard.NextEnabled = false;
                finish.PerformClick();
                // With NextEnabled false, Finish does not raise FormClosing.
                Assert.False(closed);
                wizard.NextEnabled = true;
                finish.PerformClick();
                Assert.True(closed);
                // BackTo jumps straight from p3 to p1, logging p3 CloseFromBack and then p1
                // ShowFromBack.
                wizard.BackTo(pages[0]);
                Assert.True(pages[0].Visible && !pages[2].Visible && next.Visible);
            }
            // The first entry comes from showing the form, before any click.
            Assert.Equal(new[] {
                "p1 ShowFromNext", "p1 CloseFromNext True", "p2 ShowFromNext", "p2 CloseFromBack True", "p1 ShowFromBack",
                "p1 CloseFromNext True", "p2 ShowFromNext", "p2 CloseFromNext True", "p3 ShowFromNext",
                "p3 CloseFromNext True", "p3 CloseFromBack True", "p1 ShowFromBack" }, log);
        }

        [Fact]
        public void DividerPanelDrawsItsBorderOnTheGivenSide()
        {
            Gui.DividerPanel.DividerPanel panel = new Gui.DividerPanel.DividerPanel();
            panel.BackColor = Color.White;
            panel.Size = new Size(40, 20);
            panel.BorderSide = Border3DSide.Top;
            using (Bitmap bitmap = new Bitmap(40, 20))
            {
                panel.DrawToBitmap(bitmap, new Rectangle(0, 0, 40, 20));
                // Only the top edge is drawn: the middle and the right edge stay white.
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(20, 0).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(20, 10).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(39, 10).ToArgb());
            }
        }

        [Fact]
        public void SummaryViewerShowsTheSummaryAndPassesOnItsButtons()
        {
            SummaryViewer.SummaryViewer viewer = new SummaryViewer.SummaryViewer();
            viewer.URLPath = "http://127.0.0.1/";
            List<string> clicks = new List<string>();
            // The sender is the inner button, so the handlers log its Name.
            viewer.CloseButtonClick += delegate(object s, EventArgs e) { clicks.Add(((Control)s).Name); };
            viewer.BackButtonClick += delegate(object s, EventArgs e) { clicks.Add(((Control)s).Name); };
            viewer.ForwardButtonClick += delegate(object s, EventArgs e) { clicks.Add(((Control)s).Name); };
            using (Form form = Host(viewer))
            {
                viewer.DisplaySummary(null, "Holiday", "beach.jpg", "Image", "Pictures", "4821.melvefen",
                    new DateTime(2008, 5, 1), DateTime.MinValue, true, new List<string> { "sea", "sand" }, "At the beach");
                Assert.Equal("Holiday", viewer.Controls["LblTitle"].Text);
                // The URL text is URLPath followed by the file's URL.
                Assert.Equal("http://127.0.0.1/4821.melvefen", viewer.Controls["EdtURL"].Text);
                Assert.Equal("Yes", viewer.Controls["LblRestricted"].Text);
                // Tags are joined with a comma and no space.
                Assert.Equal("sea,sand", viewer.Controls["LblTags"].Text);
                Assert.Equal(new DateTime(2008, 5, 1).ToString("dd MMMM yyyy"), viewer.Controls["LblDatePublished"].Text);
                Assert.Equal("", viewer.Controls["LblExpiryDate"].Text);
                // The avatar still gets an image when the first argument is null.
                Assert.NotNull(((PictureBox)viewer.Controls["ImgAvatar"]).Image);
                foreach (string name in new[] { "LblTitle", "LblFileName", "LblFileType", "LblCategory", "LblDatePublished", "LblRestricted" })
                    Assert.True(Inked(viewer.Controls[name]), name + " draws no text");
                Assert.False(viewer.Controls["LblExpiryDate"].Visible);
                viewer.DisplaySummary(null, "Bike", "bike.jpg", "Advert", "For sale", "4822.melvefen",
                    new DateTime(2008, 5, 1), new DateTime(2008, 6, 1), false, new List<string>(), "");
                // A real expiry date shows both the heading and the date.
                Assert.True(viewer.Controls["LblExpiryDateHead"].Visible && Inked(viewer.Controls["LblExpiryDate"]));
                Control closer = viewer.Controls["PnlCloser"];
                ((Button)closer.Controls["BtnBack"]).PerformClick();
                viewer.BackButtonEnabled = true;
                viewer.ForwardButtonEnabled = true;
                foreach (string name in new[] { "BtnBack", "BtnForward", "BtnClose" })
                    ((Button)closer.Controls[name]).PerformClick();
            }
            Assert.Equal(new[] { "BtnBack", "BtnForward", "BtnClose" }, clicks);
        }

        private static bool Inked(Control control)
        {
            // Cost grows with width times height, since every pixel is read with GetPixel.
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
                for (int x = 0; x < bitmap.Width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f) return true;
            }
            return false;
        }

        [Fact]
        public void ListViewColumnSorterSortsBothWays()
        {
            LvSort list = new LvSort();
            list.View = View.Details;
            list.Columns.Add("Title");
            list.Columns.Add("URL");
            foreach (string[] row in new[] { new[] { "b", "Beta" }, new[] { "c", "alpha" }, new[] { "a", "Gamma" } })
                list.Items.Add(new ListViewItem(row));
            ListViewColumnSorter sorter = new ListViewColumnSorter();
            list.ListViewItemSorter = sorter;
            using (Form form = Host(list))
            {
                sorter.SortColumn = 1;
                sorter.Order = SortOrder.Ascending;
                list.Sort();
                // The URLs sort as alpha, Beta, Gamma, giving titles c b a; an ordinal,
                // case-sensitive sort would give b a c, so the comparison ignores case.
                Assert.Equal("c b a", Titles(list));
                sorter.Order = SortOrder.Descending;
                list.Sort();
                Assert.Equal("a b c", Titles(list));
            }
        }

        private static string Titles(ListView list)
        {
            List<string> titles = new List<string>();
            foreach (ListViewItem item in list.Items) titles.Add(item.Text);
            // Items are listed in the list's current display order.
            return string.Join(" ", titles);
        }

        [Fact]
        public void TabOrderManagerOrdersAcrossAndDown()
        {
            Panel form = new Panel();
            Panel inner = new Panel();
            inner.Bounds = new Rectangle(100, 50, 80, 40);
            Control a = new Button(), b = new Button(), c = new Button(), x = new Button(), y = new Button();
            a.Location = new Point(10, 10);
            b.Location = new Point(100, 10);
            c.Location = new Point(10, 50);
            x.Location = new Point(40, 5);
            y.Location = new Point(5, 20);
            inner.Controls.AddRange(new[] { x, y });
            // The controls are added in reverse order, so the indices must come from their
            // positions.
            form.Controls.AddRange(new[] { inner, c, b, a });
            new TabOrderManager(form).SetTabOrder(TabOrderManager.TabScheme.AcrossFirst);
            // AcrossFirst sorts by top, then by left: a(10,10), b(100,10), c(10,50),
            // inner(100,50); inside inner the numbering restarts, x(40,5) before y(5,20).
            Assert.Equal(new[] { 0, 1, 2, 3, 0, 1 }, new[] { a.TabIndex, b.TabIndex, c.TabIndex, inner.TabIndex, x.TabIndex, y.TabIndex });
            new TabOrderManager(form).SetTabOrder(TabOrderManager.TabScheme.DownFirst);
            // DownFirst sorts by left, then by top: a(10,10), c(10,50), b(100,10), inner(100,50);
            // inside inner, y at left 5 comes before x at left 40.
            Assert.Equal(new[] { 0, 2, 1, 3, 1, 0 }, new[] { a.TabIndex, b.TabIndex, c.TabIndex, inner.TabIndex, x.TabIndex, y.TabIndex });
        }
    }
}
