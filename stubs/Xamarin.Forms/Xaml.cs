// Stand-in for the XAML loader of Xamarin.Forms: builds the objects of a class's embedded XAML onto it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions
    {
        Compile = 2
    }

    public class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is dropped; the Xamarin.Forms attribute keeps it in its
        /// XamlCompilationOptions property.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }

    class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

        readonly Element root;
        readonly List<ResourceDictionary> dictionaries = new List<ResourceDictionary>();

        XamlLoader(Element root) => this.root = root;

        public static void Load(Element root)
        {
            var name = root.GetType().Name + ".xaml";
            using (var stream = root.GetType().Assembly.GetManifestResourceStream(name) ?? throw new XamlParseException("No embedded " + name))
                new XamlLoader(root).Fill(root, XElement.Load(stream));
        }

        object Create(XElement element)
        {
            var type = TypeOf(element.Name.NamespaceName, element.Name.LocalName);
            if (!element.HasElements && element.Value.Trim() != "")
                return Activator.CreateInstance(type, element.Value.Trim());
            var value = Activator.CreateInstance(type);
            if (value is ResourceDictionary dictionary)
                dictionaries.Add(dictionary);
            Fill(value, element);
            return value;
        }

        void Fill(object target, XElement element)
        {
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace == XNamespace.None))
            {
                var name = attribute.Name.LocalName.Split('.');
                var handler = target.GetType().GetEvent(name[0]);
                if (handler != null)
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, attribute.Value));
                else if (name.Length == 2)
                    (TypeOf(element.GetDefaultNamespace().NamespaceName, name[0]).GetMethod("Set" + name[1]) ?? throw new XamlParseException("No attached property " + attribute.Name))
                        .Invoke(null, new[] { target, Value(element, attribute.Value) });
                else
                    Set(target, name[0], Value(element, attribute.Value));
            }
            foreach (var child in element.Elements())
            {
                var name = child.Name.LocalName.Split('.');
                if (name.Length == 2)
                    foreach (var item in child.Elements())
                        Set(target, name[1], Create(item));
                else if (target is ResourceDictionary dictionary)
                    dictionary.Add((string)child.Attribute(X + "Key") ?? (string)child.Attribute("TargetType"), Create(child));
                else
                    Set(target, new[] { "Content", "Children", "Spans", "Setters" }.First(n => target.GetType().GetProperty(n) != null), Create(child));
            }
        }

        static void Set(object target, string name, object value)
        {
            var property = target.GetType().GetProperty(name) ?? throw new XamlParseException($"No property {name} in {target.GetType().Name}");
            if (property.GetValue(target) is IList list)
                list.Add(value);
            else
                property.SetValue(target, value);
        }

        object Value(XElement element, string text)
        {
            // Plain attribute text is stored as a string, with no type converter, whereas
            // Xamarin.Forms converts it to the property's type, such as a font size name to a
            // double.
            if (!text.StartsWith("{"))
                return text;
            var markup = text.Trim('{', '}').Split(' ');
            // Only StaticResource and x:Static are understood; any other markup, such as Binding,
            // throws here, unlike Xamarin.Forms.
            if (markup[0] == "StaticResource")
            {
                // Looks first in the dictionaries created so far in this load, in creation order,
                // then in the application's resources, rather than walking the element's parents
                // as Xamarin.Forms does.
                var found = dictionaries.Append(Application.Current?.Resources).FirstOrDefault(d => d != null && d.ContainsKey(markup[1]));
                return found != null ? found[markup[1]] : throw new XamlParseException("No resource " + markup[1]);
            }
            if (markup[0] == "x:Static")
            {
                var prefixed = markup[1].Split(':');
                var dot = prefixed[1].LastIndexOf('.');
                var type = TypeOf(element.GetNamespaceOfPrefix(prefixed[0]).NamespaceName, prefixed[1].Substring(0, dot));
                var member = type.GetProperty(prefixed[1].Substring(dot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                return member != null ? member.GetValue(null) : throw new XamlParseException("No static member " + markup[1]);
            }
            throw new XamlParseException("Unknown markup " + text);
        }

        Type TypeOf(string xmlns, string name)
        {
            var assembly = typeof(Element).Assembly;
            var clrNamespace = "Xamarin.Forms";
            if (xmlns.StartsWith("clr-namespace:"))
            {
                var parts = xmlns.Substring("clr-namespace:".Length).Split(new[] { ";assembly=" }, StringSplitOptions.None);
                clrNamespace = parts[0];
                assembly = parts.Length > 1 ? Assembly.Load(parts[1]) : root.GetType().Assembly;
            }
            return assembly.GetType(clrNamespace + "." + name) ?? throw new XamlParseException($"No type {name} in {xmlns}");
        }
    }
}
