/*
 * Entry point that hands one DeviceDetectionService instance to the service control manager
 * through ServiceBase.Run.
 */
using System.ServiceProcess;

namespace BriraDor
{
    class Program
    {
        static void Main(string[] args)
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new DeviceDetectionService()
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
