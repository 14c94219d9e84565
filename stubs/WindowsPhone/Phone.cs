// Stand-in for the rest of Windows Phone that the app uses: the Pivot control, the application
// service and its lifecycle events (Microsoft.Phone.Shell), the marketplace and browser tasks, the
// network state and the vibration motor. What the phone would show outside the page is printed.
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Microsoft.Phone.Controls
{
    [ContentProperty("Items")]
    public class Pivot : Control
    {
        private object selectedItem;

        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();

        public event EventHandler<PivotItemEventArgs> LoadingPivotItem;

        public Pivot()
        {
            // The first item is selected, and so loaded, as soon as the pivot has one.
            Items.CollectionChanged += (sender, e) =>
            {
                if (selectedItem == null)
                    SelectedItem = Items[0];
            };
        }

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                LoadingPivotItem?.Invoke(this, new PivotItemEventArgs((PivotItem)value));
            }
        }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }

    public class PivotItemEventArgs : EventArgs
    {
        public PivotItem Item { get; }

        public PivotItemEventArgs(PivotItem item)
        {
            Item = item;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    /// <summary>The lifetime object that the phone raises the app's lifecycle events on.</summary>
    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }

        /// <summary>
        /// Only stored in this stub, where nothing reads it; on the phone, Disabled keeps the
        /// screen from locking while the user is idle.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        public PhoneApplicationService()
        {
            Current = this;
        }

        internal void RaiseLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void RaiseActivated()
        {
            Activated?.Invoke(this, new ActivatedEventArgs());
        }

        internal void RaiseDeactivated()
        {
            Deactivated?.Invoke(this, new DeactivatedEventArgs());
        }

        internal void RaiseClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class MarketplaceDetailTask
    {
        public void Show()
        {
            Console.WriteLine("task marketplace detail");
        }
    }

    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Console.WriteLine("task marketplace review");
        }
    }

    public class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            Console.WriteLine("task browser " + Uri);
        }
    }
}

namespace Microsoft.Phone.Net.NetworkInformation
{
    public static class DeviceNetworkInformation
    {
        public static bool IsNetworkAvailable
        {
            // Always true in this stub, whereas the phone reports whether a network is actually
            // available.
            get { return true; }
        }
    }
}

namespace Microsoft.Devices
{
    public class VibrateController
    {
        public static VibrateController Default { get; } = new VibrateController();

        public void Start(TimeSpan duration)
        {
            Console.WriteLine("vibrate " + (int)duration.TotalMilliseconds);
        }
    }
}
