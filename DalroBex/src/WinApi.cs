/*
 * Declares the enums and native interop that the device listener and its callers use: power event
 * kinds, folder and media kinds, copy-progress values, and the user32 and shell32 imports with the
 * structures they marshal. WmiListener fills WindowClass, registers it and creates a 1 by 1
 * window. It registers that window for device-interface and shell drive/media notifications, then
 * pumps its messages through GetMessage, TranslateMessage and DispatchMessage. Structures marked
 * Sequential are read by native code at fixed offsets, so their field order and types must stay as
 * declared.
 */
using System;
using System.Runtime.InteropServices;

namespace DalroBex
{
    /// <summary>
    /// The numeric values equal the power-broadcast wParam numbers that
    /// WmiListener.HandlePowerEvent switches on (4, 7, 10, 11 and 18), so changing a value breaks
    /// that mapping.
    /// </summary>
    public enum PowerManagementEventType
    {
      PowerEventUnknown = 0,
      SuspendEntering = 4,
      SuspendExiting = 7,
      PowerStatusChange = 10,     // Power status has changed
      OemEvent = 11,
      ResumeAutomatic = 18,       // Resume from suspend
    }

    /// <summary>
    /// No values are given, so members take 0 to 9 in declaration order, with Root at 9; reordering
    /// changes every stored number.
    /// </summary>
    public enum JalteTorFolder
    {
        APP_DATA,
        DATABASE,
        DEBUG,
        FIRMWARE,
        LOGS,
        PICTURES,
        TEMP,
        TRANSCODES,
        VIDEOS,
        Root
    }

    /// <summary>
    /// PhotoBurst and TimeLapse are aliases that share the numbers of GPBurst (5) and GPTimelapse
    /// (4), so a switch cannot list both names of a pair.
    /// </summary>
    public enum SourceMediaType
    {
        GPVideoSource,
        GPVideoLowRes,
        GPStillImage,
        GPImageSequence,
        GPTimelapse,
        GPBurst,
        GPThumb,
        NonGPVideo,
        NonGPImage,
        Unknown,
        PhotoBurst = GPBurst,
        TimeLapse = GPTimelapse
    }

    #region CopyProgress
    /// <summary>
    /// The two lower-case names are aliases with the same values, so either spelling compares
    /// equal.
    /// </summary>
    public enum CopyProgressCallbackReason : uint
    {
        CALLBACK_CHUNK_FINISHED = 0x00000000,     // Another part of the file has been copied.
        CALLBACK_STREAM_SWITCH = 0x00000001,      // A new stream has been created and is about to be copied.
        ChunkFinished = CALLBACK_CHUNK_FINISHED,
        StreamSwitch = CALLBACK_STREAM_SWITCH
    };

    /// <summary>
    /// Only Continue and Cancel have aliases; PROGRESS_STOP and PROGRESS_QUIET are reached only by
    /// their upper-case names.
    /// </summary>
    public enum CopyProgressResult : uint
    {
        PROGRESS_CONTINUE = 0,
        PROGRESS_CANCEL = 1,
        PROGRESS_STOP = 2,
        PROGRESS_QUIET = 3,
        Continue = PROGRESS_CONTINUE,
        Cancel = PROGRESS_CANCEL,
    }

    /// <summary>
    /// Flag values are combined with bitwise OR, and None (0) means no option is set.
    /// </summary>
    [Flags]
    public enum CopyFileFlags : uint
    {
        None = 0,
        COPY_FILE_FAIL_IF_EXISTS = 0x00000001,
        COPY_FILE_RESTARTABLE = 0x00000002,
        COPY_FILE_OPEN_SOURCE_FOR_WRITE = 0x00000004,
        COPY_FILE_ALLOW_DECRYPTED_DESTINATION = 0x00000008,
        COPY_FILE_NO_BUFFERING = 0x00001000,
    }
#endregion CopyProgress


    // ReSharper disable InconsistentNaming, UnusedField.Compiler, NotAccessedField.Local
    // ReSharper disable FieldCanBeMadeReadOnly.Local, BuiltInTypeReferenceStyle, ConvertPropertyToExpressionBody
    public delegate IntPtr WindowProcedureHandler(IntPtr hwnd, uint uMsg, IntPtr wparam, IntPtr lparam);

    /// <summary>
    /// The user32 and shell32 calls, structures and message numbers the device listener's message
    /// window uses.
    /// </summary>
    public class WinApi
    {
        /// <summary>
        /// Message numbers compared in OnWindowMessageReceived; Close is the one StopListening
        /// posts.
        /// </summary>
        public static class wmReg
        {
            public const uint PowerBroadcast = 0x0218;       // WM_POWERBROADCAST
            public const uint DeviceChangeMessage = 0x0219;  // WM_DEVICECHANGE
            public const uint Destroy = 0x0002;              // WM_DESTROY
            public const uint Close = 0x0010;                // WM_CLOSE
        }

        /// <summary>
        /// ptX and ptY stand in for the native POINT, laid out as two consecutive ints.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MSG
        {
            public IntPtr hwnd;
            public uint message;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public int ptX;
            public int ptY;
        }

        /// <summary>
        /// Field order matches the native window class structure, and lpfnWndProc is marshaled as a
        /// function pointer. The delegate must stay reachable for as long as the window exists,
        /// which is why WmiListener keeps it in a field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WindowClass
        {
            public uint style;
            public WindowProcedureHandler lpfnWndProc;
            public int cbClsExtra;
            public int cbWndExtra;
            public IntPtr hInstance;
            public IntPtr hIcon;
            public IntPtr hCursor;
            public IntPtr hbrBackground;
            [MarshalAs(UnmanagedType.LPWStr)] public string lpszMenuName;
            [MarshalAs(UnmanagedType.LPWStr)] public string lpszClassName;
        }

        /// <summary>
        /// The common header at the start of every device broadcast; dbch_devicetype decides which
        /// larger structure the same pointer is read as.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_HDR
        {
            public int dbch_size;
            public int dbch_devicetype;
            public int dbch_reserved;
        }

        // dbcc_name is a variable-length UTF-16 name; 255 characters of it are read.
        [StructLayout(LayoutKind.Sequential)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            /// <summary>
            /// 510 bytes hold 255 UTF-16 characters. Marshal.SizeOf counts this buffer, so the
            /// dbcc_size that WmiListener sets covers it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 510)]
            public byte[] dbcc_name;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct StSHChangeNotifyEntry
        {
            public IntPtr pIdl;
            /// <summary>
            /// Marshaled as a 4-byte native BOOL, not a 1-byte bool.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)] public bool fRecursive;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct StShNotifyData
        {
            /// <summary>
            /// Item-id-list pointers delivered through wParam of the shell notification message;
            /// WmiListener turns them into paths with SHGetPathFromIDList.
            /// </summary>
            public IntPtr dwItem1;
            public IntPtr dwItem2;
        }

        public enum SHCNF : uint
        {
            /// <summary>
            /// The only member, used as the sources argument of SHChangeNotifyRegister.
            /// </summary>
            SHCNF_TYPE = 0x00FF,
        }

        [Flags]
        public enum SHCNE : uint
        {
            /// <summary>
            /// Members are OR-ed into the event mask at registration, while a notification's lParam
            /// carries the single event number that is compared against them.
            /// </summary>
            SHCNE_MEDIAINSERTED = 0x00000020,
            SHCNE_MEDIAREMOVED = 0x00000040,
            SHCNE_DRIVEREMOVED = 0x00000080,
            SHCNE_DRIVEADD = 0x00000100,
        }

        /// <summary>
        /// Returns zero once WM_QUIT is retrieved, which is the condition that ends
        /// WmiListener.Listen's loop.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetMessageW", SetLastError = true)]
        public static extern IntPtr GetMessage(out MSG lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

        [DllImport("user32.dll")]
        public static extern bool TranslateMessage(ref MSG lpMsg);

        [DllImport("user32.dll", EntryPoint = "DispatchMessageW")]
        public static extern IntPtr DispatchMessage(ref MSG lpMsg);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool DestroyWindow(IntPtr hWnd);

        /// <summary>
        /// Queues the message and returns without waiting, so another thread can call it to reach
        /// the listening window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessageW", SetLastError = true)]
        public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern void PostQuitMessage(int nExitCode);

        /// <summary>
        /// Returns the class atom, or zero when registration fails.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterClassW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern short RegisterClass(ref WindowClass lpWndClass);

        /// <summary>
        /// Returns IntPtr.Zero when creation fails, which CreateMessageWindow turns into an
        /// exception.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "CreateWindowExW", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, int dwStyle,
                                                   int x, int y, int nWidth, int nHeight,
                                                   IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        /// <summary>
        /// A flags value of 0 names hRecipient as a window handle, so notifications arrive as
        /// device-change messages to that window.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotificationW(IntPtr hRecipient, IntPtr notificationFilter, int flags);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool UnregisterDeviceNotification(IntPtr handle);

        /// <summary>
        /// Default processing, which destroys the window on a close message.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr DefWindowProcW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Returns the id needed by SHChangeNotifyDeregister, or 0 on failure; wMsg is the message
        /// number posted to hWnd for each event.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true)]
        public static extern uint SHChangeNotifyRegister(IntPtr hWnd, SHCNF fSources, SHCNE fEvents, uint wMsg, int cEntries, ref StSHChangeNotifyEntry pFsne);

        [DllImport("shell32.dll")]
        public static extern bool SHChangeNotifyDeregister(uint ulID);

        // The path is written into the string's own buffer, which must hold 260 characters.
        [DllImport("shell32.dll", EntryPoint = "SHGetPathFromIDListW", CharSet = CharSet.Unicode)]
        public static extern bool SHGetPathFromIDList(IntPtr pidl, string pszPath);
    }

    // ReSharper restore InconsistentNaming, UnusedField.Compiler, NotAccessedField.Local
    // ReSharper restore FieldCanBeMadeReadOnly.Local, BuiltInTypeReferenceStyle
}
