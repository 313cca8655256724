using System.Collections;
using System.Windows.Forms;

namespace LorraRa
{
    /// <summary>
    /// Compares list view rows by the text of column SortColumn, ignoring case, in Order.
    /// Order None compares every row equal.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        private int sortColumn = 0;
        private SortOrder order = SortOrder.None;

        public int SortColumn { get { return sortColumn; } set { sortColumn = value; } }

        public SortOrder Order { get { return order; } set { order = value; } }

        public int Compare(object x, object y)
        {
            int result = string.Compare(((ListViewItem)x).SubItems[sortColumn].Text, ((ListViewItem)y).SubItems[sortColumn].Text, true);
            if (order == SortOrder.Ascending) return result;
            if (order == SortOrder.Descending) return -result;
            return 0;
        }
    }
}
