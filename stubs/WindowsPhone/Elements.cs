// Stand-in for Silverlight's element base classes (System.Windows): DependencyObject, UIElement,
// FrameworkElement, their events and the Binding that a XAML attribute can hold. Nothing is laid out
// or drawn; the phone sets the page's size.
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public class DependencyObject
    {
        /// <summary>The x:Name scope of the XAML this object was read from.</summary>
        internal Dictionary<string, object> NameScope;
        /// <summary>Attached properties and attributes such as Storyboard.TargetName, by their XAML name.</summary>
        internal readonly Dictionary<string, object> Attached = new Dictionary<string, object>();

        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Current; }
        }

        internal object GetAttached(string name)
        {
            object value;
            return Attached.TryGetValue(name, out value) ? value : null;
        }

        internal object FindInScope(string name)
        {
            object value = null;
            if (NameScope != null)
                NameScope.TryGetValue(name, out value);
            return value;
        }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
        public bool IsHitTestVisible { get; set; } = true;

        public event MouseButtonEventHandler MouseLeftButtonUp;

        internal void RaiseMouseLeftButtonUp()
        {
            MouseLeftButtonUp?.Invoke(this, new MouseButtonEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public object Tag { get; set; }
        public object DataContext { get; set; }
        public IList<object> Resources { get; } = new List<object>();
        public double ActualWidth { get; private set; }
        public double ActualHeight { get; private set; }
        /// <summary>Attributes written as {Binding ...}, by the member they bind.</summary>
        public Dictionary<string, Binding> Bindings { get; } = new Dictionary<string, Binding>();

        public event SizeChangedEventHandler SizeChanged;

        public object FindName(string name)
        {
            return FindInScope(name);
        }

        internal void Resize(double width, double height)
        {
            ActualWidth = width;
            ActualHeight = height;
            SizeChanged?.Invoke(this, new SizeChangedEventArgs());
        }
    }

    /// <summary>{Binding Path} or {Binding Path, ElementName=Name}.</summary>
    public class Binding
    {
        public string Path { get; set; }
        public string ElementName { get; set; }

        internal static Binding Parse(string text)
        {
            var binding = new Binding();
            foreach (string part in text.Trim('{', '}').Substring("Binding".Length).Split(','))
            {
                string[] pair = part.Trim().Split('=');
                if (pair.Length == 1)
                    binding.Path = pair[0];
                else if (pair[0] == "ElementName")
                    binding.ElementName = pair[1];
                else if (pair[0] == "Path")
                    binding.Path = pair[1];
            }
            return binding;
        }
    }

    /// <summary>Keeps its XAML, so that each item of a list gets its own copy of the elements.</summary>
    public class DataTemplate : DependencyObject
    {
        internal Xml.Linq.XElement Xaml;
        internal object Component;

        public DependencyObject LoadContent()
        {
            return (DependencyObject)XamlLoader.Create(Xaml, Component, new Dictionary<string, object>());
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class SizeChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    /// <summary>The phone prints the box it would show.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("message " + caption + ": " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Threading
{
    /// <summary>The UI thread's queue; the phone runs what was queued once a frame.</summary>
    public class Dispatcher
    {
        internal static readonly Dispatcher Current = new Dispatcher();
        private readonly Queue<Action> queue = new Queue<Action>();

        public void BeginInvoke(Action a)
        {
            lock (queue)
                queue.Enqueue(a);
        }

        internal void Clear()
        {
            lock (queue)
                queue.Clear();
        }

        internal void RunQueued()
        {
            while (true)
            {
                Action a;
                lock (queue)
                {
                    if (queue.Count == 0)
                        return;
                    a = queue.Dequeue();
                }
                a();
            }
        }
    }
}
