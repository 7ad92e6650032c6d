namespace DalroBex
{
    public enum DeviceEventType
    {
        DeviceEventUnknown = 0,
        DeviceEventConnected,
        DeviceEventDisconnected,
        DeviceArrival = DeviceEventConnected,
        DeviceDeparture = DeviceEventDisconnected
    };
    /// <summary>
    /// Describes one device connect or disconnect event.
    /// </summary>
    public struct StDeviceEventDescriptor
    {        
        public string DeviceId { get; set; }
        public string HardwareId { get; set; }
        public string Manufacturer { get; set; }
        public string Caption { get; set; }
        public string DrivePath { get; set; }
        public DeviceEventType EventType { get; set; }

        /// <summary>
        /// Resets to Unknown with empty strings, not nulls, so readers can use the fields without
        /// null checks.
        /// </summary>
        public void Clear()
        {
            EventType = DeviceEventType.DeviceEventUnknown;
            DeviceId = string.Empty;
            HardwareId = string.Empty;
            Manufacturer = string.Empty;
            Caption = string.Empty;
            DrivePath = string.Empty;
        }

    }
}
