using System;

namespace Gui.Wizard {
    /// <summary>
    /// Passed when a page closes; the sender is the Wizard, whose Page is still the closing page.
    /// </summary>
    public class PageEventArgs : EventArgs {
    }

    public delegate void PageEventHandler(object sender, PageEventArgs e);
}
