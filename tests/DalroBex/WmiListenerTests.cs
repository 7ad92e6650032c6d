using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using DalroBex;
using Xunit;

namespace Tests.DalroBex
{
    [Collection("DEVICE_WORLD")]
    public class WmiListenerTests : IDisposable
    {
        const string CameraId = @"USB\VID_1234&PID_5678\C3461324567890";
        readonly string world = Path.Combine(Path.GetTempPath(), "world-" + Path.GetRandomFileName());
        readonly WmiListener listener = new WmiListener();
        readonly BlockingCollection<StDeviceEventDescriptor> devices = new BlockingCollection<StDeviceEventDescriptor>();
        readonly BlockingCollection<PowerManagementEventType> power = new BlockingCollection<PowerManagementEventType>();
        Thread thread;

        public WmiListenerTests()
        {
            Directory.CreateDirectory(Path.Combine(world, "devices"));
            Environment.SetEnvironmentVariable("DEVICE_WORLD", world);
            Device("cam", CameraId, "HERO Camera", "JalteTor Inc.");
            Device("mouse", @"USB\VID_ABCD&PID_0001\5&2A1B3C4D&0&2", "USB Input Device", "Another Maker");
            listener.DeviceEvent = devices.Add;
            listener.PowerManagementEvent += power.Add;
        }

        public void Dispose()
        {
            if (thread != null && thread.IsAlive)
            {
                listener.StopListening();
                thread.Join(5000);
            }
            Environment.SetEnvironmentVariable("DEVICE_WORLD", null);
            Directory.Delete(world, true);
        }

        void Device(string name, string pnpId, string caption, string maker) =>
            File.WriteAllLines(Path.Combine(world, "devices", name + ".device"), new[]
            {
                "PNPDeviceID=" + pnpId, "DeviceID=" + pnpId, "Caption=" + caption, "Manufacturer=" + maker, "Name=" + caption,
                "HardwareID=" + pnpId.Substring(0, 21) + "&REV_0100", "HardwareID=" + pnpId.Substring(0, 21),
            });

        void Event(string line) => File.AppendAllText(Path.Combine(world, "events"), line + "\n");

        // Listens on its own thread until the message window is registered for notifications.
        void Listen()
        {
            thread = new Thread(listener.Listen) { IsBackground = true };
            thread.Start();
            PropertyInfo registered = typeof(WmiListener).GetProperty("ShellNotifyId", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int i = 0; i < 500 && (uint)registered.GetValue(listener) == 0; i++)
                Thread.Sleep(10);
        }

        StDeviceEventDescriptor NextDevice()
        {
            Assert.True(devices.TryTake(out StDeviceEventDescriptor d, 5000), "no device event");
            return d;
        }

        [Fact]
        public void ACameraArrivalCarriesWhatWmiGivesAndItsDepartureItsId()
        {
            Listen();
            Event("arrival cam");
            StDeviceEventDescriptor arrived = NextDevice();
            Assert.Equal(DeviceEventType.DeviceArrival, arrived.EventType);
            Assert.Equal("JalteTor Inc.", arrived.Manufacturer);
            Assert.Equal("HERO Camera", arrived.Caption);
            Assert.Equal(CameraId, arrived.DeviceId);
            Assert.Equal(@"USB\VID_1234&PID_5678", arrived.HardwareId);

            File.Delete(Path.Combine(world, "devices", "cam.device"));
            Event("departure cam");
            StDeviceEventDescriptor left = NextDevice();
            Assert.Equal(DeviceEventType.DeviceDeparture, left.EventType);
            Assert.Equal(CameraId, left.DeviceId);
        }

        [Fact]
        public void SuspendResumeAndPowerStatusChangesAreReportedOnceEachAndOtherPowerEventsAreNot()
        {
            Listen();
            foreach (int code in new[] { 4, 11, 18, 7, 10 })
                Event("power " + code);
            Event("drive " + world); // marks the end of the power events
            NextDevice();
            Assert.Equal(new[] { PowerManagementEventType.SuspendEntering, PowerManagementEventType.ResumeAutomatic,
                                 PowerManagementEventType.SuspendExiting, PowerManagementEventType.PowerStatusChange },
                         power.ToArray());
        }

        [Fact]
        public void ADriveAddedIsReportedWithItsPath()
        {
            Listen();
            string card = Path.Combine(world, "card");
            Event("drive " + card);
            StDeviceEventDescriptor added = NextDevice();
            Assert.Equal(DeviceEventType.DeviceArrival, added.EventType);
            Assert.Equal(card, added.DrivePath);
        }

        [Fact]
        public void StopListeningEndsTheListeningThread()
        {
            Listen();
            Assert.True(thread.IsAlive);
            listener.StopListening();
            Assert.True(thread.Join(5000));
        }

        [Fact]
        public void OnlyAJalteTorCameraAnswersWithItsDeviceId()
        {
            string deviceId = null;
            Assert.True(WmiListener.GetUsbDeviceId(@"\\?\usb#vid_1234&pid_5678#c3461324567890#{a5dcbf10-6530-11d2-901f-00c04fb951ed}", ref deviceId));
            Assert.Equal(CameraId, deviceId);

            deviceId = null;
            Assert.False(WmiListener.GetUsbDeviceId(@"\\?\USB#VID_ABCD&PID_0001#5&2A1B3C4D&0&2#{A5DCBF10-6530-11D2-901F-00C04FB951ED}", ref deviceId));
            Assert.Null(deviceId);
        }
    }
}
