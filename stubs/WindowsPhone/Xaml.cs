// Stand-in for the phone platform: the XAML reader behind Application.LoadComponent. It builds
// just what the app's XAML holds: elements, properties, events, property elements and content.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        const string mc_strPresentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        internal static readonly XNamespace ms_xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// "/Tallarel;component/App.xaml" is the resource App.xaml of the assembly Tallarel.
        /// </summary>
        public static void load(object _component, Uri _uri)
        {
            string[] parts = _uri.OriginalString.TrimStart('/').Split(";component/");
            // The platform reads "/Assembly;component/Path" from the assembly's compiled
            // resources; this stub looks for an embedded manifest resource named by the part after
            // ";component/" in the loaded assembly whose name comes before it.
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(_a => _a.GetName().Name == parts[0]);
            XElement root = read(assembly, parts[1]);
            if (root == null)
            {
                throw new IOException("No XAML resource " + _uri);
            }

            Dictionary<string, object> names = new Dictionary<string, object>();
            _fill(_component, root, _component, names);
            if (_component is FrameworkElement element)
            {
                element.m_names = names;
            }
        }

        public static XElement read(Assembly _assembly, string _strName)
        {
            using (Stream stream = _assembly.GetManifestResourceStream(_strName))
            {
                return stream == null ? null : XElement.Load(stream);
            }
        }

        static void _fill(object _target, XElement _element, object _component, Dictionary<string, object> _names)
        {
            foreach (XAttribute attribute in _element.Attributes().Where(_a => !_a.IsNamespaceDeclaration))
            {
                string strName = attribute.Name.LocalName;
                EventInfo eventInfo = _target.GetType().GetEvent(strName);
                if (attribute.Name.Namespace == ms_xaml)
                {
                    if (strName == "Name")
                    {
                        _names[attribute.Value] = _target;
                    }
                }
                else if (eventInfo != null)
                {
                    // An event is bound to the component's method of that name.
                    MethodInfo method = _component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new MissingMethodException(_component.GetType().Name, attribute.Value);
                    eventInfo.AddEventHandler(_target, Delegate.CreateDelegate(eventInfo.EventHandlerType, _component, method));
                }
                else
                {
                    PropertyInfo property = _property(_target, strName);
                    Type type = property.PropertyType;
                    // Attribute values go through Convert.ChangeType or Enum.Parse as plain text
                    // only. Markup extensions such as {StaticResource} or {Binding}, which the
                    // platform's parser evaluates, are not handled by this stub.
                    property.SetValue(_target, type.IsEnum
                        ? Enum.Parse(type, attribute.Value)
                        : Convert.ChangeType(attribute.Value, type, CultureInfo.InvariantCulture));
                }
            }

            foreach (XElement child in _element.Elements())
            {
                // <Application.Resources> is a property element; anything else is content, a
                // panel's children or a page's content.
                int nDot = child.Name.LocalName.IndexOf('.');
                if (nDot >= 0)
                {
                    PropertyInfo property = _property(_target, child.Name.LocalName.Substring(nDot + 1));
                    foreach (XElement item in child.Elements())
                    {
                        _add(_target, property, _create(item, _component, _names));
                    }
                }
                else
                {
                    // The platform picks a type's content property from its
                    // ContentPropertyAttribute; this stub tries a Children property first and
                    // falls back to Content.
                    PropertyInfo property = _target.GetType().GetProperty("Children") ?? _property(_target, "Content");
                    _add(_target, property, _create(child, _component, _names));
                }
            }
        }

        static object _create(XElement _element, object _component, Dictionary<string, object> _names)
        {
            // The presentation namespace holds System.Windows and System.Windows.Controls;
            // "clr-namespace:N;assembly=A" names N.
            string strNamespace = _element.Name.NamespaceName;
            string[] candidates = strNamespace == mc_strPresentation
                ? new[] { "System.Windows.", "System.Windows.Controls." }
                : new[] { strNamespace.Split(';')[0].Replace("clr-namespace:", "") + "." };
            Type type = candidates
                .SelectMany(_n => AppDomain.CurrentDomain.GetAssemblies().Select(_a => _a.GetType(_n + _element.Name.LocalName)))
                .FirstOrDefault(_t => _t != null)
                ?? throw new TypeLoadException("No XAML type " + _element.Name);

            object target = Activator.CreateInstance(type);
            _fill(target, _element, _component, _names);
            return target;
        }

        static PropertyInfo _property(object _target, string _strName)
        {
            return _target.GetType().GetProperty(_strName)
                ?? throw new MissingMemberException(_target.GetType().Name, _strName);
        }

        static void _add(object _target, PropertyInfo _property, object _value)
        {
            if (_property.GetValue(_target) is IList list)
            {
                list.Add(_value);
            }
            else
            {
                _property.SetValue(_target, _value);
            }
        }
    }
}
