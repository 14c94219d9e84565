// Stand-in for Blend's behaviours (System.Windows.Interactivity and
// Microsoft.Expression.Interactivity.Core): an EventTrigger in Interaction.Triggers runs its actions
// on the element's event; GoToStateAction changes the visual state of the XAML's control.
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public class EventTrigger : DependencyObject
    {
        public string EventName { get; set; }
        public IList<TriggerAction> Actions { get; } = new List<TriggerAction>();

        internal void Attach(object source, object component)
        {
            EventInfo ev = source.GetType().GetEvent(EventName);
            Action<object, EventArgs> fire = (sender, e) =>
            {
                foreach (TriggerAction action in Actions)
                    action.Invoke(component);
            };
            ev.AddEventHandler(source, Delegate.CreateDelegate(ev.EventHandlerType, fire.Target, fire.Method));
        }
    }

    public abstract class TriggerAction : DependencyObject
    {
        internal abstract void Invoke(object component);
    }
}

namespace Microsoft.Expression.Interactivity.Core
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    public class GoToStateAction : TriggerAction
    {
        public string StateName { get; set; }
        public bool UseTransitions { get; set; }

        internal override void Invoke(object component)
        {
            // The state changes on the XAML's component itself. This action has no TargetName, as
            // Blend's does, and UseTransitions has no effect because GoToState ignores it.
            VisualStateManager.GoToState((Control)component, StateName, UseTransitions);
        }
    }
}
