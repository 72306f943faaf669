namespace DLDPHSTS
{
    /// <summary>
    /// Device state that the status check gives a printer (PrinterSetting.deviceStatus) when it reports alerts;
    /// the dashboard's printer view shows its warning badge for it.
    /// </summary>
    public enum EnumDeviceStatus
    {
        deviceStatusError = 3
    }
}
