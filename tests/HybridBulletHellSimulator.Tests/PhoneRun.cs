using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework.Audio;
using Phone;

namespace HybridBulletHellSimulator.Tests
{
    /// <summary>
    /// Runs the phone over a script of its commands and returns what it printed, one line each. An
    /// Action in the script runs on the game's thread when the phone reaches its place.
    /// </summary>
    internal static class PhoneRun
    {
        public static List<string> Run(params object[] script)
        {
            foreach (string saved in new[] { "leaderboards.json", "IsolatedStorageSettings.json" })
                File.Delete(Path.Combine(AppContext.BaseDirectory, saved));
            return Continue(script);
        }

        /// <summary>Another launch of the app, with what the last one saved.</summary>
        public static List<string> Continue(params object[] script)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                using (var phone = new PhoneHost(new Script(script), false) { IsFixedTimeStep = false })
                {
                    while (!phone.Closed)
                        phone.RunOneFrame();
                }
            }
            finally
            {
                Console.SetOut(console);
                AudioClosed();
            }
            return output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToList();
        }

        /// <summary>
        /// MonoGame's OpenAL context goes with the game that opened it, but its sound system stays
        /// marked as open; marking it closed lets the next game in this process open it again.
        /// </summary>
        public static void AudioClosed()
        {
            FieldInfo state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
        }

        /// <summary>Real time for what answers off the game's thread, whose frames run faster than that here.</summary>
        public static Action RealTime(double seconds)
        {
            return () => Thread.Sleep(TimeSpan.FromSeconds(seconds));
        }

        public static PhoneApplicationPage Page
        {
            get { return (PhoneApplicationPage)((App)Application.Current).RootFrame.Content; }
        }

        private class Script : TextReader
        {
            private readonly Queue<object> items;

            public Script(object[] items)
            {
                this.items = new Queue<object>(items);
            }

            public override string ReadLine()
            {
                while (items.Count > 0)
                {
                    object item = items.Dequeue();
                    if (item is Action action)
                        action();
                    else
                        return (string)item;
                }
                return null;
            }
        }
    }
}
