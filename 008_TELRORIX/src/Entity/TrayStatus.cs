/*
 * Serializable holder for one tray's name, media and value strings, all three set by the only
 * constructor and writable afterwards.
 */
using System;

namespace TELRORIX.Entity
{
    [Serializable]
    public class TrayStatus
    {
        public TrayStatus(String trayName, String trayMedia, String trayValue)
        {
            this.TrayName = trayName;
            this.TrayMedia = trayMedia;
            this.TrayValue = trayValue;
        }
        public String TrayName { get; set; }
        public String TrayMedia { get; set; }
        public String TrayValue { get; set; }
    }
}
