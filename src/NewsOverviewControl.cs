/*
 * Shows the watcher's items in a list with unread rows in bold, the selected item's text below,
 * and a button that marks everything read. It subscribes to the watcher in LoadData and
 * unsubscribes in Close. It rebuilds the whole list on each received item and each non-Start
 * progress report, and passes those events on to its host. Reading one item or all items writes
 * the read state at once, and AllItemsRead follows whenever no unread item remains.
 */
using Dorrinex.Tools.TrayNotification.FolderWatcher;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Dorrinex.Tools.TrayNotification
{
    public class NewsOverviewControl : UserControl, INotificationOverview
    {
        /// <summary>
        /// With MultiSelect off, SelectedItems[0] is the only selected row.
        /// </summary>
        private readonly ListView _listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
        private readonly TextBox _textBox = new TextBox { Dock = DockStyle.Bottom, Height = 100, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly Button _allReadButton = new Button { Dock = DockStyle.Bottom, Text = "Alle als gelesen markieren" };
        private WkNotificationWatcher _watcher;

        public NewsOverviewControl(string applicationName)
        {
            Text = applicationName;
            _listView.Columns.Add("Titel", 450);
            _listView.Columns.Add("Wichtigkeit", 120);
            _listView.Columns.Add("Bereich", 120);
            _listView.SelectedIndexChanged += ListView_SelectedIndexChanged;
            _allReadButton.Click += AllReadButton_Click;
            Controls.AddRange(new Control[] { _listView, _textBox, _allReadButton });
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<ItemReceivedEventArgs> ItemReceived;
        public event EventHandler AllItemsRead;

        public void LoadData(WkNotificationWatcher watcher)
        {
            // Must run before CanClose, Close, Save or any handler, since all of them use
            // _watcher. A second call would subscribe the handlers twice.
            _watcher = watcher;
            _watcher.ProgressChanged += Watcher_ProgressChanged;
            _watcher.ItemReceived += Watcher_ItemReceived;
        }

        public UserControl GetUserControl()
        {
            return this;
        }

        public void EnableControls(bool enable)
        {
            Enabled = enable;
        }

        public void Save()
        {
            Report(ProgressChangedEventArgs.ProgressType.Start, ProgressChangedEventArgs.Action.StartMode, "Lesestatus wird gespeichert ...");
            // Tagged StartMode, unlike the single-item and all-read saves, which carry their own
            // actions.
            SaveReadState(ProgressChangedEventArgs.Action.StartMode);
        }

        public bool CanClose()
        {
            // Closing is refused while the watcher's first load is running.
            return !_watcher.IsLoading;
        }

        public void Close()
        {
            _watcher.ProgressChanged -= Watcher_ProgressChanged;
            _watcher.ItemReceived -= Watcher_ItemReceived;
        }

        private void Watcher_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The first load raises no ItemReceived, so the Finished or Error report that ends it
            // is what fills the list.
            if (e.Progress != ProgressChangedEventArgs.ProgressType.Start)
                FillList();
            ProgressChanged?.Invoke(this, e);
        }

        private void Watcher_ItemReceived(object sender, ItemReceivedEventArgs e)
        {
            FillList();
            ItemReceived?.Invoke(this, e);
        }

        private void FillList()
        {
            // Watcher events come from worker threads. They are invoked on the form, whose window
            // is made at once, while this control gets its own only when the form first shows.
            var form = FindForm();
            if (form.InvokeRequired)
            {
                // Invoke blocks the watcher thread until the rebuild ends on the UI thread, where
                // the re-entered FillList takes the other branch.
                form.Invoke(new MethodInvoker(FillList));
                return;
            }
            _listView.BeginUpdate();
            _listView.Items.Clear();
            // Items is a copy, so reads on other threads cannot disturb this loop.
            foreach (var item in _watcher.Items)
            {
                var listItem = _listView.Items.Add(item.Title);
                listItem.SubItems.Add(item.Severity.ToString());
                listItem.SubItems.Add(item.Target.ToString());
                listItem.Font = new Font(_listView.Font, item.IsNew ? FontStyle.Bold : FontStyle.Regular);
                // The Tag carries the item so that selection can reach it without a lookup.
                listItem.Tag = item;
            }
            _listView.EndUpdate();
        }

        private void ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when a selection is removed, and then the text box keeps its
            // text.
            if (_listView.SelectedItems.Count == 0)
                return;
            var listItem = _listView.SelectedItems[0];
            var item = (NotificationItem)listItem.Tag;
            // Bare line feeds from the XML become platform newlines so the multiline TextBox
            // breaks lines. A null text clears the box.
            _textBox.Text = item.Text?.Replace("\n", Environment.NewLine);
            if (!item.IsNew)
                return;
            _watcher.MarkRead(new[] { item });
            // Only this row's font changes, which keeps the selection that a full FillList would
            // clear.
            listItem.Font = _listView.Font;
            SaveReadState(ProgressChangedEventArgs.Action.FileSaved);
        }

        private void AllReadButton_Click(object sender, EventArgs e)
        {
            Report(ProgressChangedEventArgs.ProgressType.Start, ProgressChangedEventArgs.Action.ClearNewItems, "Alle Nachrichten werden als gelesen markiert ...");
            // Items already read are passed again, and the HashSet ignores their repeated names.
            _watcher.MarkRead(_watcher.Items);
            FillList();
            SaveReadState(ProgressChangedEventArgs.Action.ClearNewItems);
        }

        /// <summary>
        /// Lock or access failures are logged and reported as Error with the given action, and
        /// other exceptions pass to the caller. AllItemsRead is checked either way, so it fires
        /// even when saving failed.
        /// </summary>
        private void SaveReadState(ProgressChangedEventArgs.Action action)
        {
            try
            {
                _watcher.SaveReadState();
                Report(ProgressChangedEventArgs.ProgressType.Finished, action, "");
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                ErrorLog.Instance.WriteEntry("Lesestatus konnte nicht gespeichert werden: " + ex.Message);
                Report(ProgressChangedEventArgs.ProgressType.Error, action, ex.Message);
            }
            if (_watcher.GetNewNotificationsCount(NotificationItem.TargetTypes.None) == 0)
                AllItemsRead?.Invoke(this, EventArgs.Empty);
        }

        private void Report(ProgressChangedEventArgs.ProgressType progress, ProgressChangedEventArgs.Action action, string message)
        {
            // Reports raised by this control carry its own action, while watcher reports are
            // passed on unchanged.
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(progress, action, message));
        }
    }
}
