using System;
using NorsaTec;

namespace TorteRia
{
    public partial class App
    {
        /// <summary>
        /// Creates the application once: the constructor runs it when this is the first instance,
        /// and returns at once after handing the arguments over when it is not.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Set before the first Logger exists, so that the log file names carry it.
            Logger.DefaultOutputFileNamePrefix = "jaltetor-app-importer";
            new App();
        }
    }
}
