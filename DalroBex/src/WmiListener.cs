/*
 * Turns Windows device-interface, shell drive/media and power broadcasts into managed callbacks.
 * Listen creates a hidden window whose procedure is OnWindowMessageReceived and registers it for
 * notifications. It then pumps messages on the calling thread until the close posted by
 * StopListening destroys the window and ends the loop. Device messages are parsed by
 * HandleDeviceEvent, which on arrival queries WMI through QueryWmiDatabase, or by
 * HandleShellNotification, and the filled descriptor goes to DeviceEvent. Power broadcasts pass
 * through HandlePowerEvent and ShouldNotifyApp to PowerManagementEvent. GetUsbDeviceId is a
 * separate static WMI lookup.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Management;

namespace DalroBex
{
    public class WmiListener
    {
        // keeps the window procedure delegate from being collected
        // ReSharper disable once NotAccessedField.Local
#pragma warning disable 169, 414
        private WindowProcedureHandler WinMessageHandler;
#pragma warning restore 169, 414

        // code copied from http://msdn.microsoft.com/en-us/library/windows/desktop/aa363480%28v=vs.85%29.aspx
        private int DBT_DEVTYP_VOLUME = 0x00000002;

        /// <summary>
        /// Written into the registration filter and compared with each broadcast header; only
        /// broadcasts of this type are parsed by HandleDeviceEvent.
        /// </summary>
        private int DBT_DEVTYP_DEVICEINTERFACE = 5;

        public delegate void DeviceEventHandler(StDeviceEventDescriptor d);
        /// <summary>
        /// A public delegate field rather than an event, so outside code can replace or invoke it
        /// directly; a null value means nothing is notified.
        /// </summary>
        public DeviceEventHandler DeviceEvent;

        private void FireDeviceEvent(StDeviceEventDescriptor d)
        {
            if (DeviceEvent != null)
            {
                this.DeviceEvent(d);
            }
        }

        public delegate void EventHandler();
        public event EventHandler DeviceWithNoMemoryCardConnected;

        public void FireDeviceWithNoMemoryCardConnected()
        {
            if (null == this.DeviceWithNoMemoryCardConnected)
            {
                return;
            }

            this.DeviceWithNoMemoryCardConnected();
        }

        public delegate void PowerManagementEventHandler(PowerManagementEventType powerManagementEventType);
        public event PowerManagementEventHandler PowerManagementEvent;

        public void FirePowerManagementEvent(PowerManagementEventType powerManagementEventType)
        {
            if (null == this.PowerManagementEvent)
            {
                return;
            }
            this.PowerManagementEvent(powerManagementEventType);
        }

        /// <summary>
        /// These four are set by CreateMessageWindow and read by StopListening and the destroy
        /// branch of the window procedure. MessageWindowHandle stays zero until the window exists.
        /// </summary>
        internal string WindowId { get; private set; }
        internal IntPtr MessageWindowHandle { get; private set; }
        internal uint ShellNotifyId { get; private set; }
        internal IntPtr DeviceNotifyHandle { get; private set; }
        public WmiListener() { }

        /// <summary>
        /// The window, its registrations and the message loop all belong to the thread that calls
        /// this. CreateMessageWindow exceptions leave before the loop starts.
        /// </summary>
        public void Listen()
        {
            CreateMessageWindow();

            WinApi.MSG l_Msg;
            // GetMessage returns zero on WM_QUIT, so this loop blocks the calling thread until the
            // window is destroyed (its WM_DESTROY posts the quit); Listen must run on a thread
            // dedicated to this message window.
            while (WinApi.GetMessage(out l_Msg, IntPtr.Zero, 0, 0) != IntPtr.Zero)
            {
                WinApi.TranslateMessage(ref l_Msg);
                WinApi.DispatchMessage(ref l_Msg);
            }
            // Once the loop ends the window is destroyed and its procedure can no longer be
            // called, so the delegate no longer has to be kept reachable.
            this.WinMessageHandler = null;
        }

        // Only the window's own thread can destroy it, so the close is posted to the listening
        // thread, where the default procedure destroys the window.
        public void StopListening()
        {
            WinApi.PostMessage(this.MessageWindowHandle, WinApi.wmReg.Close, IntPtr.Zero, IntPtr.Zero);
        }

        private void CreateMessageWindow()
        {
            // The tick count makes the class name differ on each call, so a later Listen does not
            // try to register a class name already in use.
            this.WindowId = "WPFTaskbarIcon_" + DateTime.Now.Ticks;

            // register the handler that processes window messages
            this.WinMessageHandler = OnWindowMessageReceived;

            WinApi.WindowClass l_WindowClass = new WinApi.WindowClass();

            l_WindowClass.style          = 0;
            l_WindowClass.lpfnWndProc    = this.WinMessageHandler;
            l_WindowClass.cbClsExtra     = 0;
            l_WindowClass.cbWndExtra     = 0;
            l_WindowClass.hInstance      = IntPtr.Zero;
            l_WindowClass.hIcon          = IntPtr.Zero;
            l_WindowClass.hCursor        = IntPtr.Zero;
            l_WindowClass.hbrBackground  = IntPtr.Zero;
            l_WindowClass.lpszMenuName   = "";
            l_WindowClass.lpszClassName  = this.WindowId;

            WinApi.RegisterClass(ref l_WindowClass);

            // A 1 by 1 window with no style, parent or menu exists only to receive messages; a
            // zero handle means creation failed.
            this.MessageWindowHandle = WinApi.CreateWindowEx(
                                             0,       this.WindowId,
                                            "",       0,
                                             0,       0,      1, 1,
                                             IntPtr.Zero,  IntPtr.Zero,  IntPtr.Zero,
                                             IntPtr.Zero);

            if (IntPtr.Zero == this.MessageWindowHandle)
            {
                throw new Exception("Message window handle was not a valid pointer");
            }

            // Setup for Device Notifications
            // 1. Register for generic device notifications

            IntPtr l_Filter;

            WinApi.DEV_BROADCAST_DEVICEINTERFACE l_DeviceFilter = new WinApi.DEV_BROADCAST_DEVICEINTERFACE();
            // Only the type, reserved field and class GUID filter the registration; dbcc_name is
            // left unset.
            l_DeviceFilter.dbcc_devicetype  = DBT_DEVTYP_DEVICEINTERFACE;
            l_DeviceFilter.dbcc_reserved    = 0;
            l_DeviceFilter.dbcc_classguid   = new Guid("{A5DCBF10-6530-11D2-901F-00C04FB951ED}");

            // The size includes the 510-byte name buffer, and the same number sizes the unmanaged
            // copy below.
            Int32 l_FilterSize = Marshal.SizeOf(l_DeviceFilter);
            l_DeviceFilter.dbcc_size = l_FilterSize;

            // RegisterDeviceNotificationW takes a pointer, so the structure is copied into
            // unmanaged memory for the call.
            l_Filter = Marshal.AllocHGlobal(l_FilterSize);
            Marshal.StructureToPtr(l_DeviceFilter, l_Filter, true);

            // The handle is kept so the destroy branch can unregister it.
            this.DeviceNotifyHandle = WinApi.RegisterDeviceNotificationW(this.MessageWindowHandle, l_Filter, 0);
            // The filter is needed only for the duration of the registration call, so it is
            // released right after it.
            Marshal.FreeHGlobal(l_Filter);

            // 2. Setup notifications for specific media types: attached/removed
            WinApi.StSHChangeNotifyEntry l_ChangeNotifyEntry = new WinApi.StSHChangeNotifyEntry();

            // register for shell notifications
            this.ShellNotifyId = WinApi.SHChangeNotifyRegister(
                                     this.MessageWindowHandle,
                                     WinApi.SHCNF.SHCNF_TYPE,
                                     WinApi.SHCNE.SHCNE_DRIVEADD
                                   | WinApi.SHCNE.SHCNE_MEDIAINSERTED
                                   | WinApi.SHCNE.SHCNE_DRIVEREMOVED
                                   | WinApi.SHCNE.SHCNE_MEDIAREMOVED,
                                     0x0401,
                                     1,
                                     ref l_ChangeNotifyEntry);

            // Zero means shell registration failed. The 0x0401 passed as the message number is the
            // value OnWindowMessageReceived tests for shell events, so the two numbers must change
            // together.
            if (this.ShellNotifyId == 0)
            {
                throw new Exception("Failed to register for device notifications");
            }
        }

        public delegate void DelegatePowerEvent(IntPtr wParam);

        /// <summary>
        /// Each branch tests its own message number, and afterwards every message, handled or not,
        /// also goes to DefWindowProcW, whose result is returned. That is how a posted close
        /// becomes the destroy handled here.
        /// </summary>
        private IntPtr OnWindowMessageReceived(IntPtr hwnd, uint messageId, IntPtr wParam, IntPtr lParam)
        {
            // The window is going: its notifications end with it, and the quit ends Listen's loop.
            if (WinApi.wmReg.Destroy == messageId)
            {
                WinApi.UnregisterDeviceNotification(this.DeviceNotifyHandle);
                WinApi.SHChangeNotifyDeregister(this.ShellNotifyId);
                WinApi.PostQuitMessage(0);
            }

            // For this message wParam carries the power event number.
            if (WinApi.wmReg.PowerBroadcast == messageId)
            {
                DelegatePowerEvent oDelegatePowerEvent = new DelegatePowerEvent(HandlePowerEvent);
                // EndInvoke waits for HandlePowerEvent, so the window procedure does not return
                // until the power event is handled.
                IAsyncResult r = oDelegatePowerEvent.BeginInvoke(wParam, null, "");
                oDelegatePowerEvent.EndInvoke(r);
            }

            // A zero lParam is skipped because HandleDeviceEvent reads a broadcast header through
            // it.
            if ((WinApi.wmReg.DeviceChangeMessage == messageId) && (lParam != IntPtr.Zero))
            {
                StDeviceEventDescriptor device = new StDeviceEventDescriptor();

                DelegateDeviceEvent oDelegateDeviceEvent = new DelegateDeviceEvent(HandleDeviceEvent);
                IAsyncResult r = oDelegateDeviceEvent.BeginInvoke(lParam, wParam, ref device, null, "");
                oDelegateDeviceEvent.EndInvoke(ref device, r);

                // This fires even when the handler returned early, passing the descriptor as it
                // was constructed.
                this.FireDeviceEvent(device);
            }

            // do we receive a shell change notification?
            if (0x0401 == messageId)
            {
                // Here wParam points to the two item-id lists and lParam holds the shell event
                // number, which is how HandleShellNotification reads them.
                StDeviceEventDescriptor device = new StDeviceEventDescriptor();

                DelegateDeviceEvent oDelegateDeviceEvent = new DelegateDeviceEvent(HandleShellNotification);
                IAsyncResult r = oDelegateDeviceEvent.BeginInvoke(lParam, wParam, ref device, null, "");
                oDelegateDeviceEvent.EndInvoke(ref device, r);

                this.FireDeviceEvent(device);
            }

            return WinApi.DefWindowProcW(hwnd, messageId, wParam, lParam);
        }

        public delegate void DelegateDeviceEvent(IntPtr lParam, IntPtr wParam, ref StDeviceEventDescriptor device);

        /// <summary>
        /// Only device-interface broadcasts are parsed, and any other type leaves the descriptor
        /// untouched. An early return on a malformed name skips the Clear as well.
        /// </summary>
        private void HandleDeviceEvent(IntPtr lParam, IntPtr wParam, ref StDeviceEventDescriptor l_DeviceEventDescriptor)
        {
           WinApi.DEV_BROADCAST_HDR l_HdrInfo;
           l_HdrInfo = (WinApi.DEV_BROADCAST_HDR) Marshal.PtrToStructure(lParam, typeof(WinApi.DEV_BROADCAST_HDR));

           if (this.DBT_DEVTYP_DEVICEINTERFACE  == l_HdrInfo.dbch_devicetype)
           {
               WinApi.DEV_BROADCAST_DEVICEINTERFACE l_Device;
               // The same pointer is read again as the larger structure now that the header shows
               // its type.
               l_Device = (WinApi.DEV_BROADCAST_DEVICEINTERFACE) Marshal.PtrToStructure(lParam, typeof(WinApi.DEV_BROADCAST_DEVICEINTERFACE));

               // All 510 bytes are decoded, so characters after the name's terminator are included
               // until cut below.
               string l_DeviceId = Encoding.Unicode.GetString(l_Device.dbcc_name);

               // Trim all the NULLs from the returned Byte Array
               Int32 l_Index = l_DeviceId.IndexOf('\0');
               if (l_Index > 1)
               {
                   l_DeviceId = l_DeviceId.Remove(l_Index);
               }

               l_DeviceId = l_DeviceId.Trim();
               // Upper case lets the "USB" search and the WMI identifier match regardless of the
               // case the system reported.
               l_DeviceId = l_DeviceId.ToUpper();

               // The DeviceId is expected to be in 3 parts: PNP Device Id, GUID, and Device Type
               string[] l_StringParts = l_DeviceId.Split('#');
               if (l_StringParts.Length < 3)
               {
                   return;
               }

               // Find the VID string
               Int32 l_VendorIdOffset = l_StringParts[0].IndexOf("USB");
               if (0 > l_VendorIdOffset)
               {
                   return;
               }
               // Example: the name \\?\USB#A#B#{G} splits into \\?\USB, A, B and {G}. The first
               // part is cut to USB, and anything after the third part is ignored.
               l_StringParts[0] = l_StringParts[0].Substring(l_VendorIdOffset);

               // Create the WMI enumeration PNPDeviceID:
               String l_PnpDeviceId;
               // With the example this gives USB\\A\\B; the doubled backslashes are escapes in the
               // WQL string literal, so WMI compares against USB\A\B.
               l_PnpDeviceId  = l_StringParts[0] + "\\\\" + l_StringParts[1] + "\\\\" + l_StringParts[2];

               // Clear out the previous value
               l_DeviceEventDescriptor.Clear();

               // wParam 0x8000 marks arrival and 0x8004 marks departure; any other value leaves
               // the descriptor as Clear left it.
               if (0x8000 == (int)wParam)
               {
                   l_DeviceEventDescriptor.EventType = DeviceEventType.DeviceArrival;

                   String l_WmiQuery;
                   l_WmiQuery = "SELECT Caption, DeviceID, HardwareID, Manufacturer, Name From Win32_PnPEntity " +
                                "WHERE PNPDeviceID='" + l_PnpDeviceId.Replace("'", "\\'") + "'";

                   // The boolean result is ignored, so a failed lookup still fires with EventType
                   // arrival and any fields filled before the failing check.
                   this.QueryWmiDatabase(l_WmiQuery, ref l_DeviceEventDescriptor);
               }
               else if (0x8004 == (int)wParam)
               {
                   // Departure builds the identifier with single backslashes, since it is not
                   // placed in a query, and does no WMI lookup.
                   l_DeviceEventDescriptor.DeviceId = l_StringParts[0] + "\\" + l_StringParts[1] + "\\" + l_StringParts[2];
                   l_DeviceEventDescriptor.EventType = DeviceEventType.DeviceDeparture;
               }
           }
        }

        /// <summary>
        /// The path of the first item becomes DrivePath, Caption and DeviceId; the event number in
        /// lParam decides arrival or departure.
        /// </summary>
        private void HandleShellNotification(IntPtr lParam, IntPtr wParam, ref StDeviceEventDescriptor l_DeviceEventDescriptor)
        {
           // get the strings that contain the notification type
           WinApi.StShNotifyData l_ShellNotify = (WinApi.StShNotifyData) Marshal.PtrToStructure(wParam, typeof(WinApi.StShNotifyData));
            // Each buffer holds 260 NUL characters, the size the SHGetPathFromIDList import
            // requires.
            string l_Path = new string('\0', 260);
            string l_Path2 = new string('\0', 260);
            WinApi.SHGetPathFromIDList(l_ShellNotify.dwItem1, l_Path);
            WinApi.SHGetPathFromIDList(l_ShellNotify.dwItem2, l_Path2);

            // trim the trailing NULs
            l_Path = l_Path.TrimEnd(new[] { '\0' });
            // A path that was never written trims down to an empty string.
            l_Path2 = l_Path2.TrimEnd(new[] { '\0' });

            l_DeviceEventDescriptor.Clear();
            l_DeviceEventDescriptor.DrivePath = l_Path;
            l_DeviceEventDescriptor.Caption = l_DeviceEventDescriptor.DrivePath;
            l_DeviceEventDescriptor.DeviceId = l_DeviceEventDescriptor.DrivePath;
            // Only an exact match with one of the four registered values sets EventType, so an
            // unmatched number leaves the value Clear set.
            WinApi.SHCNE l_ShellNotificationType = (WinApi.SHCNE)(uint)(int)lParam;
            if ((WinApi.SHCNE.SHCNE_DRIVEADD == l_ShellNotificationType)
            ||  (WinApi.SHCNE.SHCNE_MEDIAINSERTED == l_ShellNotificationType))
            {
                l_DeviceEventDescriptor.EventType = DeviceEventType.DeviceArrival;
            }
            else if ((WinApi.SHCNE.SHCNE_DRIVEREMOVED == l_ShellNotificationType)
            ||  (WinApi.SHCNE.SHCNE_MEDIAREMOVED == l_ShellNotificationType))
            {
                l_DeviceEventDescriptor.EventType = DeviceEventType.DeviceDeparture;
            }
        }

        /// <summary>
        /// Fills Manufacturer, Caption and DeviceId in that order from the first result, returning
        /// false at the first one missing. Fields written before that stay in the descriptor.
        /// HardwareId is optional and never causes false.
        /// </summary>
        private bool QueryWmiDatabase(String sWmiQuery, ref StDeviceEventDescriptor l_DeviceEventDescriptor)
        {
            // Get Collection of Devices defined in the WMI Query
            ManagementObjectCollection l_Devices = null;
            using (var l_Searcher = new ManagementObjectSearcher(sWmiQuery))
            {
                l_Devices = l_Searcher.Get();
            }

            // For some strange reason, in some WMI queries (esp where several device inserts/removals
            // are performed or the removal process is delayed), the query may return the same results
            // multiple times.  We only want to receive the very first matching device
            if (l_Devices.Count < 1)
            {
                l_Devices.Dispose();
                return false;
            }

            // Copy the device properties into an array
            ManagementObject[] l_DeviceArray = new ManagementObject[l_Devices.Count];
            // The collection is copied into an array so its first element can be indexed before
            // the collection is disposed.
            l_Devices.CopyTo(l_DeviceArray, 0);

            // Destroy the device collection
            l_Devices.Dispose();

            // Walk the WMI connected properties of the matched device
            PropertyDataCollection l_DeviceProperties = l_DeviceArray[0].Properties;

            // Retrieve the device Manufacturer
            if (null == l_DeviceProperties["Manufacturer"])
            {
                return false;
            }
            if (null == l_DeviceProperties["Manufacturer"].Value)
            {
                return false;
            }
            l_DeviceEventDescriptor.Manufacturer = l_DeviceProperties["Manufacturer"].Value.ToString().Trim();

            // Retrieve the device Caption (name)
            if (null == l_DeviceProperties["Caption"])
            {
                return false;
            }
            if (null == l_DeviceProperties["Caption"].Value)
            {
                return false;
            }
            l_DeviceEventDescriptor.Caption = l_DeviceProperties["Caption"].Value.ToString();

            // Retrieve the device id
            if (null == l_DeviceProperties["DeviceID"])
            {
                return false;
            }
            if (null == l_DeviceProperties["DeviceID"].Value)
            {
                return false;
            }
            l_DeviceEventDescriptor.DeviceId = l_DeviceProperties["DeviceID"].Value.ToString();

            // Retrieve the hardware id (this is an array of strings for the device)
            if (null != l_DeviceProperties["HardwareID"])
            {
                if (null != l_DeviceProperties["HardwareID"].Value)
                {
                    // HardwareID is a string array. The second entry is used only when the first
                    // is non-null and there are at least two: { "X", "Y" } gives "Y", while a
                    // single entry leaves HardwareId unchanged.
                    string[] l_Hardware = (string[])l_DeviceProperties["HardwareID"].Value;

                    if (null != l_Hardware)
                    {
                        if (null != l_Hardware[0])
                        {
                            if (l_Hardware.Length > 1)
                            {
                                l_DeviceEventDescriptor.HardwareId = l_Hardware[1];
                            }
                        }
                    }
                }
            }
            return true;
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private void HandlePowerEvent(IntPtr wParam)
        {
            PowerManagementEventType ?powerEventType = null;

            switch (wParam.ToInt32())
            {
                case 4:
                    powerEventType = PowerManagementEventType.SuspendEntering;
                    break;
                case 7:
                    powerEventType = PowerManagementEventType.SuspendExiting;
                    break;
                case 10:
                    powerEventType = PowerManagementEventType.PowerStatusChange;
                    break;
                case 11:
                    powerEventType = PowerManagementEventType.OemEvent;
                    break;
                case 18:
                    powerEventType = PowerManagementEventType.ResumeAutomatic;
                    break;
                case 0x8013:
                    powerEventType = PowerManagementEventType.PowerStatusChange;
                    break;
            }

            // Comparing a null nullable with an enum value is false, so null never passes
            // ShouldNotifyApp and .Value below is read only when a kind was set.
            if (!this.ShouldNotifyApp(powerEventType))
            {
                return;
            }

            this.FirePowerManagementEvent(powerEventType.Value);
        }

        /// <summary>
        /// OemEvent, which HandlePowerEvent maps from 11, is not listed, so it never reaches
        /// PowerManagementEvent.
        /// </summary>
        private bool ShouldNotifyApp(PowerManagementEventType? powerEventType)
        {
            // We want to System events that occur on both suspend and resume
            // This might manifest itself as a dropped USB connection that 
            // needs re-establishing.
            if (powerEventType == PowerManagementEventType.SuspendEntering)
            {
                return true;
            }
            if (powerEventType == PowerManagementEventType.SuspendExiting)
            {
                return true;
            }
            if (powerEventType == PowerManagementEventType.ResumeAutomatic)
            {
                return true;
            }
            if (powerEventType == PowerManagementEventType.PowerStatusChange)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Enumerates every PnP entity and stops at the first whose upper-cased PNPDeviceID occurs
        /// inside pnpId. For example, the input usb#a#b becomes USB\A\B, which an entity USB\A
        /// matches. That entity alone decides the result: both manufacturer and caption must
        /// contain their fixed texts. deviceId is written only when the method returns true.
        /// </summary>
        public static bool GetUsbDeviceId(string pnpId, ref string deviceId)
        {
            ManagementObjectCollection l_Devices = null;
            using (var l_Searcher = new ManagementObjectSearcher("Select * From Win32_PnPEntity"))
            {
                l_Devices = l_Searcher.Get();
            }

            pnpId = pnpId.ToUpper();
            pnpId = pnpId.Replace('#', '\\');
            foreach (ManagementBaseObject l_Device in l_Devices)
            {
                // Pull properties from the Device
                var l_DeviceId = (string)l_Device.GetPropertyValue("PNPDeviceID");
                l_DeviceId = l_DeviceId.ToUpper();
                // A substring test, so a shorter identifier contained in pnpId also matches, and
                // enumeration order decides which entity is checked.
                if (pnpId.Contains(l_DeviceId))
                {
                    string l_Manufacturer = (string)l_Device.GetPropertyValue("Manufacturer");
                    if (l_Manufacturer == null || !l_Manufacturer.Contains("JalteTor"))
                    {
                        l_Devices.Dispose();
                        return false;
                    }

                    var l_Caption = (string)l_Device.GetPropertyValue("Caption");
                    if (l_Caption == null || !l_Caption.Contains("HERO"))
                    {
                        l_Devices.Dispose();
                        return false;
                    }
                    deviceId = (string)l_Device.GetPropertyValue("DeviceID");
                    l_Devices.Dispose();
                    return true;    // Matched
                }
            }
            l_Devices.Dispose();
            return false;   // No match found
        }
    }
}
