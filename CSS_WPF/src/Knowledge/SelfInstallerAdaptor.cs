/*
 * Exposes an install command that runs Misc.exe from the current directory, passing it regsvr.bat.
 * The command asks for elevation on newer Windows builds. The constructor decides elevation from
 * the OS build number and checks that both files exist. The command can execute only when both
 * files are present.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Input;
using Common;

namespace Knowledge
{
    class SelfInstallerAdaptor: NotifyPropertyChanged
    {
        string _installer;
        string _batFile;
        string _currentExeFile;
        Command _CommandInstall;
        Command _CommandVisitHomePage;
        private bool _isElevatePrivilege;
        private bool _isInstallerAvailable;

        public SelfInstallerAdaptor()
        {
            // On build 6000 or later, Install uses the runas verb; older builds use open.
            this.IsElevatePrivilege = Environment.OSVersion.Version.Build >= 6000;
            string curDirectory = Environment.CurrentDirectory;
            // Paths come from the process's current directory, not the executable's folder, so a
            // different working directory makes the installer unavailable.
            _installer = curDirectory + @"\Misc.exe";
            _batFile = curDirectory + @"\regsvr.bat";
            using (Process current = Process.GetCurrentProcess())
                _currentExeFile = current.MainModule.FileName;
            // Checked once here; files added or removed later do not change IsInstallerAvailable
            // unless the property is set again.
            if (File.Exists(_installer) && File.Exists(_batFile))
                this.IsInstallerAvailable = true;
            else
                this.IsInstallerAvailable = false;
        }

        public ICommand CommandInstall
        {
            get 
            {
                if (_CommandInstall == null)
                {
                    _CommandInstall = new Command(Install,() => this.IsInstallerAvailable);
                }
                return _CommandInstall;
            }
        }

        // 安装
        public void Install()
        {
            string curDirectory = Environment.CurrentDirectory;
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = false;
            if (this.IsElevatePrivilege)
            {
                // The runas shell verb starts the process elevated, which brings up the elevation
                // prompt.
                startInfo.Verb = @"runas";
            }
            else
            {
                startInfo.Verb = @"open";
            }
            startInfo.WorkingDirectory = curDirectory;
            startInfo.FileName = _installer;
            StringBuilder builder = new StringBuilder();
            builder.Append("cmd ");
            builder.Append('"');
            builder.Append(_batFile);
            builder.Append('"');
            // Arguments become cmd followed by the quoted batch path, so spaces in the directory
            // stay inside one argument.
            startInfo.Arguments = builder.ToString();
            try
            {
                using (Process pr = Process.Start(startInfo))
                {
                    // Blocks the calling thread until the installer exits, which is the UI thread
                    // when run from the command.
                    pr.WaitForExit();
                }
            }
            catch (System.ComponentModel.Win32Exception e) when (e.NativeErrorCode == 1223)
            {
                // The user declined the elevation prompt, so the tool did not start.
            }
        }

        public bool IsElevatePrivilege
        {
            get { return _isElevatePrivilege; }
            set
            {
                _isElevatePrivilege = value;
                OnProertyChanged("IsElevatePrivilege");
            }
        }

        public bool IsInstallerAvailable
        {
            get { return _isInstallerAvailable; }
            set
            {
                _isInstallerAvailable = value;
                OnProertyChanged("IsInstallerAvailable");
            }
        }
    }
}
