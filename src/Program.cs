using Dorrinex.Tools.TrayNotification.FolderWatcher;
using System;
using System.IO;
using System.Windows.Forms;

namespace Dorrinex.Tools.TrayNotification
{
    public static class Program
    {
        // The first argument names the target whose start shows the overview at once; an unknown
        // name starts hidden in the tray, as none does.
        [STAThread]
        public static void Main(string[] args)
        {
            var target = NotificationItem.TargetTypes.None;
            if (args.Length > 0 && !(Enum.TryParse(args[0], true, out target) && Enum.IsDefined(typeof(NotificationItem.TargetTypes), target)))
                target = NotificationItem.TargetTypes.None;
            // A running instance shows or hides its window, and this start ends.
            if (NotificationForwarder.SendToRunningInstance(MsgReceivedArgs.ReceivedAction.ShowDialog))
                return;
            Application.Run(new MainForm(target));
        }

        // Relative paths of the settings resolve against the program's folder.
        internal static string GetPath(string path)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }
    }
}
