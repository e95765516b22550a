/*
 * Lets a host embed an overview: LoadData hands over the watcher, the events pass on progress,
 * received items and when nothing unread remains, and CanClose and Close guard shutdown.
 */
using Dorrinex.Tools.TrayNotification.FolderWatcher;
using System;
using System.Windows.Forms;

namespace Dorrinex.Tools.TrayNotification
{
    public interface INotificationOverview
    {
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        event EventHandler<ItemReceivedEventArgs> ItemReceived;
        event EventHandler AllItemsRead;

        void LoadData(WkNotificationWatcher watcher);

        UserControl GetUserControl();

        void EnableControls(bool enable);

        void Save();

        bool CanClose();

        void Close();
    }
}
