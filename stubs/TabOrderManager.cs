// Stands in for SMcMaster.TabOrderManager, which sets the tab order of a form's controls from where they sit.
using System.Collections.Generic;
using System.Windows.Forms;

namespace SMcMaster
{
    public class TabOrderManager
    {
        public enum TabScheme { AcrossFirst, DownFirst }

        private readonly Control container;

        public TabOrderManager(Control container) { this.container = container; }

        // Numbers the controls of each container by row (AcrossFirst) or by column (DownFirst), then their children likewise.
        public void SetTabOrder(TabScheme scheme) { Order(container, scheme); }

        private static void Order(Control parent, TabScheme scheme)
        {
            List<Control> controls = new List<Control>();
            foreach (Control c in parent.Controls) controls.Add(c);
            controls.Sort(delegate(Control a, Control b)
            {
                int across = a.Left.CompareTo(b.Left), down = a.Top.CompareTo(b.Top);
                if (scheme == TabScheme.DownFirst) return across != 0 ? across : down;
                return down != 0 ? down : across;
            });
            for (int i = 0; i < controls.Count; i++)
            {
                controls[i].TabIndex = i;
                Order(controls[i], scheme);
            }
        }
    }
}
