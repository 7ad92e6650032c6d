/*
 * Runs as a Windows service that asks for device-interface arrival notifications and decides, for
 * each arrival, whether to start the desktop application in the active user's session. OnStart
 * installs ServiceControlHandler as the control callback and registers the service handle for
 * notifications, and it keeps the notification handle so it can be unregistered on stop or
 * shutdown. Each device event goes through the handler, which parses the interface path and, for
 * USB devices, queries WMI to fill a DeviceEventDescriptor. If that does not identify the device,
 * the handler scans removable drives for a version file, then checks the user's settings file and
 * the install folder in the registry. Both the launch and the settings read use the active
 * session's token, so the service must run under an account that can query other sessions' tokens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.Threading;

namespace BriraDor
{
    public class DeviceDetectionService : ServiceBase
    {
        /// <summary>
        /// Win32 process-creation flags that StartProcessAsCurrentUser combines into
        /// dwCreationFlags.
        /// </summary>
        private const int CREATE_UNICODE_ENVIRONMENT = 0x00000400;
        private const int DETACHED_PROCESS = 0x00000008;
        private const int CREATE_NO_WINDOW = 0x08000000;
        private const int CREATE_NEW_CONSOLE = 0x00000010;

        /// <summary>
        /// Sentinel meaning no session was found; both session searches start from it and fall back
        /// to the console session when it is still set after enumeration.
        /// </summary>
        private const UInt32 INVALID_SESSION_ID = 0xFFFFFFFF;
        /// <summary>
        /// Zero stands for the local server in the WTS session APIs.
        /// </summary>
        private static readonly IntPtr WTS_CURRENT_SERVER_HANDLE = IntPtr.Zero;

        /// <summary>
        /// Registry value name and HKLM subkey that GetInstallDirectory reads to find the
        /// application folder.
        /// </summary>
        private const string _JALTETOR_DESKTOP_APP_KEY = "JalteTorDesktopApp";
        private const string _INSTALL_SPOTS_SUB_KEY_PATH = @"Software\JalteTor\InstallSpots";
        
        IntPtr deviceNotifyHandle;
        /// <summary>
        /// Notification handle from RegisterDeviceNotification, kept so the stop and shutdown path
        /// can unregister it.
        /// </summary>
        IntPtr deviceEventHandle;
        /// <summary>
        /// The delegate is held in a field because native code keeps the callback pointer; a
        /// delegate referenced only by a local could be garbage-collected while the service still
        /// receives controls.
        /// </summary>
        WinApi.ServiceControlHandlerEx controlHandlerCallback;

        /// <summary>
        /// Failures here are logged, not thrown, so the service reports started even when
        /// notifications could not be set up; startWithErrors only changes the final log text.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            bool startWithErrors = false;
            int iLastError;

            try
            {
                Logger.Log(EventLogEntryType.Information, LogCodes.STARTUP, "Device detection service started.");

                base.OnStart(args);
                Logger.Log(EventLogEntryType.Information, LogCodes.REGISTERING_CONTROL_HANDLER, "Registering service control handler.");

                // Sends controls to ServiceControlHandler, which receives the event type and event
                // data pointer that device notifications need.
                controlHandlerCallback = new WinApi.ServiceControlHandlerEx(ServiceControlHandler);
                IntPtr serviceHandle = WinApi.RegisterServiceCtrlHandlerEx(ServiceName, controlHandlerCallback, IntPtr.Zero);

                // A zero status handle is logged with the last Win32 error and the start goes on.
                if (serviceHandle == IntPtr.Zero)
                {
                    iLastError = Marshal.GetLastWin32Error();
                    Logger.Log(EventLogEntryType.Error, LogCodes.REGISTER_SERVICE_CONTROL_FAILED, $"Could not register service control handler. Win error code 0x{iLastError:X8}");
                    startWithErrors = true;
                }

                Logger.Log(EventLogEntryType.Information, LogCodes.REGISTERING_DEVICE_NOTIFICATION, "Registering for device notifications.");
                // The filter sets only the structure size and the device-interface type; all other
                // members keep their default values.
                WinApi.DEV_BROADCAST_DEVICEINTERFACE filter = new WinApi.DEV_BROADCAST_DEVICEINTERFACE();
                int filterSize = Marshal.SizeOf(filter);
                filter.dbcc_size = filterSize;
                filter.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
                
                // The filter is copied into unmanaged memory because RegisterDeviceNotification
                // takes a raw pointer.
                IntPtr filterPtr = Marshal.AllocHGlobal(filterSize);
                Marshal.StructureToPtr(filter, filterPtr, true);
                // Notifications go to the service handle, so they arrive as
                // SERVICE_CONTROL_DEVICEEVENT controls on ServiceControlHandler, not as window
                // messages, and arrivals of every interface class are delivered.
                deviceEventHandle = WinApi.RegisterDeviceNotification(serviceHandle,
                    filterPtr, WinApi.DEVICE_NOTIFY_SERVICE_HANDLE | WinApi.DEVICE_NOTIFY_ALL_INTERFACE_CLASSES);
                Marshal.FreeHGlobal(filterPtr);

                if (deviceEventHandle == IntPtr.Zero)
                {
                    iLastError = Marshal.GetLastWin32Error();
                    Logger.Log(EventLogEntryType.Error, LogCodes.REGISTER_DEVICE_NOTIFY_FAILED, $"Could not register for device notifications. Win error code 0x{iLastError:X8}");
                    startWithErrors = true;
                }

                Logger.Log(EventLogEntryType.Information, LogCodes.STARTUP_DONE, $"Service started {(startWithErrors ? "with errors" : "successfully")}");
            }
            catch (Exception e)
            {
                // Any exception ends OnStart after it is logged, and the service keeps running
                // without whichever registrations were not reached.
                Logger.Log(LogCodes.STARTUP_FAILURE, e);
            }
        }

        /// <summary>
        /// The placeholder takes an id whose backslashes are already doubled, as WQL string
        /// literals require.
        /// </summary>
        private string WmiDeviceQuery = "SELECT Caption, DeviceID, HardwareID, Manufacturer, Name From Win32_PnPEntity WHERE PNPDeviceID='{0}'";
        /// <summary>
        /// The device-type code of the registration filter and of the broadcast headers handled.
        /// </summary>
        private int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private uint WM_DEVICECHANGE = 0x0219;
        private uint WM_SHNOTIFY = 0x0401;
        /// <summary>
        /// Only the arrival code is acted on; every other event type returns early.
        /// </summary>
        private uint DBT_DEVICEARRIVAL = 0x8000;
        private uint DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private List<Device> DeviceList;

        public DeviceDetectionService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides ServiceBase.Stop and only writes a log entry; the stop and shutdown path in
        /// ServiceControlHandler calls base.Stop directly.
        /// </summary>
        public void Stop()
        {
            Logger.Log(EventLogEntryType.Information, LogCodes.SHUTDOWN, "Device detection service shutting down.");
        }

        private uint ShellNotifyId { get; set; }

        /// <summary>
        /// Every control reaches this method, and it always reports NO_ERROR, because exceptions
        /// from any step, a failed launch included, are logged and not passed on. The checks run
        /// in a fixed order so that stop and shutdown are handled before any other early return.
        /// </summary>
        private int ServiceControlHandler(int control, int eventType, IntPtr eventData,
            IntPtr context)
        {
            const int SERVICE_CONTROL_STOP = 0x00000001;
            const int SERVICE_CONTROL_SHUTDOWN = 0x00000005;
            const int SERVICE_CONTROL_DEVICEEVENT = 0x0000000B;

            try
            {
                int iLastError;

                if (
                    SERVICE_CONTROL_STOP == control ||
                    SERVICE_CONTROL_SHUTDOWN == control
                   )
                {
                    // Stop and shutdown unregister the device notification first and then stop
                    // through the base class; this branch runs even when the desktop application
                    // is already running.
                    Logger.Log(EventLogEntryType.Information, LogCodes.UNREGISTERING_DEVICE_NOTIFICATION, "Stop or Shutdown signalled - unregistering from device notifications.");
                    if (WinApi.UnregisterDeviceNotification(deviceEventHandle) == 0)
                    {
                        iLastError = Marshal.GetLastWin32Error();
                        Logger.Log(EventLogEntryType.Error, LogCodes.UNREGISTER_DEVICE_NOTIFY_FAILED, $"Could not unregister from device notifications. Win error code 0x{iLastError:X8}.");
                    }

                    base.Stop();
                    return WinApi.NO_ERROR;
                }

                // A running process with the name checked here ends handling for every control
                // other than stop and shutdown, before the control and event types are looked at.
                if (Process.GetProcessesByName("goproapp").Length > 0)
                {
                    Logger.Log(EventLogEntryType.Information, LogCodes.GDA_ALREADY_RUNNING, "JalteTorApp is already running. Nothing to do.");
                    return WinApi.NO_ERROR;
                }

                // Only device-event controls carry a DEV_BROADCAST structure in eventData, so all
                // other controls stop here.
                if (SERVICE_CONTROL_DEVICEEVENT != control)
                {
                    Logger.Log(EventLogEntryType.Information, LogCodes.CONTROL_SIGNAL_RECEIVED, $"Received control signal 0x{control:X8} is not SERVICE_CONTROL_DEVICEEVENT (0x{SERVICE_CONTROL_DEVICEEVENT:X8}). Nothing to do.");
                    return WinApi.NO_ERROR;
                }

                if (DBT_DEVICEARRIVAL != eventType)
                {
                    Logger.Log(EventLogEntryType.Information, LogCodes.CONTROL_SIGNAL_RECEIVED, $"Received event signal 0x{eventType:X4} is not DBT_DEVICEARRIVAL (0x{DBT_DEVICEARRIVAL:X4}). Nothing to do.");
                    return WinApi.NO_ERROR;
                }

                // Only the common header is read at first, because the full interface layout is
                // valid only after dbch_devicetype confirms it.
                WinApi.DEV_BROADCAST_HDR broadcastHeader = (WinApi.DEV_BROADCAST_HDR)Marshal.PtrToStructure(eventData, typeof(WinApi.DEV_BROADCAST_HDR));

                if (DBT_DEVTYP_DEVICEINTERFACE == broadcastHeader.dbch_devicetype)
                {
                    Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_BROADCAST_HEADER_INFO, "Device broadcast header is for Device Interface - Processing.");

                    WinApi.DEV_BROADCAST_DEVICEINTERFACE deviceInterface =
                      (WinApi.DEV_BROADCAST_DEVICEINTERFACE)Marshal.PtrToStructure(eventData, typeof(WinApi.DEV_BROADCAST_DEVICEINTERFACE));

                    // dbcc_name is decoded as UTF-16 and cut at the first NUL, but only when that
                    // NUL is at index 2 or later. The result is trimmed and upper-cased so that
                    // the USB search and the WMI match both see the same form.
                    string devicePnpId = Encoding.Unicode.GetString(deviceInterface.dbcc_name);
                    int nulIndex = devicePnpId.IndexOf('\0');
                    if (nulIndex > 1)
                    {
                        devicePnpId = devicePnpId.Remove(nulIndex);
                    }
                    devicePnpId = devicePnpId.Trim();
                    devicePnpId = devicePnpId.ToUpper();

                    Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, $"Processing PnP device with id {devicePnpId}.");

                    // A path such as \\?\USB#VID_1234&PID_5678#ABC#{guid} splits on # into four
                    // parts, and the first three identify the PnP device; fewer than three parts
                    // ends handling.
                    string[] deviceIdParts = devicePnpId.Split('#');
                    if (deviceIdParts.Length < 3)
                    {
                        Logger.Log(EventLogEntryType.Warning, LogCodes.DEVICE_DATA_PROCESSING, $"PnP device id {devicePnpId} contain 3 or more parts (separated by #). Exiting.");
                        return WinApi.NO_ERROR;
                    }

                    bool deviceIsUsb = false;
                    // Tracing that path: IndexOf("USB") finds 4 in \\?\USB, so the part becomes
                    // USB, and the search id becomes USB\\VID_1234&PID_5678\\ABC, which WQL reads
                    // as USB\VID_1234&PID_5678\ABC. Paths without USB skip the WMI query.
                    int usbIndex = deviceIdParts[0].IndexOf("USB");
                    if (usbIndex >= 0)
                    {
                        deviceIdParts[0] = deviceIdParts[0].Substring(usbIndex);
                        deviceIsUsb = true;
                    }

                    // WMI expects the backslashes in the device id to be escaped
                    string deviceIdSearch = deviceIdParts[0] + @"\\" + deviceIdParts[1] + @"\\" + deviceIdParts[2];

                    // Clear makes every field start as Unknown or empty. The descriptor is a
                    // struct, so QueryWmiDatabase must receive it by ref for its changes to reach
                    // this method.
                    DeviceEventDescriptor descriptor = new DeviceEventDescriptor();
                    descriptor.Clear();
                    descriptor.EventType = DeviceEventType.DeviceArrival;

                    if (deviceIsUsb)
                    {
                        string wmiQuery = string.Format(WmiDeviceQuery, deviceIdSearch);
                        QueryWmiDatabase(wmiQuery, ref descriptor);
                    }

                    // Only an MtpCamera result launches straight away; every other result,
                    // including MscCamera, MscCard and a skipped or empty WMI query, falls back to
                    // the drive scan.
                    bool shouldLaunch = (DeviceType.MtpCamera == descriptor.DeviceType);
                    if (!shouldLaunch)
                    {
                        Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, "Device is PTP - checking drives.");
                        // The scan checks every removable drive, not only the one that arrived, so
                        // any such drive with MISC\version.txt at its root sets the launch flag.
                        foreach (var drive in DriveInfo.GetDrives())
                        {
                            if (drive.DriveType == DriveType.Removable && VersionFileExists(drive.Name))
                                shouldLaunch = true;
                        }
                    }
                    else
                    {
                        Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, "Device is an MTP camera - Launch GDA is set.");
                    }

                    if (shouldLaunch)
                    {
                        // A positive detection can still be overridden by the user's settings; a
                        // missing, unreadable or unparsable settings file gives false and blocks
                        // the launch.
                        shouldLaunch = GetAutoLaunchValueFromSettingsFile();
                    }

                    // This second running check uses a different process name from the early check
                    // above.
                    if (shouldLaunch && !IsJalteTorRunning())
                    {
                        Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, "Launching GDA.");
                        // An empty install folder from the registry means nothing is started.
                        string installFolder = GetInstallDirectory();

                        if (!string.IsNullOrWhiteSpace(installFolder))
                        {
                            // Passes no command line, the install folder as working directory, and
                            // visible false, which selects CREATE_NO_WINDOW and SW_HIDE in
                            // StartProcessAsCurrentUser.
                            StartProcessAsCurrentUser(Path.Combine(installFolder, "JalteTor.exe"), null, installFolder, false);
                        }
                    }
                }
                else
                {
                    Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_BROADCAST_HEADER_INFO, $"Device broadcast header is not for a device interface (5). Received {broadcastHeader.dbch_devicetype}.");
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogCodes.DEVICE_DATA_PROCESSING, e);
            }

            return WinApi.NO_ERROR;
        }

        private bool IsJalteTorRunning()
        {
            return Process.GetProcessesByName("JalteTor").Any();
        }

        /// <summary>
        /// Reads through the 64-bit registry view, so the same key is found whether this process
        /// runs as 32-bit or 64-bit. A missing subkey gives an empty string, which the caller
        /// treats as do not launch.
        /// </summary>
        public string GetInstallDirectory()
        {
            using var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using var key = baseKey.OpenSubKey(_INSTALL_SPOTS_SUB_KEY_PATH);

            if (key == null)
            {
                Logger.Log(EventLogEntryType.Warning, LogCodes.DEVICE_DATA_PROCESSING, $"Application folder not found!");
                return string.Empty;
            }

            var appFolder = key.GetValue(_JALTETOR_DESKTOP_APP_KEY).ToString();
            Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, $"Application folder {appFolder} found.");
            return appFolder;
        }

        /// <summary>
        /// Fills the descriptor only when the first result has a Manufacturer containing the
        /// expected text and also has a Caption and a DeviceID. Every early return keeps the Clear
        /// values, so the caller sees DeviceType Unknown.
        /// </summary>
        private void QueryWmiDatabase(string wmiQuery, ref DeviceEventDescriptor descriptor)
        {
            Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, $"Performing WMI query {wmiQuery}.");

            ManagementObjectCollection results = null;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQuery))
            {
                results = searcher.Get();
            }

            // Reading Count runs the query, so a device that is gone or an id that matches nothing
            // ends here.
            if (results.Count < 1)
            {
                Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, "No entries found.");
                return;
            }

            int count = results.Count;
            // The results are copied into an array so the collection can be disposed before the
            // properties are read; only element 0 is used even when several entries match.
            ManagementObject[] entries = new ManagementObject[results.Count];
            results.CopyTo(entries, 0);
            results.Dispose();
            PropertyDataCollection properties = entries[0].Properties;
            Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, $"Found {count} entries. Processing only entry 0.");

            if (null == properties["Manufacturer"] || properties["Manufacturer"].Value == null)
            {
                Logger.Log(EventLogEntryType.Warning, LogCodes.WMI_MANUFACTURER_NOT_SPECIFIED, $"WMI Query {wmiQuery}.\nFound {count} entries, only processing entry 0.\nManufacturer not specified in entry. Exiting.");
                return;
            }
            string manufacturer = properties["Manufacturer"].Value.ToString().Trim();
            if (!manufacturer.Contains("JalteTor"))
            {
                Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, $"Device with Manufacturer {manufacturer} is not a JalteTor device. Exiting.");
                return;
            }

            if (null == properties["Caption"] || properties["Caption"].Value == null)
            {
                Logger.Log(EventLogEntryType.Warning, LogCodes.WMI_CAPTION_NOT_SPECIFIED, $"WMI Query {wmiQuery}.\nFound {count} entries, only processing entry 0.\nCaption not specified in entry. Exiting.");
                return;
            }
            string caption = properties["Caption"].Value.ToString();

            if (null == properties["DeviceID"] || properties["DeviceID"].Value == null)
            {
                Logger.Log(EventLogEntryType.Warning, LogCodes.WMI_DEVICEID_NOT_SPECIFIED, $"WMI Query {wmiQuery}.\nFound {count} entries, only processing entry 0.\nDeviceID not specified in entry. Exiting.");
                return;
            }
            string deviceId = properties["DeviceID"].Value.ToString();

            descriptor.Manufacturer = manufacturer;
            descriptor.Caption = caption;
            descriptor.DeviceId = deviceId;

            // The WMI Caption is passed on as a drive path: the helpers append MISC to it or
            // compare it with a drive root such as E:\.
            descriptor.DeviceType = GetDeviceType(descriptor.EventType, deviceId, manufacturer, caption);

            // HardwareID holds an array; only its second entry is kept, and only when there are at
            // least two.
            string[] hardwareIds = (string[])properties["HardwareID"].Value;
            if (null != hardwareIds && 1 < hardwareIds.Length)
                descriptor.HardwareId = hardwareIds[1];
        }

        /// <summary>
        /// Checks run in order and the first match wins. With the expected manufacturer, a caption
        /// containing the fixed model text gives MtpCamera, a version file under the caption path
        /// gives MscCamera, and a drive that is not ready and whose root equals the caption gives
        /// CameraNoMemoryCard. Without that manufacturer, a version file gives MscCard and a MISC
        /// folder without the version file gives MscCamera. Any exception gives Unknown.
        /// </summary>
        private DeviceType GetDeviceType(DeviceEventType eventType, string deviceId, string manufacturer, string caption)
        {
            DeviceType deviceType = DeviceType.Unknown;

            try
            {
                if (manufacturer.Contains("JalteTor"))
                {
                    if (caption.Contains("HERO"))
                    {
                        deviceType = DeviceType.MtpCamera;
                    }
                    else if (IsMscCamera(eventType, deviceId, caption))
                    {
                        deviceType = DeviceType.MscCamera;
                    }
                    else if (HasNoMemoryCard(eventType, deviceId, caption))
                    {
                        deviceType = DeviceType.CameraNoMemoryCard;
                    }
                    else
                    {
                        deviceType = DeviceType.Unknown;
                    }
                }
                else if (IsMscCard(eventType, deviceId, caption))
                {
                    deviceType = DeviceType.MscCard;
                }
                else if (IsHeroOrHero2(eventType, deviceId, caption))
                {
                    deviceType = DeviceType.MscCamera;
                }
                else
                {
                    deviceType = DeviceType.Unknown;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(LogCodes.DEVICE_TYPE_DETECTION_ERROR, ex);
                return DeviceType.Unknown;
            }

            return deviceType;
        }

        /// <summary>
        /// Matches when a drive's root text equals the caption exactly, for example both E:\, and
        /// that drive reports not ready; for any other event type it returns false.
        /// </summary>
        private bool HasNoMemoryCard(DeviceEventType eventType, string deviceId, string caption)
        {
            try
            {
                if (DeviceEventType.DeviceArrival == eventType)
                {
                    foreach (var drive in DriveInfo.GetDrives())
                    {
                        if (drive.RootDirectory.ToString() == caption && !drive.IsReady)
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(LogCodes.NO_MEMORY_CARD_DETECTION_ERROR, ex);
            }

            return false;
        }

        /// <summary>
        /// On arrival, returns true when MISC\version.txt exists under the caption path; exceptions
        /// are logged and give false.
        /// </summary>
        private bool IsMscCamera(DeviceEventType eventType, string deviceId, string caption)
        {
            try
            {
                if (DeviceEventType.DeviceArrival == eventType)
                {
                    if (VersionFileExists(caption))
                        return true;
                }
                else if (DeviceEventType.DeviceDeparture == eventType)
                {
                    foreach (Device d in DeviceList)
                    {
                        if (d.DeviceId.Contains(deviceId))
                            return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogCodes.MSC_CAMERA_DETECTION_ERROR, e);
            }

            return false;

        }

        /// <summary>
        /// Runs the same test as IsMscCamera; the two differ only in the event id logged on an
        /// exception.
        /// </summary>
        private bool IsMscCard(DeviceEventType eventType, string deviceId, string caption)
        {
            try
            {
                if (DeviceEventType.DeviceArrival == eventType)
                {
                    if (VersionFileExists(caption))
                        return true;
                }
                else if (DeviceEventType.DeviceDeparture == eventType)
                {
                    foreach (Device d in DeviceList)
                    {
                        if (d.DeviceId.Contains(deviceId))
                            return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogCodes.MSC_CARD_DETECTION_ERROR, e);
            }

            return false;
        }

        /// <summary>
        /// The path is built by plain concatenation, so the argument must end in a separator: E:\
        /// gives E:\MISC\version.txt. DriveInfo names, which the drive scan passes in, end in a
        /// backslash.
        /// </summary>
        private bool VersionFileExists(string caption)
        {
            Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, "Searching to version.txt on PTP device.");
            try
            {
                var fileName = $"{caption}MISC\\version.txt";

                if (File.Exists(fileName))
                    return true;
            }
            catch (Exception e)
            {
                Logger.Log(LogCodes.FIND_VERSION_FILE_ERROR, e);
            }

            return false;
        }

        /// <summary>
        /// On arrival, hands deviceId and caption to the two-argument overload, which tests the
        /// caption as a drive path.
        /// </summary>
        private bool IsHeroOrHero2(DeviceEventType eventType, string deviceId, string caption)
        {
            if (DeviceEventType.DeviceArrival == eventType)
            {
                if (IsHeroOrHero2(deviceId, caption))
                    return true;
            }
            else if (DeviceEventType.DeviceDeparture == eventType)
            {
                foreach (Device d in DeviceList)
                {
                    if (d.DeviceId == deviceId)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only when a MISC folder exists under the path and MISC\version.txt does
        /// not, so it never agrees with VersionFileExists on the same path.
        /// </summary>
        private bool IsHeroOrHero2(string deviceId, string drivePath)
        {
            // MISC folder exists in Hero 1/Hero 2
            string miscPath = string.Format("{0}MISC", drivePath);
            if (!Directory.Exists(miscPath))
                return false;

            // version file does not exists in Hero 1/Hero 2
            string versionFilePath = string.Format("{0}MISC\\version.txt", drivePath);
            if (File.Exists(versionFilePath))
                return false;

            return true;
        }

        /// <summary>
        /// Produces a primary token for the active user's session, which CreateProcessAsUser needs;
        /// the caller owns phUserToken and must close it. Returns false when the session has no
        /// signed-in user or the duplication fails.
        /// </summary>
        static private bool GetSessionUserToken(ref IntPtr phUserToken)
        {
            var bResult = false;
            var hImpersonationToken = IntPtr.Zero;
            var activeSessionId = INVALID_SESSION_ID;
            var pSessionInfo = IntPtr.Zero;
            var sessionCount = 0;

            // Get a handle to the user access token for the current active session.
            if (WinApi.WTSEnumerateSessions(WTS_CURRENT_SERVER_HANDLE, 0, 1, ref pSessionInfo, ref sessionCount) != 0)
            {
                var arrayElementSize = Marshal.SizeOf(typeof(WinApi.WTS_SESSION_INFO));
                var current = (long)pSessionInfo;

                // When several sessions are active, the last one enumerated wins.
                for (var i = 0; i < sessionCount; i++)
                {
                    var sessionInfo = (WinApi.WTS_SESSION_INFO)Marshal.PtrToStructure((IntPtr)current, typeof(WinApi.WTS_SESSION_INFO));
                    current += arrayElementSize;

                    if (sessionInfo.State == WinApi.WTS_CONNECTSTATE_CLASS.WTSActive)
                    {
                        activeSessionId = sessionInfo.SessionID;
                    }
                }
                WinApi.WTSFreeMemory(pSessionInfo);
            }

            // If enumerating did not work, fall back to the old method
            if (activeSessionId == INVALID_SESSION_ID)
            {
                activeSessionId = WinApi.WTSGetActiveConsoleSessionId();
            }
            
            // WTSQueryUserToken requires the caller to run as LocalSystem, the account
            // ProjectInstaller sets. The impersonation token it returns is closed once the primary
            // copy exists.
            if (WinApi.WTSQueryUserToken(activeSessionId, ref hImpersonationToken) != 0)
            {
                // Convert the impersonation token to a primary token
                bResult = WinApi.DuplicateTokenEx(hImpersonationToken, 0, IntPtr.Zero,
                    (int)WinApi.SECURITY_IMPERSONATION_LEVEL.SecurityImpersonation,
                    (int)WinApi.TOKEN_TYPE.TokenPrimary, ref phUserToken);

                WinApi.CloseHandle(hImpersonationToken);
            }

            return bResult;
        }

        /// <summary>
        /// Each failing step throws with the last Win32 error, and those exceptions reach the
        /// caller. The finally block closes the token, the environment block and both process
        /// handles whether or not the launch succeeded, so the started process is not tracked
        /// afterwards. Returns true only when nothing was thrown.
        /// </summary>
        public static bool StartProcessAsCurrentUser(string appPath, string cmdLine = null, string workDir = null, bool visible = true)
        {
            var hUserToken = IntPtr.Zero;
            var startInfo = new WinApi.STARTUPINFO();
            var procInfo = new WinApi.PROCESS_INFORMATION();
            var pEnv = IntPtr.Zero;

            // cb must hold the structure size before CreateProcessAsUser reads STARTUPINFO.
            startInfo.cb = Marshal.SizeOf(typeof(WinApi.STARTUPINFO));

            Logger.Log(EventLogEntryType.Information, LogCodes.GDA_LAUNCH, $"Launching GDA at {appPath}.");
            try
            {
                if (!GetSessionUserToken(ref hUserToken))
                {
                    throw new Exception("StartProcessAsCurrentUser: GetSessionUserToken failed. Win error code " + Marshal.GetLastWin32Error());
                }

                // With visible false this gives 0x400 | 0x8 | 0x08000000 = 0x08000408; visible
                // true gives 0x400 | CREATE_NEW_CONSOLE, 0x10, without DETACHED_PROCESS, which
                // process creation refuses together with a new console.
                uint dwCreationFlags = CREATE_UNICODE_ENVIRONMENT | (uint)(visible ? CREATE_NEW_CONSOLE : DETACHED_PROCESS | CREATE_NO_WINDOW);
                startInfo.wShowWindow = (short)(visible ? WinApi.SW.SW_SHOW : WinApi.SW.SW_HIDE);
                // Targets the interactive desktop of the user's window station; with a null value
                // the new process would inherit the calling service's desktop.
                startInfo.lpDesktop = "winsta0\\default";

                // Builds the environment from the user's profile, with false meaning nothing is
                // inherited from the service; CREATE_UNICODE_ENVIRONMENT matches the Unicode block
                // this returns.
                if (!WinApi.CreateEnvironmentBlock(ref pEnv, hUserToken, false))
                {
                    throw new Exception("StartProcessAsCurrentUser: CreateEnvironmentBlock failed. Win error code " + Marshal.GetLastWin32Error());
                }

                if (!WinApi.CreateProcessAsUser(hUserToken,
                    appPath, // Specifies the module to be executed
                    cmdLine, // Specifies the command line to be executed
                    IntPtr.Zero, // Process handle not inheritable
                    IntPtr.Zero, // Thread handle not inheritable
                    false, // Set handle inheritance to FALSE
                    dwCreationFlags,  // Creation flags
                    pEnv, // Use the environment of the session user
                    workDir, // Working directory
                    ref startInfo, // Pointer to STARTUPINFO structure that specifies main window storage type
                    out procInfo                // Pointer to PROCESS_INFORMATION structure
                    ))
                {
                    throw new Exception("StartProcessAsCurrentUser: CreateProcessAsUser failed. Win error code " + Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                Logger.Log(EventLogEntryType.Information, LogCodes.GDA_LAUNCH, "Clearning up post-launch.");
                WinApi.CloseHandle(hUserToken);
                if (pEnv != IntPtr.Zero)
                {
                    WinApi.DestroyEnvironmentBlock(pEnv);
                }
                WinApi.CloseHandle(procInfo.hThread);
                WinApi.CloseHandle(procInfo.hProcess);
            }
            return true;
        }

        /// <summary>
        /// Defaults to false: an empty read, a missing key or a non-boolean value all disable
        /// launching.
        /// </summary>
        private bool GetAutoLaunchValueFromSettingsFile()
        {
            Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, "Checking auto-launch setting.");

            var autoLaunch = false;

            var settingsJson = ReadSettingsFile();
            if (settingsJson != string.Empty)
            {
                var keyValues = ParseSettingsFile(settingsJson);
                autoLaunch = GetBoolValue(keyValues, "AutoLaunchGDA");
            }

            return autoLaunch;
        }

        /// <summary>
        /// Returns the full path of the user's settings file, or an empty string when no user
        /// token, duplicated token or identity can be obtained. It repeats the session search from
        /// GetSessionUserToken and then impersonates that user while reading LocalApplicationData.
        /// </summary>
        private string GetSettingsFilePath()
        {
            IntPtr hImpersonationToken = IntPtr.Zero;            
            string settingsFilePath = string.Empty;
            var hUserToken = IntPtr.Zero;
            var activeSessionId = INVALID_SESSION_ID;
            var pSessionInfo = IntPtr.Zero;
            var sessionCount = 0;

            Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, "Getting users active session id.");
            try
            {
                // Get a handle to the user access token for the current active session.
                if (WinApi.WTSEnumerateSessions(WTS_CURRENT_SERVER_HANDLE, 0, 1, ref pSessionInfo, ref sessionCount) != 0)
                {
                    var arrayElementSize = Marshal.SizeOf(typeof(WinApi.WTS_SESSION_INFO));
                    var current = (long)pSessionInfo;

                    for (var i = 0; i < sessionCount; i++)
                    {
                        var sessionInfo = (WinApi.WTS_SESSION_INFO)Marshal.PtrToStructure((IntPtr)current, typeof(WinApi.WTS_SESSION_INFO));
                        current += arrayElementSize;

                        if (sessionInfo.State == WinApi.WTS_CONNECTSTATE_CLASS.WTSActive)
                        {
                            activeSessionId = sessionInfo.SessionID;
                        }
                    }
                    WinApi.WTSFreeMemory(pSessionInfo);
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogCodes.USER_IMPERSONATION_FAILED, e);
            }

            // If enumerating did not work, fall back to the old method
            if (activeSessionId == INVALID_SESSION_ID)
            {
                Logger.Log(EventLogEntryType.Warning, LogCodes.DEVICE_DATA_PROCESSING, "Unable to retrieve user active session id. Using old method.");
                activeSessionId = WinApi.WTSGetActiveConsoleSessionId();
            }

            Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, $"Active user session 1 found is 0x{activeSessionId:X8}. Retrieving user token.");

            try
            { 
                if (WinApi.WTSQueryUserToken(activeSessionId, ref hUserToken) != 0)
                {
                    // Return a better access token to impersonate user with
                    bool success = WinApi.DuplicateTokenEx(hUserToken, 0, IntPtr.Zero, (int)WinApi.SECURITY_IMPERSONATION_LEVEL.SecurityImpersonation, (int)WinApi.TOKEN_TYPE.TokenPrimary, ref hImpersonationToken);
                    // A failed duplication is logged and the user token closed. The zero token then
                    // makes the WindowsIdentity constructor throw, the outer catch logs it, and the
                    // result stays empty.
                    if (!success)
                    {
                        Logger.Log(EventLogEntryType.Error, LogCodes.USER_IMPERSONATION_FAILED, $"Could not duplicate token for session id 0x{activeSessionId:X8}");
                        WinApi.CloseHandle(hUserToken);
                    }
                    
                    var identity = new WindowsIdentity(hImpersonationToken);
                    // Disposing the context undoes the impersonation, so the thread returns to the
                    // service account when the block ends.
                    using (WindowsImpersonationContext impersonatedUser = identity.Impersonate())
                    {
                        if (impersonatedUser != null)
                        {
                            // Check the identity.
                            var currentIdentity = WindowsIdentity.GetCurrent(TokenAccessLevels.MaximumAllowed);

                            if (currentIdentity != null && currentIdentity.User != null)
                            {
                                Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, $"After Impersonation succeeded:\nUser Name: {currentIdentity.Name}\nSID: {currentIdentity.User.Value}");
                                // The folder is resolved while the thread impersonates the session
                                // user, and the fixed subfolder and file name are appended to it.
                                settingsFilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\JalteTor\\goproapp.json";
                            }
                            else
                            {
                                Logger.Log(EventLogEntryType.Error, LogCodes.USER_IMPERSONATION_FAILED, "Could not get identity or identity user.");
                            }

                            WinApi.CloseHandle(hUserToken);
                        }
                    }
                    WinApi.CloseHandle(hImpersonationToken);
                }
                else
                {
                    Logger.Log(EventLogEntryType.Warning, LogCodes.USER_IMPERSONATION_FAILED, $"Failed to query user token for session id 0x{activeSessionId:X8}.");
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogCodes.USER_IMPERSONATION_FAILED, e);
            }

            return settingsFilePath;
        }

        /// <summary>
        /// Any read failure, including an empty path from GetSettingsFilePath, is logged and gives an
        /// empty string, which the caller treats as no settings.
        /// </summary>
        private string ReadSettingsFile()
        {
            var settingsFile = GetSettingsFilePath();

            var settingsJson = string.Empty;

            try
            {
                settingsJson = File.ReadAllText(settingsFile);
            }
            catch (FileNotFoundException fne)
            {
                Logger.Log(LogCodes.SETTINGS_FILE_ERROR, fne);
            }
            catch (Exception e)
            {
                Logger.Log(LogCodes.SETTINGS_FILE_ERROR, e);
            }

            return settingsJson;
        }

        /// <summary>
        /// Splits the text with string operations instead of a JSON parser: tabs, line breaks,
        /// braces and quotes are deleted, pairs are split on commas and each pair on colons. For
        /// {"AutoLaunchGDA":true,"x":1} this gives AutoLaunchGDA→true and x→1. Keys are trimmed, so
        /// indented JSON or a key written after ", " gives the same keys. A value holding a colon
        /// splits into extra pieces, and an unmatched last piece is dropped.
        /// </summary>
        private Dictionary<string, string> ParseSettingsFile(string settingsJson)
        {
            Logger.Log(EventLogEntryType.Information, LogCodes.DEVICE_DATA_PROCESSING, "Parsing settings file.");

            settingsJson = Regex.Replace(settingsJson, @"\t|\n|\r|{|}", "");
            settingsJson = Regex.Replace(settingsJson, "\"", "");

            var keyValues = new Dictionary<string, string>();
            try
            {
                var jsonPairs = settingsJson.Split(',');
                foreach (var jsonPair in jsonPairs)
                {
                    var jsonKeyValue = jsonPair.Split(':');
                    var key = string.Empty;
                    var value = string.Empty;
                    var isKey = true;
                    foreach (var item in jsonKeyValue)
                    {
                        if (isKey)
                        {
                            key = item.Trim();
                            isKey = false;
                        }
                        else
                        {
                            value = item;
                            isKey = true;

                            // A repeated key makes Add throw; the catch logs it and returns the
                            // pairs added so far.
                            keyValues.Add(key, value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogCodes.JSON_PROCESSING_ERROR, e);
            }

            return keyValues;
        }
        /// <summary>
        /// Convert.ToBoolean accepts true or false in any case with surrounding whitespace, so "
        /// true" parses; any other text logs a FormatException and gives false.
        /// </summary>
        private bool GetBoolValue(Dictionary<string, string> keyValues, string key)
        {
            var bValue = false;

            if (keyValues.ContainsKey(key))
            {
                try
                {
                    bValue = Convert.ToBoolean(keyValues[key]);
                }
                catch (FormatException fe)
                {
                    Logger.Log(LogCodes.JSON_PROCESSING_ERROR, fe);
                    bValue = false;
                }
            }

            return bValue;
        }



        /// <summary>
        /// Uses the same service name that ProjectInstaller registers.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "BriraDorService";
        }
    }
}
