// Stand-in for the Silverlight runtime's types: the hosting page's bridge (System.Windows.Browser).
// There is no browser: the host registers the page's script functions in HtmlPage.Window.Functions.
using System.Collections.Generic;

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        static readonly HtmlWindow window = new HtmlWindow();
        public static HtmlWindow Window => window;
    }

    public sealed class HtmlWindow
    {
        internal HtmlWindow() { Functions = new Dictionary<string, Func<object[], object>>(); }

        // The page's script functions by name, as the host found them on the page.
        public IDictionary<string, Func<object[], object>> Functions { get; private set; }

        // Calls the page's script function; a missing one throws, as the browser does.
        public object Invoke(string name, params object[] args)
        {
            Func<object[], object> f;
            lock (Functions)
                if (!Functions.TryGetValue(name, out f)) throw new InvalidOperationException("Failed to Invoke: " + name + ".");
            return f(args);
        }
    }
}
