using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using BriraDor;
using Microsoft.Win32;
using Xunit;

namespace Tests.BriraDor
{
    /// <summary>
    /// The tests set the device world, the machine registry's install folder and the user's data folder,
    /// which other collections use too: they run alone.
    /// </summary>
    [CollectionDefinition("BriraDor service", DisableParallelization = true)]
    public class BriraDorServiceCollection
    {
    }

    /// <summary>
    /// The service as mono-service drives it: OnStart, then the controls that its handler gets from the
    /// Windows stand-in, fed by a device world. The event log, registry and user's settings are in temp folders.
    /// </summary>
    [Collection("BriraDor service")]
    public class DeviceDetectionServiceTests : IDisposable
    {
        const string LogName = "JalteTorDesktopApp";
        static readonly string Root = Path.Combine(Path.GetTempPath(), "briradortests-" + Guid.NewGuid().ToString("N"));
        static readonly string World = Path.Combine(Root, "world");
        readonly string name = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper(), app, appData, savedDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly DeviceDetectionService service = new DeviceDetectionService();
        readonly List<Process> running = new List<Process>();
        readonly int seen;
        bool started;

        static DeviceDetectionServiceTests()
        {
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Root, "eventlog"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Directory.CreateDirectory(Path.Combine(World, "devices"));
            File.WriteAllText(Path.Combine(World, "events"), "");
        }

        public DeviceDetectionServiceTests()
        {
            string dir = Path.Combine(Root, name);
            app = Path.Combine(dir, "app");
            appData = Path.Combine(dir, "appdata");
            Directory.CreateDirectory(app);
            Environment.SetEnvironmentVariable("DEVICE_WORLD", World);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", appData);
            File.WriteAllText(Path.Combine(app, "JalteTor.exe"), "#!/bin/sh\necho \"$(pwd)\" $# > started\n");
            Process.Start("chmod", "+x " + Path.Combine(app, "JalteTor.exe")).WaitForExit();
            InstallFolder(app);
            Settings("{\"AutoLaunchGDA\":true,\"Language\":\"en\"}");
            seen = Entries().Count;
        }

        public void Dispose()
        {
            if (started)
                Handler()(1, 0, IntPtr.Zero, IntPtr.Zero);
            foreach (var p in running)
                p.Kill();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", savedDataHome);
        }

        [Fact]
        public void InstallerRegistersTheServiceUnderItsOwnNameAsLocalSystemStartingAutomatically()
        {
            // As installutil: each [RunInstaller(true)] installer of the assembly, installed and committed.
            var project = typeof(DeviceDetectionService).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(Installer)) && t.GetCustomAttributes(typeof(RunInstallerAttribute), false).Cast<RunInstallerAttribute>().Any(a => a.RunInstaller))
                .Select(t => (Installer)Activator.CreateInstance(t)).Single();
            var state = new Hashtable();
            project.Install(state);
            project.Commit(state);

            var serviceInstaller = project.Installers.OfType<ServiceInstaller>().Single();
            Assert.Equal(service.ServiceName, serviceInstaller.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, serviceInstaller.StartType);
            Assert.Equal(ServiceAccount.LocalSystem, project.Installers.OfType<ServiceProcessInstaller>().Single().Account);
        }

        [Fact]
        public void StartRegistersTheHandlerAndTheDeviceNotifications()
        {
            Start();

            var entries = Entries().Skip(seen).ToList();
            Assert.Contains(entries, e => e.InstanceId == 11013 && e.Message == "Service started successfully");
            Assert.DoesNotContain(entries, e => e.EntryType == EventLogEntryType.Error && e.InstanceId != 100);
        }

        [Theory]
        [InlineData("{\"AutoLaunchGDA\":true,\"Language\":\"en\"}")]
        [InlineData("{\r\n  \"Language\": \"en\",\r\n  \"AutoLaunchGDA\": true\r\n}")]
        public void CameraArrivalStartsTheProgramFromTheInstallFolderInTheUsersSession(string settings)
        {
            Settings(settings);
            Start();
            Device(name, "JalteTor Inc.", "HERO Camera");
            Plug(name);

            string marker = Path.Combine(app, "started");
            for (int i = 0; i < 100 && !File.Exists(marker); i++)
                Thread.Sleep(100);
            Assert.Equal(app + " 0", File.ReadAllText(marker).Trim());
        }

        [Fact]
        public void NothingStartsWhenTheSettingsTurnAutoLaunchOff()
        {
            Settings("{\"AutoLaunchGDA\":false}");
            NothingStarts("HERO Camera", e => e.Message == "Parsing settings file.");
        }

        [Fact]
        public void NothingStartsWhenAutoLaunchIsNoBoolean()
        {
            Settings("{\"AutoLaunchGDA\":\"yes\"}");
            NothingStarts("HERO Camera", e => e.InstanceId == 11339 && e.EntryType == EventLogEntryType.Error);
        }

        [Fact]
        public void NothingStartsWithoutASettingsFileAndTheErrorIsLoggedOnce()
        {
            File.Delete(Path.Combine(appData, "JalteTor", "goproapp.json"));
            var entries = NothingStarts("HERO Camera", e => e.InstanceId == 11337);
            Assert.Single(entries, e => e.InstanceId == 11337);
        }

        [Fact]
        public void NothingStartsForADeviceOfAnotherMaker()
        {
            NothingStarts("HERO Camera", e => e.Message.Contains("is not a JalteTor device"), "Another Maker");
        }

        [Fact]
        public void NothingStartsForACameraThatIsNoMtpCameraWithoutACardDrive()
        {
            NothingStarts("Camera", e => e.Message == "Device is PTP - checking drives.");
        }

        [Fact]
        public void NothingStartsWithoutTheInstallFolder()
        {
            RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).DeleteSubKeyTree(@"Software\JalteTor\InstallSpots", false);
            NothingStarts("HERO Camera", e => e.Message == "Application folder not found!");
        }

        [Fact]
        public void NothingStartsWhileTheProgramRuns()
        {
            Run("JalteTor");
            NothingStarts("HERO Camera", e => e.Message == "Parsing settings file.");
            Assert.DoesNotContain(Entries().Skip(seen), e => e.Message.StartsWith("Launching GDA"));
        }

        [Fact]
        public void NothingIsHandledWhileTheAppRuns()
        {
            Run("goproapp");
            Start();
            Device(name, "JalteTor Inc.", "HERO Camera");
            Plug(name);
            WaitFor(entries => entries.Count(e => e.InstanceId == 11034) == 2);
            Assert.DoesNotContain(Entries().Skip(seen), e => e.InstanceId == 11035);
        }

        [Fact]
        public void StopUnregistersTheNotificationsSoArrivalsNoLongerReachTheService()
        {
            Start();
            Handler()(1, 0, IntPtr.Zero, IntPtr.Zero);
            started = false;
            Device(name, "JalteTor Inc.", "HERO Camera");
            Plug(name);
            Thread.Sleep(1000);

            var entries = Entries().Skip(seen).ToList();
            Assert.Contains(entries, e => e.InstanceId == 11032);
            Assert.DoesNotContain(entries, e => e.InstanceId == 11331 || e.InstanceId == 11035);
        }

        List<EventLogEntry> NothingStarts(string caption, Func<EventLogEntry, bool> why, string manufacturer = "JalteTor Inc.")
        {
            Start();
            Device(name, manufacturer, caption);
            Plug(name);
            Thread.Sleep(500);
            Assert.False(File.Exists(Path.Combine(app, "started")));
            var entries = Entries().Skip(seen).ToList();
            Assert.Contains(entries, e => why(e));
            return entries;
        }

        void Start()
        {
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { new string[0] });
            started = true;
        }

        WinApi.ServiceControlHandlerEx Handler()
        {
            return (WinApi.ServiceControlHandlerEx)typeof(DeviceDetectionService).GetField("controlHandlerCallback", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
        }

        void Device(string device, string manufacturer, string caption)
        {
            string id = @"USB\VID_1234&PID_5678\C00000" + device;
            File.WriteAllText(Path.Combine(World, "devices", device + ".device"),
                $"PNPDeviceID={id}\nDeviceID={id}\nCaption={caption}\nManufacturer={manufacturer}\nName={caption}\n" +
                "HardwareID=USB\\VID_1234&PID_5678&REV_0100\nHardwareID=USB\\VID_1234&PID_5678\n");
        }

        /// <summary>
        /// The device arrives and leaves; the service handles the controls in turn, so once the departure is
        /// logged as no arrival the arrival has been handled.
        /// </summary>
        void Plug(string device)
        {
            File.AppendAllText(Path.Combine(World, "events"), $"arrival {device}\ndeparture {device}\n");
            WaitFor(entries => entries.Any(e => e.InstanceId == 11033 && e.Message.Contains("0x8004")) || entries.Count(e => e.InstanceId == 11034) == 2);
        }

        void WaitFor(Func<List<EventLogEntry>, bool> done)
        {
            for (int i = 0; i < 100 && !done(Entries().Skip(seen).ToList()); i++)
                Thread.Sleep(100);
        }

        void Settings(string json)
        {
            Directory.CreateDirectory(Path.Combine(appData, "JalteTor"));
            File.WriteAllText(Path.Combine(appData, "JalteTor", "goproapp.json"), json);
        }

        static void InstallFolder(string folder)
        {
            using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).CreateSubKey(@"Software\JalteTor\InstallSpots"))
                key.SetValue("JalteTorDesktopApp", folder);
        }

        /// <summary>
        /// A process of that name: a copy of sleep.
        /// </summary>
        void Run(string name)
        {
            string program = Path.Combine(app, name);
            File.Copy("/bin/sleep", program);
            Process.Start("chmod", "+x " + program).WaitForExit();
            running.Add(Process.Start(program, "60"));
        }

        static List<EventLogEntry> Entries()
        {
            // Mono's file event log throws on an entry that the service is still writing: read again.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (var log = new EventLog(LogName))
                        return EventLog.Exists(LogName) ? log.Entries.Cast<EventLogEntry>().ToList() : new List<EventLogEntry>();
                }
                catch (Exception) when (attempt < 10)
                {
                    Thread.Sleep(50);
                }
            }
        }
    }
}
