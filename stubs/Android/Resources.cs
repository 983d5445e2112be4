// Stand-in phone (not part of Android): reads the app's resources, Resources/layout, menu and
// values, with ids and names through the app's Resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace StandIn
{
    public class ResourceTable
    {
        private readonly Type _resource;
        private readonly string _folder;
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();
        private readonly Dictionary<string, int> _colors = new Dictionary<string, int>();

        public ResourceTable(Type resource, string folder)
        {
            _resource = resource;
            _folder = folder;
            foreach (var file in Directory.GetFiles(Path.Combine(folder, "values"), "*.xml"))
            {
                foreach (var element in XDocument.Load(file).Root.Elements())
                {
                    var name = (string)element.Attribute("name");
                    if (element.Name.LocalName == "string")
                        _strings[name] = element.Value;
                    if (element.Name.LocalName == "color")
                        _colors[name] = ParseColor(element.Value.Trim());
                }
            }
        }

        /// <summary>
        /// The value of a constant of the nested class kind (Id, Layout, Color, ...) of Resource.
        /// </summary>
        public int Value(string kind, string name)
        {
            var field = _resource.GetNestedType(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
                throw new InvalidOperationException($"Resource.{kind}.{name} is not in the app's Resource class.");
            return (int)field.GetValue(null);
        }

        public string NameOf(string kind, int value)
            => _resource.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == value)?.Name;

        /// <summary>
        /// The id a layout names, @+id/NAME or @id/NAME; 0 for none.
        /// </summary>
        public int IdOf(string reference) => string.IsNullOrEmpty(reference) ? 0 : Value("Id", reference.Substring(reference.IndexOf('/') + 1));

        /// <summary>
        /// A text as given, or the string a @string/NAME reference names.
        /// </summary>
        public string Text(string value)
            => value != null && value.StartsWith("@string/") ? _strings[value.Substring(8)] : value;

        public int Color(int id) => _colors[NameOf("Color", id) ?? throw new InvalidOperationException($"No colour {id}.")];

        public XElement Load(string kind, int id)
        {
            var name = NameOf(char.ToUpper(kind[0]) + kind.Substring(1), id) ?? throw new InvalidOperationException($"No {kind} {id}.");
            return XDocument.Load(Path.Combine(_folder, kind, name + ".xml")).Root;
        }

        /// <summary>
        /// Builds the views of a layout, each through its (Context, IAttributeSet) constructor:
        /// framework widgets by their short name, other classes by their full name.
        /// </summary>
        public View Inflate(Context context, int layoutId) => Create(context, Load("layout", layoutId));

        private View Create(Context context, XElement element)
        {
            if (element.Name.LocalName == "include")
            {
                var layout = (string)element.Attribute("layout");
                return Create(context, Load("layout", Value("Layout", layout.Substring(layout.IndexOf('/') + 1))));
            }
            var type = ViewType(element.Name.LocalName);
            View view;
            try
            {
                view = (View)Activator.CreateInstance(type, context, new AttributeSet(element));
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            foreach (var child in element.Elements())
                view.Children.Add(Create(context, child));
            return view;
        }

        private static Type ViewType(string name)
        {
            if (!name.Contains("."))
                name = (name == "View" || name == "ViewGroup" ? "Android.Views." : "Android.Widget.") + name;
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)))
                .FirstOrDefault(t => t != null);
            return type ?? throw new InvalidOperationException("Binary XML file: Error inflating class " + name);
        }

        private static int ParseColor(string text)
        {
            var hex = text.TrimStart('#');
            if (hex.Length == 6)
                hex = "FF" + hex;
            return unchecked((int)Convert.ToUInt32(hex, 16));
        }

        private class AttributeSet : IAttributeSet
        {
            private readonly XElement _element;

            public AttributeSet(XElement element)
            {
                _element = element;
            }

            public string GetAttributeValue(string name) => _element.Value(name);
        }
    }

    public static class XmlExtensions
    {
        /// <summary>
        /// An attribute of the element by its name in any namespace (android:id, local:MvxBind).
        /// </summary>
        public static string Value(this XElement element, string name)
            => (string)element.Attributes().FirstOrDefault(a => a.Name.LocalName == name);
    }
}
