/*
 * Registers the PDFPrint-CS-FM Windows service for installation. RunInstaller(true) lets installer
 * tools such as InstallUtil find this class. It adds a process installer that runs the service as
 * LocalSystem and a service installer that sets the name, display name and automatic start.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace WebService.SvcHost
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private System.ComponentModel.IContainer components = null;
        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller serviceInstaller1;

        public ProjectInstaller()
        {
            this.InitializeComponent();
            // Repeats the name set in InitializeComponent; this later assignment wins, so a rename
            // must change both places.
            this.serviceInstaller1.ServiceName = "PDFPrint-CS-FM";
        }
       

        #region InstallNotes 

        /// <summary>
        /// Attached to AfterInstall in InitializeComponent and does nothing, as does the handler
        /// below.
        /// </summary>
        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
        }

        private void serviceProcessInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            this.serviceProcessInstaller1.AfterInstall += serviceProcessInstaller1_AfterInstall;

            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.DisplayName = "PDFPrint-CS-FM Service";
            this.serviceInstaller1.ServiceName = "PDFPrint-CS-FM";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.serviceInstaller1.AfterInstall += serviceInstaller1_AfterInstall;

            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

        }

        #endregion
    }


}
