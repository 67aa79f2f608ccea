/*
 * Startup records the launcher's own process in a shared global before calling Open on the
 * OGPVersion singleton; Quit shuts down the whole WPF application.
 */
using System.Diagnostics;
using System.Windows;

namespace OGPLauncher
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Global.SelfProcess = Process.GetCurrentProcess();
            OGPVersion.Ins.Open();
        }

        /// <summary>
        /// 退出启动器
        /// </summary>
        public static void Quit()
        {
            Current.Shutdown();
        }
    }
}
