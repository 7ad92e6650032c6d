using System;
using System.Windows;
using System.Windows.Controls;


namespace DalroBex
{
    public enum DeviceEventType
    {
        DeviceArrival,
        DeviceDeparture,
        DeviceEventUnknown,
    }

    /// <summary>
    /// Values match the PBT codes carried in wParam of a power broadcast, so HandlePowerEvent maps
    /// numbers directly onto these members.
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
    /// Numeric values are fixed because they are the credential type codes passed to the platform
    /// credential functions.
    /// </summary>
    public enum CredentialType : uint
    {
        None                    = 0,
        Generic                 = 1,
        DomainPassword          = 2,
        DomainCertificate       = 3,
        DomainVisiblePassword   = 4,
    }

    // PersistanceType https://msdn.microsoft.com/en-us/library/windows/desktop/aa374788(v=vs.85).aspx
    public enum PersistanceType : uint
    {
        Session             = 1,
        LocalComputer       = 2,
        Enterprise          = 3,
    }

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
        VIDEOS
    }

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
        Unknown
    }

    #region CopyProgress
    /// <summary>
    /// Reported through the copy progress callback to say why it was invoked.
    /// </summary>
    public enum CopyProgressCallbackReason : uint
    {
        CALLBACK_CHUNK_FINISHED = 0x00000000,     // Another part of the file has been copied.
        CALLBACK_STREAM_SWITCH = 0x00000001       // A new stream has been created and is about to be copied.
    };

    /// <summary>
    /// Returned from the copy progress callback to tell the copy whether to continue, cancel, stop
    /// or stop reporting.
    /// </summary>
    public enum CopyProgressResult : uint
    {
        PROGRESS_CONTINUE = 0,
        PROGRESS_CANCEL = 1,
        PROGRESS_STOP = 2,
        PROGRESS_QUIET = 3,
    }

    /// <summary>
    /// Bit values can be combined and are passed unchanged to the platform file copy call.
    /// </summary>
    [Flags]
    public enum CopyFileFlags : uint
    {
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

    // ReSharper restore InconsistentNaming, UnusedField.Compiler, NotAccessedField.Local
    // ReSharper restore FieldCanBeMadeReadOnly.Local, BuiltInTypeReferenceStyle
}
