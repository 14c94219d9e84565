// Stand-in for XNA's phone-only parts that MonoGame lacks: GameTimer (raised by the phone's frame
// loop), SharedGraphicsDeviceManager (hands out the phone window's GraphicsDevice), UIElementRenderer
// (its texture stays blank: nothing of Silverlight is drawn), GraphicsDevice.SetSharingMode and
// GamerServices.Guide (trial state and the on-screen keyboard).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GameTimerEventArgs : EventArgs
    {
        public TimeSpan TotalTime { get; }
        public TimeSpan ElapsedTime { get; }

        public GameTimerEventArgs(TimeSpan totalTime, TimeSpan elapsedTime)
        {
            TotalTime = totalTime;
            ElapsedTime = elapsedTime;
        }
    }

    public class GameTimer
    {
        internal static readonly List<GameTimer> Started = new List<GameTimer>();

        /// <summary>
        /// Only stored in this stub: updates come whenever RaiseUpdate is called, whereas XNA's
        /// GameTimer spaces its Update events by this interval.
        /// </summary>
        public TimeSpan UpdateInterval { get; set; }

        public event EventHandler<EventArgs> FrameAction;
        public event EventHandler<GameTimerEventArgs> Update;
        public event EventHandler<GameTimerEventArgs> Draw;

        public void Start()
        {
            if (!Started.Contains(this))
                Started.Add(this);
        }

        public void Stop()
        {
            Started.Remove(this);
        }

        internal static void RaiseUpdate(GameTimerEventArgs e)
        {
            foreach (GameTimer timer in Started.ToArray())
            {
                if (!Started.Contains(timer))
                    continue;
                timer.FrameAction?.Invoke(timer, EventArgs.Empty);
                timer.Update?.Invoke(timer, e);
            }
        }

        internal static void RaiseDraw(GameTimerEventArgs e)
        {
            foreach (GameTimer timer in Started.ToArray())
            {
                if (Started.Contains(timer))
                    timer.Draw?.Invoke(timer, e);
            }
        }
    }

    public class SharedGraphicsDeviceManager : IGraphicsDeviceService
    {
        public static SharedGraphicsDeviceManager Current { get; private set; }

        public GraphicsDevice GraphicsDevice { get; internal set; }
        public PresentInterval PresentationInterval { get; set; }
        public bool SynchronizeWithVerticalRetrace { get; set; }
        public DepthFormat PreferredDepthStencilFormat { get; set; }

        public event EventHandler<EventArgs> DeviceCreated;
        public event EventHandler<EventArgs> DeviceDisposing;
        public event EventHandler<EventArgs> DeviceReset;
        public event EventHandler<EventArgs> DeviceResetting;

        public SharedGraphicsDeviceManager()
        {
            Current = this;
        }

        /// <summary>
        /// Does nothing in this stub and raises none of the device events, where XNA would apply
        /// the settings to the graphics device.
        /// </summary>
        public void ApplyChanges()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.Graphics
{
    public static class GraphicsDeviceExtensions
    {
        /// <summary>
        /// Empty in this stub; on the phone this switches the device between Silverlight and XNA
        /// rendering.
        /// </summary>
        public static void SetSharingMode(this GraphicsDevice device, bool enabled)
        {
        }
    }

    public class UIElementRenderer
    {
        public Texture2D Texture { get; }

        public UIElementRenderer(UIElement rootElement, int textureWidth, int textureHeight)
        {
            Texture = new Texture2D(SharedGraphicsDeviceManager.Current.GraphicsDevice, textureWidth, textureHeight);
        }

        public void Render()
        {
        }
    }
}

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static KeyboardResult keyboard;

        /// <summary>Not bought: only a test's own call may change it.</summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>True while the on-screen keyboard is open.</summary>
        public static bool IsVisible
        {
            get { return keyboard != null; }
        }

        /// <summary>
        /// In this stub, a second call while the keyboard is open replaces the first request
        /// without completing it, whereas XNA throws GuideAlreadyVisibleException.
        /// </summary>
        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description,
            string defaultText, AsyncCallback callback, object state)
        {
            Console.WriteLine("keyboard " + title + ": " + defaultText);
            keyboard = new KeyboardResult { AsyncState = state, Callback = callback };
            return keyboard;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((KeyboardResult)result).Text;
        }

        /// <summary>The phone's answer to the open keyboard; null cancels it.</summary>
        internal static void AnswerKeyboard(string text)
        {
            KeyboardResult answered = keyboard;
            if (answered == null)
                return;
            keyboard = null;
            answered.Text = text;
            answered.IsCompleted = true;
            answered.Callback?.Invoke(answered);
        }

        private class KeyboardResult : IAsyncResult
        {
            public string Text;
            public AsyncCallback Callback;

            public object AsyncState { get; set; }
            public WaitHandle AsyncWaitHandle { get; } = new ManualResetEvent(true);
            public bool CompletedSynchronously
            {
                get { return false; }
            }
            public bool IsCompleted { get; set; }
        }
    }
}
