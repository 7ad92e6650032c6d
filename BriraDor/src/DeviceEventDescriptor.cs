/*
 * Mutable struct holding one device event's details. ServiceControlHandler creates it, Clear
 * resets every field to Unknown or empty, and QueryWmiDatabase fills it through a ref parameter so
 * the changes reach the caller.
 */
namespace BriraDor
{
  
    public struct DeviceEventDescriptor
    {
        public DeviceEventType EventType { get; set; }
        public string DeviceId { get; set; }
        public string HardwareId { get; set; }
        public DeviceType DeviceType { get; set; }
        public string Manufacturer { get; set; }
        public string Caption { get; set; }
        public string DrivePath { get; set; }

        public void Clear()
        {
            EventType = DeviceEventType.DeviceEventUnknown;
            DeviceId = string.Empty;
            HardwareId = string.Empty;
            DeviceType = DeviceType.Unknown;
            Manufacturer = string.Empty;
            Caption = string.Empty;
            DrivePath = string.Empty;
        }
    }
}
