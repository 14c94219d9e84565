using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using TeldeVio.Engine;

namespace HybridBulletHellSimulator
{
    public partial class App : Application
    {
        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }
        /// <summary>
        /// XNA Content manager.
        /// </summary>
        public Microsoft.Xna.Framework.Content.ContentManager Content { get; private set; }

        /// <summary>
        /// XNA FrameworkDispatcher timer
        /// </summary>
        public Microsoft.Xna.Framework.GameTimer FrameworkDispatcherTimer { get; private set; }

        /// <summary>
        /// The AppServiceProvider for this application
        /// </summary>
        public AppServiceProvider Services { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();
            // Initialize and setup XNA
            InitializeXnaApplication();

            // Show graphics profiling information while debugging.
            if (Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Don't allow the applicaiton to turn off the screen. 
                // This is required for games that do not use other user
                // interaction to maintain an active UI.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }


        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Navigation failures are swallowed outside the debugger.
            if (Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        #region Phone application initialization
        // avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            // The Navigated handler must be attached only once, so the guard stops a second frame
            // and handler from being created.
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new PhoneApplicationFrame();
            // The root visual is set only after the first navigation, which keeps the splash
            // screen up until the first page can render.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Ensure we don't initialize again
            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
        #endregion

        #region XNA initialization

        private void InitializeXnaApplication()
        {
            // Create the service provider
            Services = new AppServiceProvider();

            // The SharedGraphicsDeviceManager declared in App.xaml is the lifetime object that
            // provides IGraphicsDeviceService. The ContentManager needs it registered before it
            // can load textures.
            foreach (object service in ApplicationLifetimeObjects)
            {
                if (service is Microsoft.Xna.Framework.Graphics.IGraphicsDeviceService)
                    Services.AddService(typeof(Microsoft.Xna.Framework.Graphics.IGraphicsDeviceService), service);
            }

            // Create the content manager
            Content = new Microsoft.Xna.Framework.Content.ContentManager(Services, "Content");

            // Create the dispatcher timer
            FrameworkDispatcherTimer = new Microsoft.Xna.Framework.GameTimer();

            // Hook up a handler to the update event
            FrameworkDispatcherTimer.FrameAction += FrameworkDispatcherFrameAction;

            // Start the timer
            FrameworkDispatcherTimer.Start();
        }

        /// <summary>
        /// Pumping FrameworkDispatcher every frame is required for XNA audio and other framework
        /// services to work inside a Silverlight app.
        /// </summary>
        private void FrameworkDispatcherFrameAction(object sender, EventArgs e)
        {
            Microsoft.Xna.Framework.FrameworkDispatcher.Update();
        }
        #endregion
    }
}
