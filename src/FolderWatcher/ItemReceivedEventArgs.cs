/*
 * Carries the one notification item that the watcher read and now announces.
 */
using System;

namespace Dorrinex.Tools.TrayNotification.FolderWatcher
{
    public class ItemReceivedEventArgs : EventArgs
    {
        public ItemReceivedEventArgs(NotificationItem item)
        {
            Item = item;
        }

        public NotificationItem Item { get; }
    }
}
