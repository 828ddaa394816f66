/*
 * Reads the feedbackurl, helpurl, Lang and AppTitle entries from the app config into the static
 * AppSetting fields. It then kills every other process that has this program's process name, and
 * creates the main window. The result is that the newest instance is the one left running.
 */
using System.Configuration;
using System.Windows;
using System.Diagnostics;
using QuietRead;
using System.Collections.Generic;
using cn.nordatix.util.cn.nordatix.util.sys;

namespace QuietRead
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AppSetting.FeedBackUrl = ConfigurationManager.AppSettings["feedbackurl"];
            AppSetting.HelpUrl = ConfigurationManager.AppSettings["helpurl"];
            AppSetting.Lang = ConfigurationManager.AppSettings["Lang"];
            AppSetting.AppTitle = ConfigurationManager.AppSettings["AppTitle"];
            KillAllOtherApp();
            new MainWindow();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
        }

        private void KillAllOtherApp() {
            Process curProcess = Process.GetCurrentProcess();

            List<Process> processes = SystemUtil.getAllProcessByName(curProcess.ProcessName);
            foreach (Process process in processes)
            {
                // The Id check spares the current process, which has the same name as the
                // processes being matched.
                if (curProcess.Id != process.Id) {
                    process.Kill();
                }  
            }

        }
    }
}
