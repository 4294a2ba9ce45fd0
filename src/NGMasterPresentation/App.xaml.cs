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
            new MainWindow().Show();
            foreach (string file in e.Args)
            {
                NGApplicationManager.NGEvents.GetManager().OpenFile(file);
            }
        }
    }
}
