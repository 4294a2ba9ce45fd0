using System.Windows;

namespace NGMasterPresenation
{
    /// <summary>
    /// The program's start: NGMasterPresentation.exe [file ...]. Opens the main window, which hands
    /// each file of the command line to NGEvents once MainTabController has loaded.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // MainTabController makes dialog windows it never shows, so the program ends with the
            // main window rather than with the last window.
            this.ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow window = new MainWindow();
            window.OpenFilesWhenLoaded(e.Args);
            this.MainWindow = window;
            this.MainWindow.Show();
        }
    }
}
