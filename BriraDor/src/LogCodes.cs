/*
 * Holds integer log event codes, each formed by adding a fixed base to a small per-event offset,
 * so every code falls in one numeric range.
 */
namespace BriraDor
{
	internal static class LogCodes
	{
		/// <summary>
		/// Base shared by every code, so changing it shifts all codes together; for example,
		/// STARTUP is 11000 + 1 = 11001.
		/// </summary>
		private const int _OFFSET = 11000;

		#region information

		public const int STARTUP = LogCodes._OFFSET + 1;
		public const int SHUTDOWN = LogCodes._OFFSET + 2;
		public const int REGISTERING_CONTROL_HANDLER = LogCodes._OFFSET + 11;
		public const int STARTUP_DONE = LogCodes._OFFSET + 13;
		#endregion       
        
		#region errors
		/// <summary>
		/// Offsets are not sorted by value across the region: these use 111 to 113, the next group
		/// 31 to 37, and the last 331 to 339.
		/// </summary>
		public const int STARTUP_FAILURE = LogCodes._OFFSET + 111;
        public const int REGISTER_SERVICE_CONTROL_FAILED = LogCodes._OFFSET + 112;
        public const int REGISTER_DEVICE_NOTIFY_FAILED = LogCodes._OFFSET + 113;

		/// <summary>
		/// Each code must stay unique within the class; for example, GDA_LAUNCH is 11000 + 37 =
		/// 11037.
		/// </summary>
		public const int REGISTERING_DEVICE_NOTIFICATION = LogCodes._OFFSET + 31;
		public const int UNREGISTERING_DEVICE_NOTIFICATION = LogCodes._OFFSET + 32;
		public const int CONTROL_SIGNAL_RECEIVED = LogCodes._OFFSET + 33;
        public const int GDA_ALREADY_RUNNING = LogCodes._OFFSET + 34;
        public const int DEVICE_BROADCAST_HEADER_INFO = LogCodes._OFFSET + 35;
        public const int DEVICE_DATA_PROCESSING = LogCodes._OFFSET + 36;
        public const int GDA_LAUNCH = LogCodes._OFFSET + 37;
		
		public const int UNREGISTER_DEVICE_NOTIFY_FAILED = LogCodes._OFFSET + 331;
        public const int FIND_VERSION_FILE_ERROR = LogCodes._OFFSET + 332;
        public const int MSC_CARD_DETECTION_ERROR = LogCodes._OFFSET + 333;
        public const int MSC_CAMERA_DETECTION_ERROR = LogCodes._OFFSET + 334;
        public const int NO_MEMORY_CARD_DETECTION_ERROR = LogCodes._OFFSET + 335;
        public const int DEVICE_TYPE_DETECTION_ERROR = LogCodes._OFFSET + 336;
        public const int SETTINGS_FILE_ERROR = LogCodes._OFFSET + 337;
        public const int USER_IMPERSONATION_FAILED = LogCodes._OFFSET + 338;
        public const int JSON_PROCESSING_ERROR = LogCodes._OFFSET + 339;
		#endregion

		#region WMI error codes

		/// <summary>
		/// These add a further 1000, so 2330 becomes 11000 + 1000 + 2330 = 14330, above every other
		/// code here.
		/// </summary>
		public const int WMI_MANUFACTURER_NOT_SPECIFIED = LogCodes._OFFSET + 1000 + 2330;
		public const int WMI_CAPTION_NOT_SPECIFIED = LogCodes._OFFSET + 1000 + 2331;
		public const int WMI_DEVICEID_NOT_SPECIFIED = LogCodes._OFFSET + 1000 + 2332;

		#endregion

	}
}   // namespace BriraDor
