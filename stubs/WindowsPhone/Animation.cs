// Stand-in for Silverlight's storyboards and visual states (System.Windows.Media.Animation,
// VisualStateManager): Begin applies each animation's final value and Stop undoes it; Completed comes
// once the storyboard's duration has passed in the phone's frames, never for RepeatBehavior Forever.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Markup;

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        public TimeSpan Duration { get; set; }

        internal virtual TimeSpan Length
        {
            get { return Duration; }
        }

        internal virtual object FinalValue
        {
            get { return null; }
        }
    }

    [ContentProperty("Children")]
    public class Storyboard : Timeline
    {
        internal static readonly List<Storyboard> Running = new List<Storyboard>();

        private readonly List<Action> undo = new List<Action>();
        private TimeSpan elapsed;
        private bool completed;

        public IList<Timeline> Children { get; } = new List<Timeline>();
        /// <summary>
        /// Held as text, and only "Forever" is acted on. Any other value, for example "3x",
        /// completes after one pass, where Silverlight's RepeatBehavior struct would repeat it
        /// three times.
        /// </summary>
        public string RepeatBehavior { get; set; }

        public event EventHandler Completed;

        internal override TimeSpan Length
        {
            get
            {
                TimeSpan length = TimeSpan.Zero;
                foreach (Timeline t in Children)
                    if (t.Length > length)
                        length = t.Length;
                return length;
            }
        }

        public void Begin()
        {
            Stop();
            foreach (Timeline t in Children)
            {
                object target = t.FindInScope((string)t.GetAttached("Storyboard.TargetName"));
                string property = ((string)t.GetAttached("Storyboard.TargetProperty")).Trim('(', ')');
                PropertyInfo p = target.GetType().GetProperty(property.Substring(property.LastIndexOf('.') + 1));
                object old = p.GetValue(target);
                undo.Add(() => p.SetValue(target, old));
                // Unlike Silverlight, which interpolates each animation over its duration, the
                // final value is set at once here; only Completed waits for Length to pass in
                // Tick.
                p.SetValue(target, t.FinalValue);
            }
            elapsed = TimeSpan.Zero;
            completed = false;
            Running.Add(this);
        }

        public void Stop()
        {
            Running.Remove(this);
            for (int i = undo.Count - 1; i >= 0; i--)
                undo[i]();
            undo.Clear();
        }

        internal static void Tick(TimeSpan elapsedTime)
        {
            foreach (Storyboard sb in Running.ToArray())
            {
                if (sb.completed || sb.RepeatBehavior == "Forever")
                    continue;
                sb.elapsed += elapsedTime;
                if (sb.elapsed >= sb.Length)
                {
                    sb.completed = true;
                    sb.Completed?.Invoke(sb, EventArgs.Empty);
                }
            }
        }
    }

    public class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }

        internal override object FinalValue
        {
            get { return To ?? From; }
        }
    }

    [ContentProperty("KeyFrames")]
    public class ObjectAnimationUsingKeyFrames : Timeline
    {
        public IList<DiscreteObjectKeyFrame> KeyFrames { get; } = new List<DiscreteObjectKeyFrame>();

        internal override TimeSpan Length
        {
            get { return KeyFrames.Count == 0 ? TimeSpan.Zero : KeyFrames[KeyFrames.Count - 1].KeyTime; }
        }

        internal override object FinalValue
        {
            get { return KeyFrames[KeyFrames.Count - 1].Value; }
        }
    }

    public class DiscreteObjectKeyFrame : DependencyObject
    {
        public TimeSpan KeyTime { get; set; }
        public object Value { get; set; }
    }
}

namespace System.Windows
{
    using System.Windows.Media.Animation;

    [ContentProperty("States")]
    public class VisualStateGroup : DependencyObject
    {
        public string Name { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
        public VisualState CurrentState { get; private set; }

        internal void GoTo(VisualState state)
        {
            if (CurrentState == state)
                return;
            CurrentState?.Storyboard?.Stop();
            CurrentState = state;
            state.Storyboard?.Begin();
        }
    }

    [ContentProperty("Storyboard")]
    public class VisualState : DependencyObject
    {
        public string Name { get; set; }
        public Storyboard Storyboard { get; set; }
    }

    public static class VisualStateManager
    {
        /// <summary>
        /// The states are those of the control's root element; the group's previous state is undone.
        /// </summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            DependencyObject root = (control as UserControl)?.Content ?? (DependencyObject)control;
            var groups = root.GetAttached("VisualStateManager.VisualStateGroups") as IList;
            if (groups == null)
                return false;
            foreach (VisualStateGroup group in groups)
            {
                foreach (VisualState state in group.States)
                {
                    if (state.Name == stateName)
                    {
                        group.GoTo(state);
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
