using System;
using System.Threading;
using DalroBex;

namespace Example
{
    public static partial class Program
    {
        // listen: prints each device and power event until Enter is pressed (or the input ends).
        private static int Listen(string[] args)
        {
            var listener = new WmiListener();
            listener.DeviceEvent = d => Console.WriteLine("device {0}: id={1} maker={2} caption={3} hardware={4} drive={5}",
                d.EventType, d.DeviceId, d.Manufacturer, d.Caption, d.HardwareId, d.DrivePath);
            listener.PowerManagementEvent += p => Console.WriteLine("power {0}", p);
            var thread = new Thread(listener.Listen);
            thread.Start();
            Console.WriteLine("listening; press Enter to stop");
            Console.ReadLine();
            listener.StopListening();
            thread.Join();
            return 0;
        }
    }
}
