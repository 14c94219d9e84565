// The phone, which doesn't exist here: a short MonoGame program (480x800 window) that does the host's
// part and no more. It starts the app on the page that Properties/WMAppManifest.xml names, runs the
// dispatcher, storyboards and GameTimers every frame, turns the held left mouse button into a finger
// and runs the commands it reads, one a line (see README.md). It prints what the phone would show
// outside the page.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using System.Xml.Linq;
using HybridBulletHellSimulator;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Phone
{
    public class PhoneHost : Game
    {
        /// <summary>
        /// Every frame steps the dispatcher, storyboards and GameTimers by this fixed 1/60 s and
        /// ignores the gameTime MonoGame passes in, so the app's clock counts frames run rather
        /// than wall-clock time as it would on the phone.
        /// </summary>
        private static readonly TimeSpan FrameTime = TimeSpan.FromSeconds(1 / 60.0);
        /// <summary>
        /// Touches come from MonoGame's non-public TouchPanel.AddEvent, called by reflection with a
        /// touch id, state and position, in place of a touchscreen's own touch events.
        /// </summary>
        private static readonly MethodInfo AddTouchEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.NonPublic | BindingFlags.Static, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });

        private readonly TextReader input;
        private readonly BlockingCollection<string> typed;
        private readonly Queue<(TouchLocationState state, Vector2 position)> drag = new Queue<(TouchLocationState, Vector2)>();
        private App app;
        private TimeSpan totalTime;
        private int waitFrames;
        private bool deactivated;
        private bool mouseDown;

        /// <summary>Set when the app has closed.</summary>
        public bool Closed { get; private set; }

        public static void Main()
        {
            // A script on standard input is read line by line as the frames need it; typed commands
            // are read ahead, so that the frames run on while none has come.
            using (var phone = new PhoneHost(Console.In, !Console.IsInputRedirected))
                phone.Run();
        }

        public PhoneHost(TextReader input, bool readAhead)
        {
            new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 480, PreferredBackBufferHeight = 800 };
            IsMouseVisible = true;
            this.input = input;
            if (!readAhead)
                return;
            typed = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                    typed.Add(line);
                typed.CompleteAdding();
            }) { IsBackground = true }.Start();
        }

        protected override void Initialize()
        {
            base.Initialize();
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            PhoneState.Reset();

            app = new App();
            SharedGraphicsDeviceManager.Current.GraphicsDevice = GraphicsDevice;
            app.RootFrame.Navigated += RootFrame_Navigated;
            PhoneApplicationService.Current.RaiseLaunching();

            string startPage = (string)XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties/WMAppManifest.xml"))
                .Descendants("DefaultTask").First().Attribute("NavigationPage");
            app.RootFrame.Navigate(new Uri("/" + startPage, UriKind.Relative));
        }

        private void RootFrame_Navigated(object sender, NavigationEventArgs e)
        {
            Console.WriteLine("page " + e.Uri);
            // Laid out at the screen's size before the page's first Draw.
            var page = (PhoneApplicationPage)e.Content;
            (page.Content as FrameworkElement)?.Resize(480, 800);
            page.Resize(480, 800);
        }

        protected override void Update(GameTime gameTime)
        {
            RunCommand();
            if (!deactivated && !Closed)
            {
                System.Windows.Threading.Dispatcher.Current.RunQueued();
                Storyboard.Tick(FrameTime);
                Touch();
                totalTime += FrameTime;
                GameTimer.RaiseUpdate(new GameTimerEventArgs(totalTime, FrameTime));
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            if (!deactivated && !Closed)
                GameTimer.RaiseDraw(new GameTimerEventArgs(totalTime, FrameTime));
            base.Draw(gameTime);
        }

        private void Close()
        {
            PhoneApplicationService.Current.RaiseClosing();
            Closed = true;
            Exit();
        }

        private void RunCommand()
        {
            if (Closed || drag.Count > 0)
                return;
            if (waitFrames > 0)
            {
                waitFrames--;
                return;
            }
            string line = null;
            if (typed == null)
                line = input.ReadLine();
            else if (!typed.TryTake(out line) && !typed.IsCompleted)
                return;
            if (line == null)
            {
                Close();
                return;
            }

            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string argument = words.Length > 1 ? words[1] : null;
            var page = (PhoneApplicationPage)app.RootFrame.Content;
            switch (words[0])
            {
                case "tap":
                    Tap(page, argument);
                    break;
                case "back":
                    if (!app.RootFrame.BackKey())
                        Close();
                    break;
                case "type":
                    Guide.AnswerKeyboard(argument);
                    break;
                case "drag":
                    float[] n = argument.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    drag.Enqueue((TouchLocationState.Pressed, new Vector2(n[0], n[1])));
                    for (int i = 1; i <= 10; i++)
                        drag.Enqueue((TouchLocationState.Moved, new Vector2(n[0] + n[2] * i / 10, n[1] + n[3] * i / 10)));
                    drag.Enqueue((TouchLocationState.Released, new Vector2(n[0] + n[2], n[1] + n[3])));
                    break;
                case "deactivate":
                    // Deactivation raises only the page's OnNavigatedFrom and the service's
                    // Deactivated event; the app's objects stay alive, and frames stop ticking
                    // until "activate". This matches a phone that keeps the app in memory, not one
                    // that tombstones it.
                    page.OnNavigatedFrom(new NavigationEventArgs(null, new Uri("app://external/")));
                    PhoneApplicationService.Current.RaiseDeactivated();
                    deactivated = true;
                    break;
                case "activate":
                    deactivated = false;
                    PhoneApplicationService.Current.RaiseActivated();
                    page.OnNavigatedTo(new NavigationEventArgs(page, page.Uri));
                    break;
                case "wait":
                    waitFrames = (int)Math.Round(double.Parse(argument, CultureInfo.InvariantCulture) / FrameTime.TotalSeconds);
                    break;
                case "show":
                    foreach (var shown in Shown(page, null, null, true))
                    {
                        string text = TextOf(shown.element, shown.context);
                        if (!string.IsNullOrEmpty(text))
                            Console.WriteLine(text);
                    }
                    break;
                default:
                    Console.Error.WriteLine("unknown command: " + line);
                    break;
            }
        }

        /// <summary>A finger: a drag's next step, else the left mouse button held in the window.</summary>
        private void Touch()
        {
            if (drag.Count > 0)
            {
                var step = drag.Dequeue();
                AddTouchEvent.Invoke(null, new object[] { 1, step.state, step.position });
                return;
            }
            MouseState mouse = Mouse.GetState();
            bool down = IsActive && mouse.LeftButton == ButtonState.Pressed;
            if (down || mouseDown)
            {
                var state = !mouseDown ? TouchLocationState.Pressed : down ? TouchLocationState.Moved : TouchLocationState.Released;
                AddTouchEvent.Invoke(null, new object[] { 2, state, mouse.Position.ToVector2() });
            }
            mouseDown = down;
        }

        private static void Tap(PhoneApplicationPage page, string name)
        {
            var found = Shown(page, null, null, true).FirstOrDefault(s => s.hittable && (s.element as FrameworkElement)?.Name == name);
            switch (found.element)
            {
                case Button button:
                    // A tap goes straight to the element found by name: Click for a button, or
                    // SelectedItem for a pivot item. Otherwise it raises MouseLeftButtonUp with no
                    // touch down first, and no hit test by position as a finger on the phone would
                    // get.
                    button.RaiseClick();
                    break;
                case PivotItem item:
                    ((Pivot)found.parent).SelectedItem = item;
                    break;
                case UIElement element:
                    element.RaiseMouseLeftButtonUp();
                    break;
                default:
                    Console.Error.WriteLine("tap: nothing shown is named " + name);
                    break;
            }
        }

        /// <summary>
        /// Each element the page shows, depth first, with its parent, its data context and whether a
        /// finger reaches it; Collapsed or fully transparent elements hide all that is in them.
        /// </summary>
        private static IEnumerable<(object element, object parent, object context, bool hittable)> Shown(object element, object parent, object context, bool hittable)
        {
            var ui = element as UIElement;
            if (ui != null && (ui.Visibility == Visibility.Collapsed || ui.Opacity == 0))
                yield break;
            hittable &= ui == null || ui.IsHitTestVisible;
            context = (element as FrameworkElement)?.DataContext ?? context;
            yield return (element, parent, context, hittable);

            IEnumerable children = null;
            if (element is Panel panel)
                children = panel.Children;
            else if (element is UserControl control)
                children = new[] { control.Content };
            else if (element is Pivot pivot)
                children = pivot.Items;
            else if (element is ContentControl content && content.Content is UIElement && (!(parent is Pivot p) || p.SelectedItem == element))
                children = new[] { content.Content };
            else if (element is ListBox list && list.ItemsSource != null)
                children = list.ItemsSource.Cast<object>().Select(item =>
                {
                    var row = (FrameworkElement)list.ItemTemplate.LoadContent();
                    row.DataContext = item;
                    return row;
                }).ToList();
            if (children == null)
                yield break;
            foreach (object child in children)
                foreach (var shown in Shown(child, element, context, hittable))
                    yield return shown;
        }

        private static string TextOf(object element, object context)
        {
            if (element is ContentControl content && element is Button)
                return content.Content as string;
            var text = element as TextBlock;
            if (text == null)
                return null;
            Binding binding;
            if (!text.Bindings.TryGetValue("Text", out binding))
                return text.Text;
            object source = binding.ElementName != null ? text.FindName(binding.ElementName) : context;
            return source?.GetType().GetProperty(binding.Path)?.GetValue(source)?.ToString();
        }
    }
}
