namespace LorveVio {
    public class DeviceMgrFileInfo {
        public string SourceName;
        public string DestinationName;
        public System.DateTime CreationTime;
        public uint SizeBytes;
        public int Index;
    }
}
