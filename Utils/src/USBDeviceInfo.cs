//
namespace Utils
{
    /// <summary>
    /// One USB hub entry as OsUtils.GetUSBDevices reads it from WMI.
    /// </summary>
    public class USBDeviceInfo
    {
        public string DeviceID { get; private set; }
        public string PnpDeviceID { get; private set; }
        public string Description { get; private set; }
        //
        public USBDeviceInfo(string deviceID, string pnpDeviceID, string description)
        {
            this.DeviceID = deviceID;
            this.PnpDeviceID = pnpDeviceID;
            this.Description = description;
        }
    }
}
