// Stand-in for Silverlight's controls and shapes (System.Windows.Controls, System.Windows.Shapes): the
// members that the project's code and XAML use. ContentProperty names where child elements go.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows.Markup
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ContentPropertyAttribute : Attribute
    {
        public string Name { get; }

        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class HyperlinkButton : Button
    {
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public IList<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// Unlike Silverlight's ListBox, which is a Selector with SelectedItem and item containers,
    /// this one only holds ItemsSource and ItemTemplate.
    /// </summary>
    public class ListBox : Control
    {
        public IEnumerable ItemsSource { get; set; }
        public DataTemplate ItemTemplate { get; set; }
    }

    public class Slider : Control
    {
        public double Value { get; set; }
    }
}

namespace System.Windows.Shapes
{
    public class Ellipse : FrameworkElement
    {
    }

    public class Path : FrameworkElement
    {
    }
}
