// Stand-in for Silverlight's XAML parser, behind Application.LoadComponent: elements become stand-in
// objects (found by namespace, whatever assembly the xmlns names), attributes set the members that
// exist and skip the rest, event attributes hook the component's methods, x:Name fills the name
// scope, and property elements and attached properties are kept for the stand-ins that read them.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Interactivity;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly string[] PresentationNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media.Animation"
        };

        public static void Load(object component, XElement root)
        {
            Fill(component, root, component, new Dictionary<string, object>());
        }

        /// <summary>Builds the object of an element, or null when no stand-in type has its name.</summary>
        public static object Create(XElement element, object component, Dictionary<string, object> scope)
        {
            Type type = Resolve(element.Name);
            if (type == null)
                return null;
            if (type.IsEnum)
                return Enum.Parse(type, element.Value.Trim());
            object o = Activator.CreateInstance(type);
            Fill(o, element, component, scope);
            return o;
        }

        private static Type Resolve(XName name)
        {
            string ns = name.NamespaceName;
            IEnumerable<string> candidates = ns.StartsWith("clr-namespace:")
                ? new[] { ns.Substring("clr-namespace:".Length).Split(';')[0] }
                : PresentationNamespaces;
            foreach (string candidate in candidates)
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(candidate + "." + name.LocalName);
                    if (type != null)
                        return type;
                }
            return null;
        }

        private static void Fill(object o, XElement element, object component, Dictionary<string, object> scope)
        {
            var d = o as DependencyObject;
            if (d != null && d.NameScope == null)
                d.NameScope = scope;
            if (o is DataTemplate template)
            {
                template.Xaml = element.Elements().FirstOrDefault();
                template.Component = component;
                return;
            }

            foreach (XAttribute a in element.Attributes())
            {
                if (a.IsNamespaceDeclaration)
                    continue;
                if (a.Name.NamespaceName == XamlNamespace)
                {
                    if (a.Name.LocalName == "Name")
                    {
                        scope[a.Value] = o;
                        SetMember(o, "Name", a.Value, component);
                    }
                    continue;
                }
                if (a.Name.LocalName.Contains("."))
                    d?.Attached[a.Name.LocalName] = a.Value;
                else
                    SetMember(o, a.Name.LocalName, a.Value, component);
            }

            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                int dot = name.IndexOf('.');
                if (dot < 0)
                {
                    object value = Create(child, component, scope);
                    var content = o.GetType().GetCustomAttribute<ContentPropertyAttribute>();
                    if (value != null && content != null)
                        AddOrSet(o, o.GetType().GetProperty(content.Name), new List<object> { value });
                    continue;
                }

                var values = child.Elements().Select(e => Create(e, component, scope)).Where(v => v != null).ToList();
                PropertyInfo p = o.GetType().GetProperty(name.Substring(dot + 1));
                if (p != null)
                    AddOrSet(o, p, values);
                else if (d != null)
                    d.Attached[name] = values;
                foreach (EventTrigger trigger in values.OfType<EventTrigger>())
                    trigger.Attach(o, component);
            }
        }

        private static void AddOrSet(object o, PropertyInfo p, List<object> values)
        {
            if (values.Count == 0)
                return;
            if (p.GetValue(o) is IList list && !p.PropertyType.IsInstanceOfType(values[0]))
            {
                foreach (object v in values)
                    list.Add(v);
            }
            else if (p.CanWrite)
            {
                p.SetValue(o, values[0]);
            }
        }

        private static void SetMember(object o, string name, string text, object component)
        {
            EventInfo ev = o.GetType().GetEvent(name);
            if (ev != null)
            {
                MethodInfo handler = component.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, component, handler));
                return;
            }
            PropertyInfo p = o.GetType().GetProperty(name);
            if (p == null || !p.CanWrite)
                return;
            // Only {Binding ...} is read as markup in this stub. Any other {...} text, such as a
            // resource lookup, is set as plain text on a string or object property and fails to
            // convert for a number, bool or enum, where Silverlight would resolve the extension.
            if (text.StartsWith("{Binding"))
            {
                if (o is FrameworkElement fe)
                    fe.Bindings[name] = Binding.Parse(text);
                return;
            }
            Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            object value = null;
            // Only these types are converted. A property of any other type, such as a brush or a
            // thickness, silently keeps its value, where Silverlight's type converters would parse
            // the text.
            if (type == typeof(string) || type == typeof(object))
                value = text;
            else if (type.IsEnum)
                value = Enum.Parse(type, text);
            else if (type == typeof(TimeSpan))
                value = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
            else if (type == typeof(double) || type == typeof(bool) || type == typeof(int))
                value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            if (value != null)
                p.SetValue(o, value);
        }
    }
}
