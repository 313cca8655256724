/*
 * Lists a user's web-published files in two owner-drawn lists: content on the Files tab and all
 * other types on the Adverts tab. Toolbar, menu and key actions become events for the hosting code
 * to handle. UpdateScreen rebuilds both lists from Publishedfiles and stores each file's UniqueID
 * as the hidden last cell of its row, which GetSelectedFile matches to map a row back to its
 * PublishedFile. The active list is recorded in the two lists' Tag values ("Selected" or ""),
 * which SetScreenForContent and SetScreenForAdverts set on each tab change and which the Edit,
 * Delete, Email and Publish handlers read. Selecting a row enables the toolbar and, while the
 * preview button is checked, fills that tab's SummaryViewer. Both lists share one column sorter,
 * and the window's bounds are stored on closing and restored when the form is first shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SMcMaster;
using Melvefen.Published;
using Melvefen.Client;
using Melvefen.Client.Settings;
using Melvefen.Logging;
using System.Diagnostics;
using Gui;

namespace LorraRa
{
    /// <summary>
    /// Signature for the menu events below; the form passes itself as sender, with no event data.
    /// </summary>
    public delegate void DoMenuItemClickHandler(object sender);

    public partial class FrmMyMelvefen : Form
    {
        public string URLPath { get { return urlPath; } set { urlPath = value; } }
        /// <summary>
        /// Setting the name also updates the status-bar greeting, so "ann" shows "Hello ann". The
        /// name is also the first part of every link the form builds.
        /// </summary>
        public string Username
        {
            get { return _username; }
            set
            {
                _username = value;
                LblUserName.Text = "Hello " + _username;
            }
        }

        /// <summary>
        /// Each of these events is raised only from handlers in this form, and each raise checks
        /// for subscribers first, so nothing happens when none are attached.
        /// </summary>
        public event RemovePublishHandler RemovePublish;
        public event EditPublishHandler EditPublish;
        public event AddPublishHandler AddPublish;
        /// <summary>
        /// Raised by BtnPublish_Click for both publishing and unpublishing. The bool is true when
        /// the file has just been set published and false when it has just been unpublished.
        /// </summary>
        public event UnPublishHandler Unpublish;
        public event DoMenuItemClickHandler LogOutClick;
        public event DoMenuItemClickHandler ExitClick;
        public event DoMenuItemClickHandler SettingsClick;
        public event DoMenuItemClickHandler UpdateCheckClick;
        public event DoMenuItemClickHandler HelpButtonClick;
        public event DoMenuItemClickHandler AboutMelvefenClick;

        private void OnRemovePublish(PublishedFile pf)
        {
            if (RemovePublish != null)
            {
                RemovePublish(this, pf);
            }
        }

        private void OnEditPublish(PublishedFile pf)
        {
            if (EditPublish != null)
            {
                EditPublish(this, pf);
            }
        }

        private void OnAddPublish()
        {
            if (AddPublish != null)
            {
                AddPublish(this);
            }
        }

        /// <summary>
        /// Forwards to the Unpublish event, passing the state the caller has already toggled.
        /// </summary>
        private void OnUpdatePublished(PublishedFile pf, bool SetPublished)
        {
            if (Unpublish != null)
            {
                Unpublish(this, pf, SetPublished);
            }
        }

        #region Private Properties

        /// <summary>
        /// Pixel distance within which a dragged window edge snaps to the matching edge of the
        /// screen's working area in Form_MouseMove.
        /// </summary>
        private int snapRange = 30;
        private string urlPath = "";
        private string _username = "";
        /// <summary>
        /// UpdateScreen shows empty lists while this is null. GetSelectedFile, which runs only for
        /// rows that already exist, reads it with no null check.
        /// </summary>
        private PublishedFileList _publishedfiles;
        public PublishedFileList Publishedfiles { get { return _publishedfiles; } set { _publishedfiles = value; } }

        #endregion Private Properties

        #region Public Methods
        public FrmMyMelvefen()
        {
            InitializeComponent();
            // Orders the Tab key across each row of controls before moving down.
            new TabOrderManager(this).SetTabOrder(SMcMaster.TabOrderManager.TabScheme.AcrossFirst);
            // One sorter instance serves both lists, so a column and direction chosen on one tab
            // also apply to the other.
            lvwColumnSorter = new ListViewColumnSorter();
            lvAdverts.ListViewItemSorter = lvwColumnSorter;
            lvSharedFiles.ListViewItemSorter = lvwColumnSorter;
        }

        #endregion Public Methods

        #region Private Methods

        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }        

        /// <summary>
        /// Rebuilds both lists from Publishedfiles. Clearing the items drops the old selection, so
        /// it also collapses both preview panes and disables the selection buttons.
        /// BtnPublish_Click calls it again after each toggle.
        /// </summary>
        public void UpdateScreen()
        {
            // Redraw stays suspended for the whole rebuild and is resumed in the finally block.
            lvSharedFiles.BeginUpdate();
            lvAdverts.BeginUpdate();

            SpContAdverts.Panel2Collapsed = true;
            SpContFiles.Panel2Collapsed = true;
            this.BtnPreviewPane.Checked = false;
            this.BtnEditPublication.Enabled = false;
            this.btnDeletePublication.Enabled = false;
            this.BtnPublishPublication.Enabled = false;
            this.BtnUnPublishPublication.Enabled = false;
            this.BtnEmail.Enabled = false;

            // The current sort orders are saved and set to None so the lists are not re-sorted on
            // each insert; the finally block restores them.
            SortOrder sortOrder1 = lvSharedFiles.Sorting;
            SortOrder sortOrder2 = lvAdverts.Sorting;

            try
            {
                lvSharedFiles.Sorting = SortOrder.None;
                lvAdverts.Sorting = SortOrder.None;

                // clear out existing items
                lvSharedFiles.Items.Clear();
                lvAdverts.Items.Clear();

                if (_publishedfiles != null)
                {
                    foreach (PublishedFile pubfile in _publishedfiles.PublishedFiles)
                    {
                        // Only files with PublishedtoWeb set are listed. Those whose Type is
                        // "content" in any letter case go to the Files list, and every other type
                        // goes to the Adverts list.
                        if (pubfile.PublishedtoWeb)
                        {
                            if (pubfile.Type.ToUpper() == "CONTENT")
                            {
                                ListViewItem item = lvSharedFiles.Items.Add(pubfile.Filename);
                                item.SubItems.Add(pubfile.Title);
                                // linkFont is created for the first URL cell and then reused for
                                // every later row and every rebuild.
                                Font font = linkFont ?? (linkFont = new Font(this.lvSharedFiles.Font, FontStyle.Bold | FontStyle.Underline));
                                // The URL cell gets a blue fore colour and the bold-underlined
                                // font; lvSharedFiles_DrawSubItem recognises the link cell by that
                                // blue colour.
                                item.SubItems.Add("http://" + this._username + this.urlPath + pubfile.URL, System.Drawing.Color.Blue, lvSharedFiles.BackColor, font);
                                item.SubItems.Add(pubfile.ContentType.Description);
                                // Dates are written as two-digit day, full month name and
                                // four-digit year.
                                item.SubItems.Add(pubfile.CreateDate.ToString("dd MMMM yyyy"));
                                // The UniqueID goes last, one cell beyond the five Files columns,
                                // so it is never shown; GetSelectedFile reads this last cell to
                                // find the file.
                                item.SubItems.Add(pubfile.UniqueID.ToString());
                            }
                            else
                            {
                                ListViewItem item = lvAdverts.Items.Add(pubfile.Filename);
                                item.SubItems.Add(pubfile.Title);
                                Font font = linkFont ?? (linkFont = new Font(this.lvSharedFiles.Font, FontStyle.Bold | FontStyle.Underline));
                                item.SubItems.Add("http://" + this._username + this.urlPath + pubfile.URL, System.Drawing.Color.Blue, lvSharedFiles.BackColor, font);
                                item.SubItems.Add(pubfile.ContentType.Description);
                                item.SubItems.Add(pubfile.CreateDate.ToString("dd MMMM yyyy"));

                                // An expiry date earlier than the current time is shown as the
                                // word "expired" instead of the date.
                                if (pubfile.ExpiryDate < DateTime.Now) item.SubItems.Add("expired");
                                else item.SubItems.Add(pubfile.ExpiryDate.ToString("dd MMMM yyyy"));

                                // As in the Files list, the UniqueID is the last cell, here one
                                // beyond the six Adverts columns.
                                item.SubItems.Add(pubfile.UniqueID.ToString());
                            }
                        }
                    }
                }
            }
            finally
            {                
                // Tab titles and status text are refreshed even if filling threw. For example, 2
                // files and 1 advert give "Files (2)", "Adverts (1)" and "You have 3 shared
                // files"; a total of 1 uses the singular wording.
                this.PgeAdverts.Text = "Adverts (" + this.lvAdverts.Items.Count.ToString() + ")";
                this.PgeFiles.Text = "Files (" + this.lvSharedFiles.Items.Count.ToString() + ")";

                int total = this.lvSharedFiles.Items.Count + this.lvAdverts.Items.Count;
                if(total == 1) this.LblTotal.Text = "You have 1 shared file";
                else this.LblTotal.Text = "You have " + total.ToString() + " shared files";

                lvSharedFiles.EndUpdate();
                lvAdverts.EndUpdate();

                lvSharedFiles.Sorting = sortOrder1;
                lvAdverts.Sorting = sortOrder2;
                // Sorting None drops a list's ListViewItemSorter, so the shared sorter is put back.
                lvSharedFiles.ListViewItemSorter = lvwColumnSorter;
                lvAdverts.ListViewItemSorter = lvwColumnSorter;
            }
        }

        /// <summary>
        /// Runs the first fill, sorts both lists, then makes the Files tab the active list.
        /// </summary>
        private void FrmMyMelvefen_Load(object sender, EventArgs e)
        {
            UpdateScreen();

            // clear the tag for each item
            foreach (ListViewItem item in lvSharedFiles.Items)
            {
                item.Tag = null;
            }

            // clear the tag for each item
            foreach (ListViewItem item in lvAdverts.Items)
            {
                item.Tag = null;
            }

            // Each list gets its own SortColumn of 2 (the URL column) and ascending order before
            // it is sorted.
            lvAdverts.SortColumn = 2;
            lvAdverts.Sorting = SortOrder.Ascending;
            lvAdverts.Sort();

            lvSharedFiles.SortColumn = 2;
            lvSharedFiles.Sorting = SortOrder.Ascending;
            lvSharedFiles.Sort();

            // Sets the lists' Tag markers. Until this runs they hold the designer values "Content"
            // and "Adverts", which no handler treats as active.
            SetScreenForContent();
        }

        /// <summary>
        /// Runs when the Adverts tab becomes active. It clears the advert selection, hides its
        /// preview, marks lvAdverts as the active list through the Tag values the button handlers
        /// read, and re-sorts it on the last clicked column.
        /// </summary>
        private void SetScreenForAdverts()
        {
            DisableAllButtons();
            this.SpContAdverts.Panel2Collapsed = true;
            this.BtnPreviewPane.Checked = false;
            lvAdverts.SelectedItems.Clear();
            lvSharedFiles.Tag = "";
            lvAdverts.Tag = "Selected";
            // The shared sorter keeps the direction last set by lvAdverts_ColumnClick; only the
            // column is reapplied here.
            lvwColumnSorter.SortColumn = sortCol;
            lvAdverts.Sort();
        }

        /// <summary>
        /// Mirror of SetScreenForAdverts for the Files tab, marking lvSharedFiles as the active
        /// list.
        /// </summary>
        private void SetScreenForContent()
        {
            DisableAllButtons();
            this.SpContFiles.Panel2Collapsed = true;
            this.BtnPreviewPane.Checked = false;
            lvSharedFiles.SelectedItems.Clear();
            lvSharedFiles.Tag = "Selected";
            lvAdverts.Tag = "";
            lvwColumnSorter.SortColumn = sortCol;
            lvSharedFiles.Sort();
        }

        /// <summary>
        /// Shared by both lists through the designer wiring, and also called directly by
        /// BtnPreviewPane_Click; sender is the list whose selection changed. MultiSelect is off, so
        /// at most one row is selected.
        /// </summary>
        private void lvSharedFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((sender as ListView).SelectedIndices.Count > 0)
            {
                BtnEditPublication.Enabled = true;
                btnDeletePublication.Enabled = true;
                BtnEmail.Enabled = true;
                BtnPreviewPane.Enabled = true;
            }

            if ((sender as ListView).SelectedIndices.Count > 0)
            {
                ListViewItem item = (sender as ListView).SelectedItems[0];

                PublishedFile pf = GetSelectedFile(item);

                if (pf != null)
                {
                    // Only one of Publish and Unpublish is enabled, chosen by the file's current
                    // Published flag.
                    if (pf.Published)
                    {
                        BtnUnPublishPublication.Enabled = true;
                        BtnPublishPublication.Enabled = false;
                    }
                    else
                    {
                        BtnPublishPublication.Enabled = true;
                        BtnUnPublishPublication.Enabled = false;
                    }

                    // The preview is filled only for the list marked active and only while the
                    // preview button is checked; otherwise the pane is left as it is.
                    if ((string)lvAdverts.Tag == "Selected" && BtnPreviewPane.Checked)
                    {
                        VwrSummary.URLPath = "http://" + this._username + this.urlPath;
                        // Adverts pass their expiry date, while the Files branch passes
                        // DateTime.MinValue. The adult flag is true when the rating description
                        // equals "ADULT" in any letter case.
                        VwrSummary.DisplaySummary(pf.Thumbnailpath, pf.Title, pf.Filename, pf.ContentType.Type,
                                                                                pf.ContentType.Description, pf.URL,
                                                                                pf.CreateDate, pf.ExpiryDate,
                                                                                pf.ContentRating.Description.ToUpper() == "ADULT",
                                                                                pf.Taglist, pf.Description);


                        // Back and forward are enabled only when a neighbouring row exists. With 3
                        // rows and index 0 selected, back is off and forward is on; at index 2 it
                        // is the reverse.
                        VwrSummary.BackButtonEnabled = (item.Index > 0);
                        VwrSummary.ForwardButtonEnabled = (item.Index < (sender as ListView).Items.Count - 1);

                        if (this.SpContAdverts.Panel2Collapsed == true) this.SpContAdverts.Panel2Collapsed = false;
                    }
                    else
                    {
                        if ((string)lvSharedFiles.Tag == "Selected" && this.BtnPreviewPane.Checked)
                        {
                            VwrContentSummary.URLPath = "http://" + this._username + this.urlPath;
                            VwrContentSummary.DisplaySummary(pf.Thumbnailpath, pf.Title, pf.Filename, pf.ContentType.Type,
                                                                                    pf.ContentType.Description, pf.URL,
                                                                                    pf.CreateDate, DateTime.MinValue,
                                                                                    pf.ContentRating.Description.ToUpper() == "ADULT",
                                                                                    pf.Taglist, pf.Description);

                            VwrContentSummary.BackButtonEnabled = (item.Index > 0);
                            VwrContentSummary.ForwardButtonEnabled = (item.Index < (sender as ListView).Items.Count - 1);

                            if (this.SpContFiles.Panel2Collapsed == true) this.SpContFiles.Panel2Collapsed = false;
                        }
                    }
                }
            }
            else
            {
                // With no selection, the buttons are turned off and the active tab's preview pane
                // is hidden.
                DisableAllButtons();
                if ((string)lvSharedFiles.Tag == "Selected") SpContFiles.Panel2Collapsed = true;
                else SpContAdverts.Panel2Collapsed = true;
            }
        }

        /// <summary>
        /// Turns off every button that needs a selected row; New is left enabled.
        /// </summary>
        void DisableAllButtons()
        {            
            BtnEditPublication.Enabled = false;
            BtnPublishPublication.Enabled = false;
            btnDeletePublication.Enabled = false;
            BtnEmail.Enabled = false;
            BtnPreviewPane.Enabled = false;
            BtnUnPublishPublication.Enabled = false;
        }

        /// <summary>
        /// Takes the selected row of the active list, asks for confirmation and raises
        /// RemovePublish; the list itself is not changed here. Reading SelectedIndices[0] needs a
        /// selected row, and the button is enabled only after a selection.
        /// </summary>
        private void BtnDelete_Click(object sender, EventArgs e)
        {
            ListViewItem item = null;

            if ((string)lvSharedFiles.Tag == "Selected")
            {
                item = lvSharedFiles.Items[lvSharedFiles.SelectedIndices[0]];
            }
            else
            {
                item = lvAdverts.Items[lvAdverts.SelectedIndices[0]];
            };

            if (item != null)
            {
                DialogResult dialogResult = MessageBox.Show("Are you sure you want to remove " + item.Text +
                                                                    " from the melvefen publishing network?", "Confirm removal",
                                                                    MessageBoxButtons.YesNo);

                if (dialogResult == DialogResult.Yes)
                {
                    PublishedFile pf = GetSelectedFile(item);

                    OnRemovePublish(pf);
                }
            }
        }

        private void BtnAdd_Click(object sender, EventArgs e)
        {
            // The form adds nothing itself; it only raises AddPublish.
            OnAddPublish();
        }

        /// <summary>
        /// Checks that the active list has a selection. It falls back to the Adverts list when the
        /// Files list is not active or has no selected row, and raises EditPublish only when the
        /// row maps to a file.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            ListViewItem item = null;

            if ((string)lvSharedFiles.Tag == "Selected" && lvSharedFiles.SelectedItems.Count > 0)
            {
                item = lvSharedFiles.Items[lvSharedFiles.SelectedIndices[0]];
            }
            else
            {
                if (lvAdverts.SelectedItems.Count > 0) item = lvAdverts.Items[lvAdverts.SelectedIndices[0]];
            }

            PublishedFile pf = null;

            if (item != null) pf = GetSelectedFile(item);

            if (pf != null)
            {
                OnEditPublish(pf);
            }
        }

        /// <summary>
        /// Whole-row owner-draw handler shared by both lists. In Details view,
        /// lvSharedFiles_DrawSubItem then paints each cell.
        /// </summary>
        private void lvSharedFiles_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawBackground();
            Brush brush = null;
            Font font = e.Item.Font;

            // this is the area where the user
            // gets to paint the string
            string str;

            PublishedFile pf = this.GetSelectedFile(e.Item);

            // Selected rows use the system highlight. Other rows are striped: even indices on the
            // window colour and odd ones on light cyan, with normal text for published files and
            // dim grey for unpublished ones.
            if ((sender as ListView).SelectedItems.IndexOf(e.Item) > -1)
            {
                // selected items
                brush = SystemBrushes.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            else
            {
                // all other items
                if (pf != null)
                {
                    if (pf.Published) brush = SystemBrushes.WindowText;
                    else brush = Brushes.DimGray;
                }

                if (e.ItemIndex % 2 == 0)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.LightCyan, e.Bounds);
                }
            }

            // if we're not in details mode, leave it to the OS to render the item
            if ((sender as ListView).View != View.Details)
            {
                e.DrawText();                
                return;
            }

            // by this point, we're in details mode and the entire row
            // is represented by e, so any calls to DrawText() or
            // DrawFocusRectangle() will default to painting the entire
            // row, which in this case would give the same results
            if(brush != null)
            {
                // brush stays null for an unselected row whose file is not found, so no text is
                // drawn for that row.
                str = e.Item.Text;
                e.Graphics.DrawString(str, font, brush, e.Bounds);
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// Uses the same colouring as lvSharedFiles_DrawItem, per cell, with one addition: on a
        /// published, unselected row, the URL cell is drawn in green.
        /// </summary>
        private void lvSharedFiles_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            e.DrawBackground();
            Brush brush = null;
            Font font = e.Item.Font;

            // this is the area where the user
            // gets to paint the string
            string str;

            PublishedFile pf = this.GetSelectedFile(e.Item);

            if ((sender as ListView).SelectedItems.IndexOf(e.Item) > -1)
            {
                // selected items
                brush = SystemBrushes.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            else
            {
                // all other items
                if (pf != null)
                {
                    if (pf.Published)
                    {
                        // Only URL cells were given Color.Blue in UpdateScreen, so this test picks
                        // out the link cell.
                        if (e.SubItem.ForeColor == Color.Blue) brush = Brushes.Green;
                        else brush = SystemBrushes.WindowText;
                    }
                    else brush = Brushes.DimGray;
                }

                if (e.ItemIndex % 2 == 0)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.LightCyan, e.Bounds);
                }
            }

            // if we're not in details mode, leave it to the OS to render the item
            if ((sender as ListView).View != View.Details)
            {
                e.DrawText();
                return;
            }

            // by this point, we're in details mode and the entire row
            // is represented by e, so any calls to DrawText() or
            // DrawFocusRectangle() will default to painting the entire
            // row, which in this case would give the same results
            if (brush != null)
            {
                str = e.SubItem.Text;
                e.Graphics.DrawString(str, font, brush, e.Bounds);
            }
        }

        /// <summary>
        /// With OwnerDraw on, DrawDefault has the system paint the column headers as usual.
        /// </summary>
        private void lvSharedFiles_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Repaints a row the first time the pointer passes over it, using the item's Tag as the
        /// marker. Load clears the Tags so every row starts unmarked.
        /// </summary>
        private void lvSharedFiles_MouseMove(object sender, MouseEventArgs e)
        {
            // find out where exactly our mouse is hovered over, 
            // similar to a tooltip, but there is no tooltip here
            ListViewItem curItem = (sender as ListView).GetItemAt(e.X, e.Y);

            if (curItem != null && curItem.Tag == null)
            {
                // tag this item so we don't reinvalidate it every time we
                // change position within the item in the listview. if we're
                // in full row (details) mode, then invalidate the entire row
                // and not just the column header
                (sender as ListView).Invalidate(curItem.Bounds);
                curItem.Tag = "tagged";
            }
        }

        /// <summary>
        /// Maps a row to its PublishedFile by comparing the row's last cell with each file's
        /// UniqueID as text. It scans in list order and returns the first match, or null when none
        /// matches.
        /// </summary>
        PublishedFile GetSelectedFile(ListViewItem item)
        {
            PublishedFile pf1 = null;

            for (int i = 0; i < _publishedfiles.PublishedFiles.Count; ++i)
            {
                if (item.SubItems[item.SubItems.Count - 1].Text == _publishedfiles.PublishedFiles[i].UniqueID.ToString())
                {
                    pf1 = _publishedfiles.PublishedFiles[i];
                    break;
                }
            }

            return pf1;
        }

        /// <summary>
        /// Handles both the Publish and Unpublish buttons. The button's Tag ("Publish" or
        /// "UnPublish", set in the designer) picks the confirmation text and is compared without
        /// regard to case.
        /// </summary>
        private void BtnPublish_Click(object sender, EventArgs e)
        {
            ListViewItem item = null;

            if ((string)lvSharedFiles.Tag == "Selected")
            {
                item = lvSharedFiles.Items[lvSharedFiles.SelectedIndices[0]];
            }
            else
            {
                item = lvAdverts.Items[lvAdverts.SelectedIndices[0]];
            }

            if (item != null)
            {
                DialogResult dialogResult = DialogResult.None;
                bool unpublish = (sender as ToolStripButton).Tag.ToString().ToUpper() == "UNPUBLISH";

                if (unpublish)
                {
                    dialogResult = MessageBox.Show("Are you sure you want to unpublish " + item.Text +
                                                                    " from the melvefen publishing network?", "Confirm unpublish",
                                                                    MessageBoxButtons.YesNo);
                }
                else
                {
                    dialogResult = MessageBox.Show("Are you sure you want to republish " + item.Text +
                                                                    " into the melvefen publishing network?", "Confirm republish",
                                                                    MessageBoxButtons.YesNo);
                }
                if (dialogResult == DialogResult.Yes)
                {
                    PublishedFile pf = null;

                    pf = GetSelectedFile(item);

                    if (pf != null)
                    {
                        // The flag is flipped on the PublishedFile object itself before the event,
                        // so the subscriber receives the new state and UpdateScreen draws the row
                        // in the matching colour.
                        pf.Published = !pf.Published;

                        OnUpdatePublished(pf, pf.Published);

                        // The rebuild also clears the selection, collapses the preview panes and
                        // disables the buttons again.
                        UpdateScreen();
                    }
                    
                }
            }
        }

        private void PnlControls_Paint(object sender, PaintEventArgs e)
        {

        }

        private void BtnViewFiles_Click(object sender, EventArgs e)
        {
            SetScreenForContent();
        }

        private void BtnViewAdverts_Click(object sender, EventArgs e)
        {
            SetScreenForAdverts();
        }

        #endregion Private Methods

        #region Moving the form

        /// <summary>
        /// Drag state: set on mouse down, cleared on mouse up, and read by Form_MouseMove to move
        /// the window by the pointer's offset from where the drag began.
        /// </summary>
        private bool formIsMoving = false;
        private Point mouseStartingPosition;
        private Point formStartingLocation;

        /// <summary>
        /// Example with snapRange 30, a working area starting at x 0 and 1920 wide, and a 692-wide
        /// form: newX 1210 puts the right edge at 1902, 18 pixels short of 1920, so newX becomes
        /// 1228, while newX 20 snaps to 0. The right and bottom checks run last, so they win when
        /// both edges are in range.
        /// </summary>
        private void Form_MouseMove(object sender, MouseEventArgs e)
        {
            if (formIsMoving)
            {
                // Screen coordinates from Control.MousePosition are used rather than e, so the
                // offset does not depend on which control raised the event.
                int changeX = Control.MousePosition.X - mouseStartingPosition.X;
                int changeY = Control.MousePosition.Y - mouseStartingPosition.Y;
                int newX = formStartingLocation.X + changeX;
                int newY = formStartingLocation.Y + changeY;
                //now snap to screen border if needed
                Screen thisScreen = Screen.FromControl(this);
                Rectangle screenArea = thisScreen.WorkingArea;

                Point screenLocation = screenArea.Location;

                Size screenSize = screenArea.Size;

                if (Math.Abs(newX - screenLocation.X) < snapRange)
                {
                    newX = screenLocation.X;
                }
                if (Math.Abs(newY - screenLocation.Y) < snapRange)
                {
                    newY = screenLocation.Y;
                }
                if (Math.Abs((newX + Width) - (screenSize.Width + screenLocation.X)) < snapRange)
                {
                    newX = (screenSize.Width + screenLocation.X) - Width;
                }
                if (Math.Abs((newY + Height) - (screenSize.Height + screenLocation.Y)) < snapRange)
                {
                    newY = (screenSize.Height + screenLocation.Y) - Height;
                }
                Location = new Point(newX, newY);
            }
        }

        private void Form_MouseUp(object sender, MouseEventArgs e)
        {
            formIsMoving = false;
        }

        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            formIsMoving = true;
            mouseStartingPosition = Control.MousePosition;
            formStartingLocation = this.Location;
        }

        /// <summary>
        /// Lets any control act as a drag handle for the whole window by routing its mouse events
        /// to the handlers above.
        /// </summary>
        private void SetMoverControl(Control movercontrol)
        {
            //The mousedown/up/move events are set on the master form.  They allow the form to be moved by dragging

            movercontrol.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form_MouseDown);
            movercontrol.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Form_MouseUp);
            movercontrol.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form_MouseMove);

        }


        #endregion Moving the form

        /// <summary>
        /// Last clicked column, reapplied to the shared sorter whenever the tab changes.
        /// </summary>
        private int sortCol = 0;
        private ListViewColumnSorter lvwColumnSorter;
        // The URL cells' font, made once and shared by every row.
        private Font linkFont;
        /// <summary>
        /// Shared by both lists. Clicking the column already sorted flips its direction, so column
        /// 2 ascending becomes descending, while clicking another column selects it in ascending
        /// order. Only the sorter's settings change here; this handler calls no Sort.
        /// </summary>
        private void lvAdverts_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            sortCol = e.Column;

            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.Order = SortOrder.Ascending;
                lvwColumnSorter.SortColumn = e.Column;
            }
        }

        /// <summary>
        /// Any tab other than Files is treated as the Adverts tab.
        /// </summary>
        private void ControlMyMelvefen_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((sender as TabControl).SelectedTab == PgeFiles) SetScreenForContent();
            else SetScreenForAdverts();
        }

        /// <summary>
        /// Builds a mailto URI with the three values inserted as given and starts it, which hands
        /// it to the system's default mail handler. An empty recipient leaves the address part
        /// empty.
        /// </summary>
        private void StartEmailClient(string Recipient, string Subject, string URL)
        {
            string s = string.Format("mailto:{0}?subject={1}&body={2}", Recipient, Subject, URL);
            Process.Start(s);
        }

        /// <summary>
        /// Chooses the active list in the same way as Delete, and mails the file's full link built
        /// the same way as the URL cell.
        /// </summary>
        private void BtnEmail_Click(object sender, EventArgs e)
        {
            ListViewItem item = null;

            if ((string)lvSharedFiles.Tag == "Selected")
            {
                item = lvSharedFiles.Items[lvSharedFiles.SelectedIndices[0]];
            }
            else
            {
                item = lvAdverts.Items[lvAdverts.SelectedIndices[0]];
            }

            if (item != null)
            {
                PublishedFile pf = GetSelectedFile(item);
                
                if (pf != null)
                {
                    StartEmailClient("", "Hey, Check out my Melvefen published file.  Follow the URL to download it"
                        , "http://" + this._username + this.urlPath + pf.URL);
                }
            }
        }

        /// <summary>
        /// Closing through the viewer's own button also unchecks the preview button, so the next
        /// toolbar click opens the pane again.
        /// </summary>
        private void VwrContentSummary_CloseButtonClick(object sender, EventArgs e)
        {
            SpContFiles.Panel2Collapsed = true;
            this.BtnPreviewPane.Checked = false;
        }

        private void VwrSummary_CloseButtonClick(object sender, EventArgs e)
        {
            SpContAdverts.Panel2Collapsed = true;
            this.BtnPreviewPane.Checked = false;
        }

        /// <summary>
        /// The button is toggled here by hand: a checked button collapses the active tab's pane, an
        /// unchecked one expands it, and then Checked is flipped to match.
        /// </summary>
        private void BtnPreviewPane_Click(object sender, EventArgs e)
        {
            if (ControlMyMelvefen.SelectedTab == PgeFiles)
            {
                if ((sender as ToolStripButton).Checked) SpContFiles.Panel2Collapsed = true;
                else SpContFiles.Panel2Collapsed = false;
                (sender as ToolStripButton).Checked = !(sender as ToolStripButton).Checked;
            }
            else
            {
                if ((sender as ToolStripButton).Checked) SpContAdverts.Panel2Collapsed = true;
                else SpContAdverts.Panel2Collapsed = false;
                (sender as ToolStripButton).Checked = !(sender as ToolStripButton).Checked;
            }

            // Opening the pane shows the active list's selected row, as a selection change does.
            if ((sender as ToolStripButton).Checked) lvSharedFiles_SelectedIndexChanged(ControlMyMelvefen.SelectedTab == PgeFiles ? lvSharedFiles : lvAdverts, e);
        }

        /// <summary>
        /// Moves the Adverts selection up one row, and the SelectedIndexChanged that follows
        /// refills the viewer. Back is enabled only while a row above exists.
        /// </summary>
        private void VwrSummary_BackButtonClick(object sender, EventArgs e)
        {
            ListViewItem item = lvAdverts.SelectedItems[0];
            lvAdverts.SelectedIndices.Clear();
            lvAdverts.SelectedIndices.Add(item.Index - 1);
        }

        /// <summary>
        /// Moves the Adverts selection down one row; Forward is enabled only while a row below
        /// exists.
        /// </summary>
        private void VwrSummary_ForwardButtonClick(object sender, EventArgs e)
        {
            ListViewItem item = lvAdverts.SelectedItems[0];
            lvAdverts.SelectedIndices.Clear();
            lvAdverts.SelectedIndices.Add(item.Index + 1);
        }

        /// <summary>
        /// Same as the Adverts back and forward handlers, but for the Files list.
        /// </summary>
        private void VwrContentSummary_BackButtonClick(object sender, EventArgs e)
        {
            ListViewItem item = lvSharedFiles.SelectedItems[0];
            lvSharedFiles.SelectedIndices.Clear();
            lvSharedFiles.SelectedIndices.Add(item.Index - 1);
        }

        private void VwrContentSummary_ForwardButtonClick(object sender, EventArgs e)
        {
            ListViewItem item = lvSharedFiles.SelectedItems[0];
            lvSharedFiles.SelectedIndices.Clear();
            lvSharedFiles.SelectedIndices.Add(item.Index + 1);
        }

        private void SpContFiles_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        /// <summary>
        /// Restores the saved bounds only when left and width are below the primary screen's width
        /// and top and height are below its height. For example, a saved left of 2000 on a
        /// 1920-wide primary screen keeps the designer's position and size, and negative values
        /// pass these checks.
        /// </summary>
        private void FrmMyMelvefen_Shown(object sender, EventArgs e)
        {
            Melvefen.Client.Settings.UsersettingsObject _settings = new UsersettingsObject();
            // Reads the same "Settings" keys FrmMyMelvefen_FormClosing writes. The defaults are the
            // current values, so a missing entry leaves that value as it is.
            int top = _settings.Retrieve("Settings", "Top", this.Top);
            int left = _settings.Retrieve("Settings", "Left", this.Left);
            int width = _settings.Retrieve("Settings", "Width", this.Width);
            int height = _settings.Retrieve("Settings", "Height", this.Height);

            {
                if (left < Screen.PrimaryScreen.Bounds.Width)
                {
                    if (top < Screen.PrimaryScreen.Bounds.Height)
                    {
                        if (height < Screen.PrimaryScreen.Bounds.Height)
                        {
                            if (width < Screen.PrimaryScreen.Bounds.Width)
                            {
                                this.Top = top;
                                this.Left = left;
                                this.Height = height;
                                this.Width = width;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reuses the New button, so this menu item raises AddPublish the same way.
        /// </summary>
        private void publishNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BtnAddNewPublish.PerformClick();
        }

        private void logOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (LogOutClick != null) LogOutClick(this);
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ExitClick != null) ExitClick(this);
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SettingsClick != null) SettingsClick(this);
        }

        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (UpdateCheckClick != null) UpdateCheckClick(this);
        }

        /// <summary>
        /// The Goto Website item raises HelpButtonClick.
        /// </summary>
        private void gotoWebsiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (HelpButtonClick != null) HelpButtonClick(this);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (AboutMelvefenClick != null) AboutMelvefenClick(this);
        }

        private void FrmMyMelvefen_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for every close request, including those made through CloseForm.
            Melvefen.Client.Settings.UsersettingsObject _settings = new UsersettingsObject();
            // These keys are read back in FrmMyMelvefen_Shown.
            _settings.Store("Settings", "Top", this.Top);
            _settings.Store("Settings", "Left", this.Left);
            _settings.Store("Settings", "Width", this.Width);
            _settings.Store("Settings", "Height", this.Height);
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread it re-enters itself through Invoke,
        /// which waits while the UI thread closes the form; on the UI thread it closes directly.
        /// </summary>
        public void CloseForm()
        {
            if (this.InvokeRequired == true)
            {
                Melvefen.Logging.Log.Message("Invoke required");
                CloseFormDelegate closeForm = new CloseFormDelegate(CloseForm);

                this.Invoke(closeForm);
            }
            else
            {
                Melvefen.Logging.Log.Message("Closing Form");
                this.Close();
                Melvefen.Logging.Log.Message("Form Closed"); 
            }
        }

        /// <summary>
        /// KeyPreview is on, so these keys reach the form before the focused control. Delete acts
        /// only while the delete button is enabled, Insert starts a new publish, and Tab or
        /// Shift+Tab cycles the tabs with wrap-around, so with two tabs Tab on index 1 goes to 0
        /// and Shift+Tab on 0 goes to 1.
        /// </summary>
        private void FrmMyMelvefen_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && btnDeletePublication.Enabled) btnDeletePublication.PerformClick();
            else if (e.KeyCode == Keys.Insert) BtnAddNewPublish.PerformClick();
            else if (e.KeyCode == Keys.Tab)
            {
                if (!e.Shift)
                {
                    if (ControlMyMelvefen.SelectedIndex == (ControlMyMelvefen.TabCount - 1)) ControlMyMelvefen.SelectedIndex = 0;
                    else ControlMyMelvefen.SelectedIndex = ControlMyMelvefen.SelectedIndex + 1;
                }
                else
                {
                    if (ControlMyMelvefen.SelectedIndex == 0) ControlMyMelvefen.SelectedIndex = ControlMyMelvefen.TabCount - 1;
                    else ControlMyMelvefen.SelectedIndex = ControlMyMelvefen.SelectedIndex - 1;
                }
            }
        }



    }
}
