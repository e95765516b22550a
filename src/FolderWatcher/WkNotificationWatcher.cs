/*
 * Keeps an in-memory list of notification items read from XML files in the configured folders, and
 * follows those folders for new or changed files. Initialize does the first load on a background
 * thread and holds back ItemReceived until it ends. StartFileWatchers, called on its own, sets up
 * FileSystemWatchers and loads again. Every read goes through ReadFile under the _items lock,
 * which also guards the read-state set that MarkRead fills and SaveReadState writes. Folder
 * reachability is kept in _offlineFolders and reported through ProgressChanged, tagged as
 * StartFileWatchers in every case.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace Dorrinex.Tools.TrayNotification.FolderWatcher
{
    public class WkNotificationWatcher : IDisposable
    {
        /// <summary>
        /// Made once for all instances, because building an XmlSerializer for a type is costly.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(NotificationItem));

        /// <summary>
        /// The setting is split on semicolons and empty entries are dropped, so "A;;B" gives two
        /// folders. Each is combined with the program folder, and a rooted entry stays as it is.
        /// </summary>
        private readonly string[] _folders = ConfigurationManager.AppSettings["NotificationFolders"]
            .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Program.GetPath).ToArray();
        private readonly string _readStateFile = Program.GetPath(ConfigurationManager.AppSettings["ReadStateFile"]);
        /// <summary>
        /// Holds bare file names, so files with the same name in two folders share one read state.
        /// </summary>
        private readonly HashSet<string> _readFiles;
        private readonly List<NotificationItem> _items = new List<NotificationItem>();
        private readonly List<FileSystemWatcher> _fileWatchers = new List<FileSystemWatcher>();
        /// <summary>
        /// SetOffline replaces this list as a whole rather than changing it in place.
        /// </summary>
        private List<string> _offlineFolders = new List<string>();

        public WkNotificationWatcher()
        {
            // The read state is read here already, so that a save keeps it even when the watcher
            // was never initialised.
            _readFiles = new HashSet<string>(File.Exists(_readStateFile) ? File.ReadAllLines(_readStateFile) : new string[0]);
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<ItemReceivedEventArgs> ItemReceived;

        public bool IsLoading { get; private set; }

        public bool AnyWatchersOffline => _offlineFolders.Count > 0;

        public List<NotificationItem> Items
        {
            // The copy is taken under the lock, so callers can enumerate it while other threads
            // read files. The items inside are the same shared objects.
            get { lock (_items) return _items.ToList(); }
        }

        public void Initialize()
        {
            // Set before the thread starts, so a check right after Initialize already sees true,
            // and ReadFile raises no ItemReceived during the load.
            IsLoading = true;
            new Thread(() =>
            {
                Report(ProgressChangedEventArgs.ProgressType.Start, "Nachrichten werden geladen ...");
                // LoadFolder returns false only for a missing folder, and those folders are
                // collected as offline.
                var offline = _folders.Where(folder => !LoadFolder(folder, false)).ToList();
                // Cleared before SetOffline, so handlers of Finished or Error already see the load
                // as done.
                IsLoading = false;
                SetOffline(offline, true);
            }) { IsBackground = true }.Start();
        }

        // Watches every reachable folder anew and reads its files that are not known yet, or all of
        // them with reloadAll. Reports an error when a folder is offline, and never Finished.
        public void StartFileWatchers(bool reloadAll)
        {
            // Checked once here, and this one list decides which folders get watchers and which
            // are loaded.
            var online = _folders.Where(Directory.Exists).ToList();
            lock (_fileWatchers)
            {
                // Disposing the old watchers first means a repeated call does not leave two
                // watchers raising events for one folder.
                _fileWatchers.ForEach(watcher => watcher.Dispose());
                _fileWatchers.Clear();
                foreach (var folder in online)
                {
                    var watcher = new FileSystemWatcher(folder, "*.xml");
                    // Created can come before the file is written; Changed then reads it.
                    FileSystemEventHandler read = (sender, e) => ReadFile(e.FullPath, false);
                    watcher.Created += read;
                    watcher.Changed += read;
                    watcher.Error += (sender, e) =>
                    {
                        ErrorLog.Instance.WriteEntry("Überwachung von " + folder + " fehlgeschlagen: " + e.GetException().Message);
                        // Union adds the folder without duplicating it. The failed watcher stays
                        // in _fileWatchers until the next StartFileWatchers call.
                        SetOffline(_offlineFolders.Union(new[] { folder }).ToList(), false);
                    };
                    watcher.EnableRaisingEvents = true;
                    _fileWatchers.Add(watcher);
                }
            }
            // The offline state is set first, so that the items read below show it.
            SetOffline(_folders.Except(online).ToList(), false);
            // This runs outside the _fileWatchers lock, so a watcher may already read a file here
            // too. Without reloadAll, ReadFile skips whichever read comes second.
            online.ForEach(folder => LoadFolder(folder, reloadAll));
        }

        public int GetNewNotificationsCount(NotificationItem.TargetTypes target)
        {
            // None counts the unread items of every target.
            lock (_items)
                return _items.Count(item => item.IsNew && (target == NotificationItem.TargetTypes.None || item.Target == target));
        }

        public void MarkRead(IEnumerable<NotificationItem> items)
        {
            lock (_items)
                foreach (var item in items)
                {
                    item.IsNew = false;
                    // Only the in-memory set changes here; nothing reaches disk until
                    // SaveReadState.
                    _readFiles.Add(Path.GetFileName(item.FileName));
                }
        }

        public void SaveReadState()
        {
            // Takes the _items lock because MarkRead changes _readFiles under it. Write errors
            // pass to the caller.
            lock (_items)
                File.WriteAllLines(_readStateFile, _readFiles);
        }

        public void Dispose()
        {
            lock (_fileWatchers)
                _fileWatchers.ForEach(watcher => watcher.Dispose());
        }

        /// <summary>
        /// A file that fails to read is logged in ReadFile and still counts the folder as loaded.
        /// </summary>
        private bool LoadFolder(string folder, bool reloadAll)
        {
            if (!Directory.Exists(folder))
                return false;
            foreach (var file in Directory.GetFiles(folder, "*.xml"))
                ReadFile(file, reloadAll);
            return true;
        }

        private void ReadFile(string file, bool reloadAll)
        {
            NotificationItem item;
            lock (_items)
            {
                // Without reloadAll, a path that is already listed is read only once, so a Changed
                // event for such a file leaves its item as it is.
                if (!reloadAll && _items.Any(known => known.FileName == file))
                    return;
                try
                {
                    // If this throws, the method returns before RemoveAll, so an earlier item for
                    // the file stays listed.
                    using (var stream = File.OpenRead(file))
                        item = (NotificationItem)Serializer.Deserialize(stream);
                }
                catch (Exception ex)
                {
                    ErrorLog.Instance.WriteEntry("Datei " + file + " konnte nicht gelesen werden: " + ex.Message);
                    return;
                }
                item.FileName = file;
                // Unread means the bare file name is not in the read-state set.
                item.IsNew = !_readFiles.Contains(Path.GetFileName(file));
                // Removing and then adding keeps one item per path and moves a reread item to the
                // end.
                _items.RemoveAll(known => known.FileName == file);
                _items.Add(item);
            }
            // The first load hands its items over as a whole when it is finished.
            if (!IsLoading)
                ItemReceived?.Invoke(this, new ItemReceivedEventArgs(item));
        }

        /// <summary>
        /// An empty list with reportFinished false raises nothing, so StartFileWatchers reports no
        /// Finished.
        /// </summary>
        private void SetOffline(List<string> offlineFolders, bool reportFinished)
        {
            _offlineFolders = offlineFolders;
            if (offlineFolders.Count > 0)
                Report(ProgressChangedEventArgs.ProgressType.Error, "Nicht erreichbar: " + string.Join(", ", offlineFolders));
            else if (reportFinished)
                Report(ProgressChangedEventArgs.ProgressType.Finished, "");
        }

        private void Report(ProgressChangedEventArgs.ProgressType progress, string message)
        {
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(progress, ProgressChangedEventArgs.Action.StartFileWatchers, message));
        }
    }
}
