// Stand-in for Windows Phone's pages and frame (Microsoft.Phone.Controls.PhoneApplicationPage and
// PhoneApplicationFrame, System.Windows.Navigation): the frame creates a page from its XAML's x:Class,
// keeps a back stack of page objects and calls OnNavigatedTo / OnNavigatedFrom as Silverlight does.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
    public enum NavigationMode
    {
        New,
        Back
    }

    public class NavigationEventArgs : EventArgs
    {
        public object Content { get; }
        public Uri Uri { get; }
        public NavigationMode NavigationMode { get; internal set; }

        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }

    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        /// <summary>
        /// In this stub, navigation has finished by the time this returns, with OnNavigatedFrom,
        /// OnNavigatedTo and Navigated already raised; Silverlight's Navigate returns at once and
        /// navigates asynchronously.
        /// </summary>
        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }
    }
}

namespace Microsoft.Phone.Controls
{
    using System;
    using System.Windows;

    public class PhoneApplicationPage : UserControl
    {
        internal Uri Uri;

        public NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();
        private readonly NavigationService service;

        public event EventHandler<NavigationEventArgs> Navigated;
        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public PhoneApplicationFrame()
        {
            service = new NavigationService(this);
        }

        public bool Navigate(Uri source)
        {
            PhoneApplicationPage page;
            try
            {
                var assembly = Application.Current.GetType().Assembly;
                using (Stream stream = assembly.GetManifestResourceStream(source.OriginalString.TrimStart('/')))
                {
                    string xClass = (string)XElement.Load(stream).Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
                    page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(xClass));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            page.Uri = source;
            var current = Content as PhoneApplicationPage;
            if (current != null)
            {
                current.OnNavigatedFrom(new NavigationEventArgs(page, source));
                backStack.Push(current);
            }
            Show(page);
            return true;
        }

        public void GoBack()
        {
            var current = (PhoneApplicationPage)Content;
            PhoneApplicationPage previous = backStack.Pop();
            current.OnNavigatedFrom(new NavigationEventArgs(previous, previous.Uri) { NavigationMode = NavigationMode.Back });
            Show(previous);
        }

        private void Show(PhoneApplicationPage page)
        {
            page.NavigationService = service;
            Content = page;
            // Here OnNavigatedTo and Navigated always get NavigationMode.New, even for a page
            // shown by GoBack, whereas Silverlight passes NavigationMode.Back for a back
            // navigation.
            page.OnNavigatedTo(new NavigationEventArgs(page, page.Uri));
            Navigated?.Invoke(this, new NavigationEventArgs(page, page.Uri));
        }

        /// <summary>The hardware Back key; false when it leaves the first page, which closes the app.</summary>
        internal bool BackKey()
        {
            var e = new CancelEventArgs();
            ((PhoneApplicationPage)Content).OnBackKeyPress(e);
            if (e.Cancel)
                return true;
            if (backStack.Count == 0)
                return false;
            GoBack();
            return true;
        }
    }
}
