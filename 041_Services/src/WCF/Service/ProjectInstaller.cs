/*
 * Installer found through RunInstaller(true). Its designer part sets the service to run as
 * LocalSystem with automatic start under the name Calbevan.Service.
 */
using System.ComponentModel;
using System.Configuration.Install;

namespace Calbevan.Tray.Service
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empty, but needed because InitializeComponent subscribes it to AfterInstall.
        /// </summary>
        private void serviceProcessInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
        }

        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {

        }
    }
}
