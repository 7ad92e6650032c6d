/*
 * Builds the concrete device object for a given device type, fills in its identity and drive
 * fields, and then lets it read its own details through UpdateDevice; an unknown type yields null.
 */
namespace GarnoLor
{
    public class DeviceFactory
    {
        public static JalteTorDevice CreateDevice(DeviceType deviceType,
                                               string deviceId,
                                               string driveLetter,
                                               string versionFilePath)
        {
            JalteTorDevice device = null;

            switch(deviceType)
            {
                case DeviceType.MtpCamera:
                    device = new MtpCamera();
                    device.DeviceId = deviceId;
                    // For MTP cameras, the device id itself is passed to UpdateDevice, and this
                    // happens before any drive letter is set.
                    device.UpdateDevice(deviceId);
                    device.DriveLetter = driveLetter;
                    break;

                case DeviceType.MscCamera:
                    device = new MscCamera();
                    device.DeviceId = deviceId;
                    // DrivePath must be set before UpdateDevice, which falls back on it when no
                    // version file exists; a drive letter of E gives E:\.
                    device.DrivePath = driveLetter + @":\";
                    device.DriveLetter = driveLetter;
                    device.UpdateDevice(versionFilePath);
                    break;

                case DeviceType.MscCard:
                    device = new MscMemCard();
                    device.DeviceId = deviceId;
                    device.DrivePath = driveLetter + @":\";
                    device.DriveLetter = driveLetter;
                    device.UpdateDevice(driveLetter);
                    break;

                default:
                    break;
            }

            return device;
        }
    }
}
