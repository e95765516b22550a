/*
 * Immutable event data that pairs a progress stage with the action it belongs to and a message.
 * The watcher raises it while loading folders, and the news overview raises it while marking items
 * read and saving.
 */
using System;

namespace Dorrinex.Tools.TrayNotification.FolderWatcher
{
    public class ProgressChangedEventArgs : EventArgs
    {
        public enum ProgressType { Start, Step, Finished, Error }

        public enum Action { StartFileWatchers, ClearNewItems, FileSaved, StartMode }

        public ProgressChangedEventArgs(ProgressType progress, Action actionType, string message)
        {
            Progress = progress;
            ActionType = actionType;
            Message = message;
        }

        public ProgressType Progress { get; }
        public Action ActionType { get; }
        public string Message { get; }
    }
}
