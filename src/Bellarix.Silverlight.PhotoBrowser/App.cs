using System.Windows;

namespace Bellarix.Silverlight.PhotoBrowser {
    /// <summary>
    /// The client's entry point: its Startup shows the album's page.
    /// </summary>
    public class App : Application {
        public App() {
            this.Startup += new StartupEventHandler(App_Startup);
        }

        private void App_Startup(object sender, StartupEventArgs e) {
            this.RootVisual = new MainPage();
        }
    }
}
