// Stands in for SI.Controls.LvSort, a ListView that sorts its rows when a column header is clicked.
using System.Collections;
using System.Windows.Forms;

namespace SI.Controls
{
    public class LvSort : ListView
    {
        public int SortColumn { get; set; }
        public SortOrder Order { get; set; }
        // A row whose text is this stays last in its own sort.
        public string FixedStringForLastItem { get; set; }

        public LvSort() { ListViewItemSorter = new RowComparer(this); }

        // A click on the sorted column turns the order round, on another starts ascending; handlers
        // run before the rows are sorted, so one that sets its own ListViewItemSorter is obeyed.
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            Order = e.Column == SortColumn && Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            SortColumn = e.Column;
            base.OnColumnClick(e);
            Sort();
        }

        private class RowComparer : IComparer
        {
            private readonly LvSort list;
            public RowComparer(LvSort list) { this.list = list; }

            public int Compare(object x, object y)
            {
                ListViewItem a = (ListViewItem)x, b = (ListViewItem)y;
                bool aLast = a.Text == list.FixedStringForLastItem, bLast = b.Text == list.FixedStringForLastItem;
                if (aLast || bLast) return aLast == bLast ? 0 : aLast ? 1 : -1;
                int r = string.Compare(a.SubItems[list.SortColumn].Text, b.SubItems[list.SortColumn].Text, true);
                return list.Order == SortOrder.Descending ? -r : list.Order == SortOrder.Ascending ? r : 0;
            }
        }
    }
}
