// Stand-in for Silverlight's System.Windows.Application: Current, RootVisual, the lifetime objects
// and LoadComponent, which reads a component's embedded XAML (see XamlLoader.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }
        public IList Resources { get; } = new List<object>();
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public SilverlightHost Host { get; } = new SilverlightHost();

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        /// <summary>
        /// Reads "/Assembly;component/Path.xaml" from the component's assembly, where the build embeds
        /// each .xaml under its path.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString.Substring(resourceLocator.OriginalString.IndexOf(";component/") + 11);
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(path))
            {
                XamlLoader.Load(component, XElement.Load(stream));
            }
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}
