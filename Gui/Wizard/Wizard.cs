using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Gui.Wizard {
    /// <summary>
    /// Shows one of its Pages at a time above the button panel "pnlButtons". The first page shows
    /// on Load. Next and Finish share a place: Finish shows on the finish page, Next on the others.
    /// Finish and Cancel close the form that holds the wizard.
    /// </summary>
    public class Wizard : UserControl {
        private readonly List<WizardPage> _pages = new List<WizardPage>();
        private WizardPage _page;
        private readonly Gui.DividerPanel.DividerPanel pnlButtons = new Gui.DividerPanel.DividerPanel();
        private readonly Button btnBack = new Button();
        private readonly Button btnNext = new Button();
        private readonly Button btnFinish = new Button();
        private readonly Button btnCancel = new Button();

        public Wizard() {
            Size = new Size(543, 381);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Size = new Size(543, 48);
            pnlButtons.BorderSide = Border3DSide.Top;
            // Next is added after Finish, so a search of the panel for either finds Next last.
            AddButton(btnBack, "btnBack", "< &Back", 288, delegate { Step(-1); });
            AddButton(btnFinish, "btnFinish", "&Finish", 368, delegate { Finish(); });
            AddButton(btnNext, "btnNext", "&Next >", 368, delegate { Step(1); });
            AddButton(btnCancel, "btnCancel", "Cancel", 456, delegate { ParentForm.Close(); });
            Controls.Add(pnlButtons);
        }

        public List<WizardPage> Pages {
            get { return _pages; }
        }

        public WizardPage Page {
            get { return _page; }
        }

        public bool NextEnabled {
            get { return btnNext.Enabled; }
            set { btnNext.Enabled = value; btnFinish.Enabled = value; }
        }

        /// <summary>
        /// Goes straight to the given page as if by Back: CloseFromBack, then its ShowFromBack.
        /// </summary>
        public void BackTo(WizardPage page) {
            if (_page != null)
                _page.OnClose(this, false);
            ShowPage(page, false);
        }

        protected override void OnLoad(EventArgs e) {
            if (_page == null && _pages.Count > 0)
                ShowPage(_pages[0], true);
            base.OnLoad(e);
        }

        // Docked pages fill what the button panel leaves only if the panel docks first, at the back.
        protected override void OnControlAdded(ControlEventArgs e) {
            base.OnControlAdded(e);
            pnlButtons.SendToBack();
        }

        private void AddButton(Button button, string name, string text, int left, EventHandler click) {
            button.Name = name;
            button.Text = text;
            button.Bounds = new Rectangle(left, 12, 75, 23);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.Click += click;
            pnlButtons.Controls.Add(button);
        }

        private void Step(int step) {
            int index = _pages.IndexOf(_page) + step;
            if (index < 0 || index >= _pages.Count)
                return;
            _page.OnClose(this, step > 0);
            ShowPage(_pages[index], step > 0);
        }

        private void Finish() {
            _page.OnClose(this, true);
            ParentForm.Close();
        }

        private void ShowPage(WizardPage page, bool fromNext) {
            _page = page;
            foreach (WizardPage p in _pages)
                p.Visible = p == page;
            btnBack.Enabled = _pages.IndexOf(page) > 0;
            // Finish takes Next's place: a hidden button is not moved when the form's size changes.
            btnFinish.Bounds = btnNext.Bounds;
            btnNext.Visible = !page.IsFinishPage;
            btnFinish.Visible = page.IsFinishPage;
            page.OnShow(this, fromNext);
        }
    }
}
