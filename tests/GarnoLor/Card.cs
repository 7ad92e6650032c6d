using System;
using System.IO;
using System.Threading;
using GarnoLor;
using Xunit;

namespace Tests.GarnoLor
{
    /// <summary>
    /// A memory card or camera storage as a folder (DESIGN.md, Hosts). The folder is named as a drive root, "e:", so
    /// that the code's "&lt;letter&gt;:\" joins reach it: the drive letter handed to DeviceFactory is its path less the
    /// colon. Beside it, "dest" is a lower-case import destination (the import plan keys are lower-cased).
    /// </summary>
    internal sealed class Card : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "garnolor-" + Guid.NewGuid().ToString("N"));
        public string Letter { get { return Path.Combine(Root, "e"); } }
        public string Drive { get { return Letter + ":/"; } }
        public string Dcim { get { return Drive + "DCIM/100MEDIA"; } }
        public string VersionFile { get { return Drive + "MISC/version.txt"; } }
        public string Dest { get { return Path.Combine(Root, "dest"); } }

        public Card()
        {
            Directory.CreateDirectory(Dcim);
        }

        /// <summary>Writes a media file of the given size under DCIM/100MEDIA, dated by its modification time.</summary>
        public string Add(string name, int size, DateTime time)
        {
            string path = Path.Combine(Dcim, name);
            var bytes = new byte[size];
            new Random(name.GetHashCode()).NextBytes(bytes);
            File.WriteAllBytes(path, bytes);
            File.SetLastWriteTime(path, time);
            return path;
        }

        public void Version(string firmware, string cameraType, string serial, string mac)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(VersionFile));
            File.WriteAllText(VersionFile, "{ \"info version\":\"1.1\", \"firmware version\":\"" + firmware + "\", \"wifi mac\":\"" + mac
                + "\", \"camera type\":\"" + cameraType + "\", \"camera serial number\":\"" + serial + "\" }");
        }

        /// <summary>Indexes the device's media as its callers do: SearchAllFiles, then wait for FileIndexingComplete.</summary>
        public static void Index(JalteTorDevice device)
        {
            var complete = new ManualResetEventSlim();
            JalteTorDevice.StringBuilderHandler done = id => complete.Set();
            device.FileIndexingComplete += done;
            device.SearchAllFiles();
            Assert.True(complete.Wait(20000), "indexing did not complete");
            device.FileIndexingComplete -= done;
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
