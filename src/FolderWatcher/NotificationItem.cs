using System.Xml.Serialization;

namespace Dorrinex.Tools.TrayNotification.FolderWatcher
{
    public class NotificationItem
    {
        public enum TargetTypes { None, News, Information }

        public enum SeverityType { Normal, Warning, Critical }

        public string Title { get; set; }
        public string Text { get; set; }
        public SeverityType Severity { get; set; }
        public TargetTypes Target { get; set; }

        // Kept by the watcher: the file the item was read from, and whether it is unread.
        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public bool IsNew { get; set; }
    }
}
