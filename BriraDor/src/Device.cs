/*
 * Snapshot of a device's type and id, copied from a DeviceEventDescriptor.
 */
namespace BriraDor
{
    public class Device
    {
        public DeviceType DeviceType;
        public string DeviceId;

        public Device(DeviceEventDescriptor descriptor)
        {
            this.DeviceType = descriptor.DeviceType;
            DeviceId = descriptor.DeviceId;
        }
    }
}
