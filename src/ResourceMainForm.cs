/*
 * Loads the two tray icons once from this type's resources. Tests compare NotifyIcon.Icon against
 * these same instances by reference.
 */
using System.Drawing;
using System.Resources;

namespace Dorrinex.Tools.TrayNotification
{
    public static class ResourceMainForm
    {
        private static readonly ResourceManager Manager = new ResourceManager(typeof(ResourceMainForm));

        public static readonly Icon Warnung_rot = (Icon)Manager.GetObject("Warnung_rot");
        public static readonly Icon TrayBalloonInfo16 = (Icon)Manager.GetObject("TrayBalloonInfo16");
    }
}
