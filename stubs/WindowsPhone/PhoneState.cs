// Stand-in for the phone's process boundary: each launch of the app starts with none of the last
// launch's timers, storyboards, queued work, open keyboard or loaded settings.
using System.IO.IsolatedStorage;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace System.Windows
{
    internal static class PhoneState
    {
        internal static void Reset()
        {
            GameTimer.Started.Clear();
            Storyboard.Running.Clear();
            Guide.AnswerKeyboard(null);
            Dispatcher.Current.Clear();
            IsolatedStorageSettings.Loaded = null;
        }
    }
}
