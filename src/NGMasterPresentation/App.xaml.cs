using System.Windows;

namespace NGMasterPresenation
{
    /// <summary>
    /// The program's start: NGMasterPresentation.exe [file ...]. Opens the main window, then hands
    /// each file of the command line to NGEvents, which opens it by its extension.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // MainTabController makes dialog windows it never shows, so the program ends with the
            // main window rather than with the last window.
            this.ShutdownMode = ShutdownMode.OnMainWindowClose;
            this.MainWindow = new MainWindow();
            this.MainWindow.Show();
            foreach (string file in e.Args)
            {
                NGApplicationManager.NGEvents.GetManager().OpenFile(file);
            }
        }
    }
}
