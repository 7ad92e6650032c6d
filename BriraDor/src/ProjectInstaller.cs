/*
 * Installer components: a process installer sets the account and a service installer sets the name
 * and start mode, and both are added to Installers so that installation registers the service. The
 * LocalSystem account is what WTSQueryUserToken in DeviceDetectionService requires.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace BriraDor
{
    // Provide the ProjectInstaller class which allows
    // the service to be installed by the Installutil.exe tool
    [RunInstallerAttribute(true)]
    public class ProjectInstaller : Installer
    {
        private System.ComponentModel.IContainer components;
        private ServiceProcessInstaller serviceProcessInstaller;
        private ServiceInstaller serviceInstaller;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.serviceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller = new System.ServiceProcess.ServiceInstaller();

            // The service runs under the LocalSystem account

            this.serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;

            // .StartType = ServiceStartMode.Automatic; automaticly starts the service when the system boots
            // .ServiceName = This has to be the same name as the windows service

            this.serviceInstaller.ServiceName = "BriraDorService";
            this.serviceInstaller.StartType = ServiceStartMode.Automatic;

            // Add both serviceProcessInstaller and serviceInstaller to the Installers Collection.

            Installers.AddRange(new Installer[] { this.serviceProcessInstaller, this.serviceInstaller });
        }
    }
}
