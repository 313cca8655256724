using System;
using System.Windows.Forms;

namespace Gui.Wizard {
    /// <summary>
    /// One page of a Wizard. Its events say which way the user moved: Next raises CloseFromNext on
    /// the page left and ShowFromNext on the page shown, Back the FromBack pair.
    /// </summary>
    public class WizardPage : Panel {
        private bool _isFinishPage;

        public bool IsFinishPage {
            get { return _isFinishPage; }
            set { _isFinishPage = value; }
        }

        public event EventHandler ShowFromNext;
        public event EventHandler ShowFromBack;
        public event PageEventHandler CloseFromNext;
        public event PageEventHandler CloseFromBack;

        internal void OnShow(Wizard wizard, bool fromNext) {
            EventHandler handler = fromNext ? ShowFromNext : ShowFromBack;
            if (handler != null)
                handler(wizard, EventArgs.Empty);
        }

        internal void OnClose(Wizard wizard, bool fromNext) {
            PageEventHandler handler = fromNext ? CloseFromNext : CloseFromBack;
            if (handler != null)
                handler(wizard, new PageEventArgs());
        }
    }
}
