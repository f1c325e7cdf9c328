// Stand-in for the Silverlight runtime's types: Application (System.Windows) and, in PluginHost
// (System.Windows.Interop), what the browser plug-in does for it: starting the app and delivering input.
using System.Windows.Input;

namespace System.Windows
{
    public class Application
    {
        UIElement rootVisual;

        public event StartupEventHandler Startup;

        // Set once; the tree under it is live (templates applied, Loaded raised).
        public UIElement RootVisual
        {
            get => rootVisual;
            set
            {
                if (rootVisual != null) throw new InvalidOperationException("RootVisual is already set.");
                rootVisual = value;
                value.JoinLive();
            }
        }

        // Builds the tree of the XAML embedded in an assembly ("/Assembly;component/File.xaml") into component.
        public static void LoadComponent(object component, Uri resourceLocator) { Markup.Xaml.LoadComponent(component, resourceLocator); }

        internal void RaiseStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }
    }
}

namespace System.Windows.Interop
{
    // Not Silverlight API: the plug-in's part, for a host to call on the UI thread.
    public static class PluginHost
    {
        // Creates the XAP's entry point (an Application type) and raises its Startup.
        public static Application Start(Type entryPoint)
        {
            var app = (Application)Activator.CreateInstance(entryPoint);
            app.RaiseStartup();
            return app;
        }

        // eventName: MouseMove, MouseEnter, MouseLeave or MouseLeftButtonUp; position relative to target.
        public static void Mouse(UIElement target, string eventName, Point position)
        {
            MouseEventArgs e = eventName == "MouseLeftButtonUp" ? new MouseButtonEventArgs() : new MouseEventArgs();
            e.Position = position;
            target.RaiseInput(eventName, e);
        }

        // A click: the left button released over the button.
        public static void Click(UIElement button) { Mouse(button, "MouseLeftButtonUp", new Point()); }

        // A key pressed in the target, e.g. a text box.
        public static void Key(UIElement target) { target.RaiseInput("KeyDown", new KeyEventArgs()); }
    }
}
