// Stand-in for Silverlight's XAML parser (System.Windows.Markup.XamlReader, XamlParseException, ContentPropertyAttribute and what Application.LoadComponent runs): builds objects from XAML by reflection.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    /// <summary>
    /// Names the property that an element's XAML content goes to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    public class XamlParseException : Exception
    {
        /// <summary>
        /// This stub has no LineNumber or LinePosition properties, unlike Silverlight's
        /// XamlParseException; the loader puts the position into the message text instead.
        /// </summary>
        public XamlParseException(string message)
            : base(message)
        {
        }

        public XamlParseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public static class XamlReader
    {
        /// <summary>
        /// Builds the object tree of a XAML text (no x:Class: event attributes are not allowed).
        /// </summary>
        public static object Load(string xaml)
        {
            return XamlLoader.Load(xaml);
        }
    }

    /// <summary>
    /// The XAML loader. Elements: the default namespace maps to System.Windows(.Controls, .Shapes,
    /// .Media, ...), "clr-namespace:NS[;assembly=A]" to NS in any loaded assembly (the assembly
    /// name is not trusted). Attributes: x:Name (the root's namescope and Name), events (the root
    /// object's methods), properties and attached properties (text converted to the property's
    /// type), {Binding ...} (Path, Mode, Source, ElementName, RelativeSource, Converter,
    /// ConverterParameter, FallbackValue), {StaticResource key} (the enclosing elements' Resources,
    /// then the Application's; a missing key fails the load), {x:Null}, {x:Type}. Content goes to
    /// the [ContentProperty]; property elements set or fill the property; DataTemplate and
    /// ControlTemplate content is kept unparsed; VisualStateManager.VisualStateGroups records the
    /// groups and state names only (storyboards are skipped); Style setters are skipped. Anything
    /// else unknown (type, member, markup extension) fails the load with XamlParseException.
    /// </summary>
    internal sealed class XamlLoader
    {
        private const string PresentationNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string ClientNamespace = "http://schemas.microsoft.com/client/2007";
        private const string XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string CompatibilityNamespace = "http://schemas.openxmlformats.org/markup-compatibility/2006";

        private static readonly string[] DefaultClrNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows.Shapes",
            "System.Windows.Media", "System.Windows.Media.Imaging", "System.Windows.Documents", "System.Windows.Data",
        };

        private static readonly Dictionary<string, XDocument> Documents = new Dictionary<string, XDocument>();
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        private readonly object root;
        private readonly Dictionary<string, object> scope = new Dictionary<string, object>();
        private readonly List<object> stack;
        private HashSet<XNamespace> ignorable;
        private bool rootMade;

        private XamlLoader(object root, IEnumerable<object> resourceScope)
        {
            this.root = root;
            this.stack = new List<object>(resourceScope ?? new object[0]);
        }

        public static object Load(string xaml)
        {
            XElement element = XElement.Parse(xaml, LoadOptions.SetLineInfo);
            return new XamlLoader(null, null).LoadRoot(element, null);
        }

        public static void LoadComponent(object component, Uri uri)
        {
            new XamlLoader(component, null).LoadRoot(GetDocument(uri).Root, component);
        }

        /// <summary>
        /// The x:Class type of the XAML at a "/Assembly;component/path.xaml" URI.
        /// </summary>
        public static Type GetComponentType(Uri uri)
        {
            XElement rootElement = GetDocument(uri).Root;
            XAttribute typeName = rootElement.Attribute(XName.Get("Class", XamlNamespace));
            Type type = typeName == null ? null : FindType(typeName.Value, ComponentAssembly(uri));
            if (type == null)
            {
                throw new XamlParseException("The XAML at '" + uri + "' names no class that exists (x:Class).");
            }

            return type;
        }

        public static DependencyObject LoadTemplateContent(FrameworkTemplate template)
        {
            return (DependencyObject)new XamlLoader(null, template.ResourceScope).LoadRoot(template.Content, null);
        }

        /// <summary>
        /// Converts a value to the type of the property it is set on: text as XAML reads it, numbers
        /// and enums by value, null as the type's default.
        /// </summary>
        public static object ConvertValue(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }

            if (type.IsInstanceOfType(value))
            {
                return value;
            }

            string text = value as string;
            if (text != null)
            {
                return ConvertText(text, type, null);
            }

            if (type == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            }

            Type target = Nullable.GetUnderlyingType(type) ?? type;
            return target.IsEnum ? Enum.ToObject(target, value) : Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        private static object ConvertText(string text, Type type, XElement context)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(object) || target == typeof(string))
            {
                return text;
            }

            text = text.Trim();
            if (target.IsEnum)
            {
                return Enum.Parse(target, text, true);
            }

            if (target == typeof(double) && string.Equals(text, "Auto", StringComparison.OrdinalIgnoreCase))
            {
                return double.NaN;
            }

            if (target.IsPrimitive || target == typeof(decimal))
            {
                return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
            }

            if (target == typeof(Color))
            {
                return Color.Parse(text);
            }

            if (target == typeof(Brush) || target == typeof(SolidColorBrush))
            {
                return new SolidColorBrush(Color.Parse(text));
            }

            if (target == typeof(Uri))
            {
                return new Uri(text, UriKind.RelativeOrAbsolute);
            }

            if (target.IsAssignableFrom(typeof(BitmapImage)))
            {
                return new BitmapImage(new Uri(text, UriKind.RelativeOrAbsolute));
            }

            if (target == typeof(Type) && context != null)
            {
                return ResolveTypeName(text, context);
            }

            if (target == typeof(Point) || target == typeof(Size))
            {
                double[] n = Array.ConvertAll(text.Split(','), p => double.Parse(p, CultureInfo.InvariantCulture));
                return target == typeof(Point) ? (object)new Point(n[0], n[1]) : new Size(n[0], n[1]);
            }

            MethodInfo parse = target.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            if (parse != null)
            {
                return parse.Invoke(null, new object[] { text });
            }

            throw new FormatException("'" + text + "' cannot be read as " + target.Name + ".");
        }

        private static XDocument GetDocument(Uri uri)
        {
            string key = uri.OriginalString.ToLowerInvariant();
            lock (Documents)
            {
                XDocument document;
                if (!Documents.TryGetValue(key, out document))
                {
                    string path = ComponentPath(uri);
                    Assembly assembly = ComponentAssembly(uri);
                    string name = assembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, path, StringComparison.OrdinalIgnoreCase));
                    if (name == null)
                    {
                        throw new XamlParseException("No XAML resource '" + path + "' in assembly '" + assembly.GetName().Name + "' (" + uri + ").");
                    }

                    using (Stream stream = assembly.GetManifestResourceStream(name))
                    {
                        document = XDocument.Load(stream, LoadOptions.SetLineInfo);
                    }

                    Documents[key] = document;
                }

                return document;
            }
        }

        private static string ComponentPath(Uri uri)
        {
            string text = uri.OriginalString;
            int index = text.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (index < 0)
            {
                throw new XamlParseException("'" + text + "' is not a \"/Assembly;component/path.xaml\" URI.");
            }

            return text.Substring(index + ";component/".Length);
        }

        private static Assembly ComponentAssembly(Uri uri)
        {
            string text = uri.OriginalString;
            string name = text.Substring(0, text.IndexOf(';')).TrimStart('/');
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
            return assembly ?? Assembly.Load(new AssemblyName(name));
        }

        private static Type FindType(string fullName, Assembly preferred)
        {
            lock (Types)
            {
                Type type;
                if (Types.TryGetValue(fullName, out type))
                {
                    return type;
                }

                type = preferred == null ? null : preferred.GetType(fullName);
                for (int pass = 0; type == null && pass < 2; pass++)
                {
                    Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    type = assemblies.Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
                    if (type == null && pass == 0)
                    {
                        LoadReferencedAssemblies(assemblies);
                    }
                }

                if (type != null)
                {
                    Types[fullName] = type;
                }

                return type;
            }
        }

        private static void LoadReferencedAssemblies(Assembly[] loaded)
        {
            var names = new HashSet<string>(loaded.Select(a => a.GetName().Name));
            foreach (AssemblyName reference in loaded.SelectMany(a => a.GetReferencedAssemblies()))
            {
                if (names.Add(reference.Name))
                {
                    try
                    {
                        Assembly.Load(reference);
                    }
                    catch (Exception)
                    {
                        // Not there: its types are not looked for.
                    }
                }
            }
        }

        private static Type ResolveType(XNamespace ns, string name, XElement context)
        {
            string uri = ns.NamespaceName;
            Type type = null;
            // An element with no XML namespace is looked up like the presentation namespace here,
            // whereas Silverlight's XamlReader.Load rejects XAML whose root does not declare the
            // default namespace.
            if (uri.Length == 0 || uri == PresentationNamespace || uri == ClientNamespace)
            {
                lock (Types)
                {
                    if (!Types.TryGetValue("|" + name, out type))
                    {
                        Assembly host = typeof(XamlLoader).Assembly;
                        type = DefaultClrNamespaces.Select(n => host.GetType(n + "." + name)).FirstOrDefault(t => t != null);
                        Types["|" + name] = type;
                    }
                }
            }
            else if (uri == XamlNamespace)
            {
                type = Type.GetType("System." + name);
            }
            else if (uri.StartsWith("clr-namespace:", StringComparison.Ordinal))
            {
                // Everything after the first semicolon, including any assembly= part, is dropped,
                // so a type of that full name in any loaded or referenced assembly matches;
                // Silverlight looks only in the named assembly, or in the XAML's own assembly when
                // none is named.
                string clrNamespace = uri.Substring("clr-namespace:".Length).Split(';')[0].Trim();
                type = FindType(clrNamespace + "." + name, null);
            }

            if (type == null)
            {
                throw Error("Unknown type '" + name + "' in XAML namespace '" + uri + "'", context);
            }

            return type;
        }

        private static Type ResolveTypeName(string qualifiedName, XElement context)
        {
            int colon = qualifiedName.IndexOf(':');
            XNamespace ns = colon < 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(qualifiedName.Substring(0, colon));
            if (ns == null)
            {
                throw Error("Unknown prefix in '" + qualifiedName + "'", context);
            }

            return ResolveType(ns, qualifiedName.Substring(colon + 1), context);
        }

        private static XamlParseException Error(string message, XObject context, Exception inner = null)
        {
            var line = context as IXmlLineInfo;
            if (line != null && line.HasLineInfo())
            {
                message += string.Format(CultureInfo.InvariantCulture, " [Line: {0} Position: {1}]", line.LineNumber, line.LinePosition);
            }

            return new XamlParseException(message, inner);
        }

        private object LoadRoot(XElement element, object component)
        {
            // Designer-only attributes and elements (mc:Ignorable, here or on an enclosing element) are skipped.
            this.ignorable = new HashSet<XNamespace> { "http://schemas.microsoft.com/expression/blend/2008" };
            for (XElement scopeElement = element; scopeElement != null; scopeElement = scopeElement.Parent)
            {
                XAttribute prefixes = scopeElement.Attribute(XName.Get("Ignorable", CompatibilityNamespace));
                foreach (string prefix in prefixes == null ? new string[0] : prefixes.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    XNamespace ns = scopeElement.GetNamespaceOfPrefix(prefix);
                    if (ns != null)
                    {
                        this.ignorable.Add(ns);
                    }
                }
            }

            var rootElement = component as FrameworkElement;
            if (component != null)
            {
                if (rootElement != null)
                {
                    rootElement.NameScope = this.scope;
                }

                this.Fill(element, component);
                return component;
            }

            return this.Create(element);
        }

        private object Create(XElement element)
        {
            Type type = ResolveType(element.Name.Namespace, element.Name.LocalName, element);
            bool hasElements = element.Elements().Any();
            string text = string.Concat(element.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
            if (!hasElements && text.Length > 0 && (type.IsValueType || type == typeof(string) || ContentProperty(type) == null))
            {
                try
                {
                    return ConvertText(text, type, element);
                }
                catch (Exception e)
                {
                    throw Error(e.Message, element, e);
                }
            }

            object instance;
            try
            {
                instance = Activator.CreateInstance(type);
            }
            catch (TargetInvocationException e)
            {
                if (e.InnerException is XamlParseException)
                {
                    throw e.InnerException;
                }

                throw Error("Cannot create '" + type.FullName + "': " + e.InnerException.Message, element, e.InnerException);
            }
            catch (Exception e)
            {
                throw Error("Cannot create '" + type.FullName + "': " + e.Message, element, e);
            }

            var frameworkElement = instance as FrameworkElement;
            if (!this.rootMade && this.root == null && frameworkElement != null)
            {
                frameworkElement.NameScope = this.scope;
            }

            this.rootMade = true;

            var template = instance as FrameworkTemplate;
            if (template != null)
            {
                this.SetAttributes(element, instance);
                template.Content = element.Elements().FirstOrDefault();
                template.ResourceScope = this.stack.ToArray();
                return instance;
            }

            this.Fill(element, instance);
            return instance;
        }

        private void Fill(XElement element, object instance)
        {
            this.stack.Add(instance);
            try
            {
                this.SetAttributes(element, instance);
                if (instance is Style)
                {
                    // A Style's child elements are never read, so a Style loaded here keeps an
                    // empty Setters list, whereas Silverlight fills Style.Setters from them.
                    return;
                }

                string text = string.Concat(element.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
                if (text.Length > 0)
                {
                    this.AddContent(instance, text, element);
                }

                foreach (XElement child in element.Elements())
                {
                    if (child.Name.LocalName.Contains("."))
                    {
                        this.SetPropertyElement(child, instance);
                    }
                    else if (!this.ignorable.Contains(child.Name.Namespace))
                    {
                        this.AddContent(instance, this.Create(child), child);
                    }
                }
            }
            finally
            {
                this.stack.RemoveAt(this.stack.Count - 1);
            }
        }

        private void SetAttributes(XElement element, object instance)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                XNamespace ns = attribute.Name.Namespace;
                string name = attribute.Name.LocalName;
                if (attribute.IsNamespaceDeclaration || ns == CompatibilityNamespace || this.ignorable.Contains(ns))
                {
                    continue;
                }

                try
                {
                    if (ns == XamlNamespace)
                    {
                        if (name == "Name")
                        {
                            this.RegisterName(attribute.Value, instance, element);
                        }

                        continue;
                    }

                    if (name.Contains("."))
                    {
                        Type owner = ResolveType(ns == XNamespace.None ? element.GetDefaultNamespace() : ns, name.Substring(0, name.LastIndexOf('.')), element);
                        this.SetMember(instance, owner, name.Substring(name.LastIndexOf('.') + 1), attribute.Value, element);
                        continue;
                    }

                    if (name == "Name" && instance is FrameworkElement)
                    {
                        this.RegisterName(attribute.Value, instance, element);
                        continue;
                    }

                    this.SetMember(instance, instance.GetType(), name, attribute.Value, element);
                }
                catch (XamlParseException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw Error("Cannot set '" + name + "' on '" + instance.GetType().Name + "' to '" + attribute.Value + "': " + e.Message, attribute, e);
                }
            }
        }

        private void RegisterName(string name, object instance, XElement element)
        {
            if (this.scope.ContainsKey(name))
            {
                throw Error("The name '" + name + "' is already used in this XAML", element);
            }

            this.scope[name] = instance;
            PropertyInfo property = Property(instance.GetType(), "Name");
            if (property != null && property.CanWrite && property.PropertyType == typeof(string))
            {
                property.SetValue(instance, name, null);
            }
        }

        /// <summary>
        /// Sets an attribute: an event handler of the root, a binding, or a (converted) value of a
        /// CLR or dependency property; owner differs from the instance's type for attached ones.
        /// </summary>
        private void SetMember(object instance, Type owner, string name, string text, XElement element)
        {
            bool attached = !owner.IsInstanceOfType(instance);
            EventInfo eventInfo = attached ? null : owner.GetEvent(name);
            if (eventInfo != null)
            {
                eventInfo.AddEventHandler(instance, this.Handler(eventInfo.EventHandlerType, text, element));
                return;
            }

            object value = text;
            if (text.StartsWith("{", StringComparison.Ordinal))
            {
                value = text.StartsWith("{}", StringComparison.Ordinal) ? text.Substring(2) : this.MarkupExtension(text, element);
            }

            DependencyProperty dp = BindingExpression.FindProperty(owner, name);
            var binding = value as Binding;
            if (binding != null)
            {
                var target = instance as DependencyObject;
                if (dp == null || target == null)
                {
                    throw Error("'" + name + "' of '" + owner.Name + "' is not a dependency property and cannot be bound", element);
                }

                target.SetBindingExpression(dp, new BindingExpression(target, dp, binding));
                return;
            }

            PropertyInfo property = attached ? null : Property(owner, name);
            if (property != null && property.CanWrite)
            {
                property.SetValue(instance, ConvertFor(value, property.PropertyType, element), null);
            }
            else if (dp != null && instance is DependencyObject)
            {
                ((DependencyObject)instance).SetValue(dp, ConvertFor(value, dp.PropertyType, element));
            }
            else
            {
                throw Error("Unknown member '" + name + "' on '" + instance.GetType().FullName + "'", element);
            }
        }

        private static object ConvertFor(object value, Type type, XElement element)
        {
            string text = value as string;
            return text != null && !type.IsInstanceOfType(text) ? ConvertText(text, type, element) : ConvertValue(value, type);
        }

        private Delegate Handler(Type handlerType, string methodName, XElement element)
        {
            for (Type type = this.root == null ? null : this.root.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == 2);
                if (method != null)
                {
                    return Delegate.CreateDelegate(handlerType, this.root, method);
                }
            }

            throw Error("No handler method '" + methodName + "' on the XAML's class", element);
        }

        private void SetPropertyElement(XElement element, object instance)
        {
            string local = element.Name.LocalName;
            string name = local.Substring(local.LastIndexOf('.') + 1);
            Type owner = ResolveType(element.Name.Namespace, local.Substring(0, local.LastIndexOf('.')), element);
            if (owner == typeof(VisualStateManager) && name == "VisualStateGroups")
            {
                this.AddVisualStateGroups(element, (FrameworkElement)instance);
                return;
            }

            bool attached = !owner.IsInstanceOfType(instance);
            PropertyInfo property = attached ? null : Property(owner, name);
            DependencyProperty dp = BindingExpression.FindProperty(owner, name);
            Type propertyType = property != null ? property.PropertyType : dp != null ? dp.PropertyType : null;
            if (propertyType == null)
            {
                throw Error("Unknown member '" + name + "' on '" + instance.GetType().FullName + "'", element);
            }

            object current = property != null ? property.GetValue(instance, null) : ((DependencyObject)instance).GetValue(dp);
            List<XElement> children = element.Elements().ToList();
            bool fill = IsCollection(current) && !(children.Count == 1 && propertyType.IsAssignableFrom(ResolveType(children[0].Name.Namespace, children[0].Name.LocalName, children[0])));
            foreach (XElement child in children)
            {
                object value = this.Create(child);
                if (fill)
                {
                    this.AddToCollection(current, value, child);
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(instance, ConvertFor(value, propertyType, child), null);
                }
                else
                {
                    ((DependencyObject)instance).SetValue(dp, ConvertFor(value, propertyType, child));
                }
            }
        }

        private void AddVisualStateGroups(XElement element, FrameworkElement instance)
        {
            var groups = VisualStateManager.GetVisualStateGroups(instance);
            foreach (XElement groupElement in element.Elements().Where(e => e.Name.LocalName == "VisualStateGroup"))
            {
                var group = new VisualStateGroup();
                this.SetNameOf(groupElement, group);
                foreach (XElement stateElement in groupElement.Elements().Where(e => e.Name.LocalName == "VisualState"))
                {
                    // Only the state's name is taken: its Storyboard and the group's transitions
                    // are never read, so the Storyboard of a state loaded here stays unset, unlike
                    // in Silverlight.
                    var state = new VisualState();
                    this.SetNameOf(stateElement, state);
                    group.States.Add(state);
                }

                groups.Add(group);
            }
        }

        private void SetNameOf(XElement element, object instance)
        {
            XAttribute name = element.Attribute(XName.Get("Name", XamlNamespace));
            if (name != null)
            {
                this.RegisterName(name.Value, instance, element);
            }
        }

        private void AddContent(object instance, object value, XElement element)
        {
            if (IsCollection(instance))
            {
                this.AddToCollection(instance, value, element);
                return;
            }

            string name = ContentProperty(instance.GetType());
            PropertyInfo property = name == null ? null : Property(instance.GetType(), name);
            if (property == null)
            {
                throw Error("'" + instance.GetType().FullName + "' cannot have content", element);
            }

            object current = property.GetValue(instance, null);
            if (IsCollection(current) && !(property.CanWrite && property.PropertyType.IsInstanceOfType(value)))
            {
                this.AddToCollection(current, value, element);
            }
            else
            {
                property.SetValue(instance, ConvertFor(value, property.PropertyType, element), null);
            }
        }

        private void AddToCollection(object collection, object value, XElement element)
        {
            var dictionary = collection as ResourceDictionary;
            if (dictionary != null)
            {
                XAttribute key = element.Attribute(XName.Get("Key", XamlNamespace));
                var style = value as Style;
                if (key == null && (style == null || style.TargetType == null))
                {
                    throw Error("A resource needs an x:Key", element);
                }

                dictionary.Add(key != null ? key.Value : (object)style.TargetType, value);
                return;
            }

            ((IList)collection).Add(value);
        }

        private static bool IsCollection(object value)
        {
            return value is IList || value is ResourceDictionary;
        }

        private static string ContentProperty(Type type)
        {
            var attribute = (ContentPropertyAttribute)Attribute.GetCustomAttribute(type, typeof(ContentPropertyAttribute), true);
            return attribute == null ? null : attribute.Name;
        }

        /// <summary>
        /// The most derived public instance property of that name (a "new" property hides the base's).
        /// </summary>
        private static PropertyInfo Property(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    return property;
                }
            }

            return null;
        }

        private object LookupResource(string key, XElement element)
        {
            object value;
            for (int i = this.stack.Count - 1; i >= 0; i--)
            {
                var frameworkElement = this.stack[i] as FrameworkElement;
                var application = this.stack[i] as Application;
                ResourceDictionary resources = frameworkElement != null ? frameworkElement.ResourcesIfAny : application != null ? application.Resources : this.stack[i] as ResourceDictionary;
                if (resources != null && TryGet(resources, key, out value))
                {
                    return value;
                }
            }

            var rootElement = this.root as FrameworkElement;
            for (DependencyObject parent = rootElement == null ? null : rootElement.Parent; parent is FrameworkElement; parent = ((FrameworkElement)parent).Parent)
            {
                ResourceDictionary resources = ((FrameworkElement)parent).ResourcesIfAny;
                if (resources != null && TryGet(resources, key, out value))
                {
                    return value;
                }
            }

            if (Application.Current != null && TryGet(Application.Current.Resources, key, out value))
            {
                return value;
            }

            throw Error("Cannot find a Resource with the Name/Key " + key, element);
        }

        private static bool TryGet(ResourceDictionary resources, string key, out object value)
        {
            value = resources[key];
            return resources.Contains(key);
        }

        /// <summary>
        /// Reads "{Name positional, Key=Value, Key={Nested}}".
        /// </summary>
        private object MarkupExtension(string text, XElement element)
        {
            string inner = text.Trim();
            if (!inner.EndsWith("}", StringComparison.Ordinal))
            {
                throw Error("Bad markup extension '" + text + "'", element);
            }

            inner = inner.Substring(1, inner.Length - 2).Trim();
            int space = inner.IndexOfAny(new[] { ' ', ',' });
            string name = space < 0 ? inner : inner.Substring(0, space);
            string positional = null;
            var named = new Dictionary<string, string>();
            foreach (string argument in SplitArguments(space < 0 ? string.Empty : inner.Substring(space)))
            {
                int equals = argument.IndexOf('=');
                int brace = argument.IndexOf('{');
                if (equals > 0 && (brace < 0 || equals < brace))
                {
                    named[argument.Substring(0, equals).Trim()] = argument.Substring(equals + 1).Trim();
                }
                else
                {
                    positional = argument.Trim();
                }
            }

            switch (name.Substring(name.IndexOf(':') + 1))
            {
                case "Binding":
                    return this.MakeBinding(positional, named, element);
                case "StaticResource":
                    return this.LookupResource(positional ?? named["ResourceKey"], element);
                case "RelativeSource":
                    var relative = new RelativeSource((RelativeSourceMode)Enum.Parse(typeof(RelativeSourceMode), positional ?? named["Mode"]));
                    string ancestor;
                    if (named.TryGetValue("AncestorType", out ancestor))
                    {
                        relative.Mode = RelativeSourceMode.FindAncestor;
                        relative.AncestorType = ResolveTypeName(ancestor, element);
                    }

                    return relative;
                case "Null":
                    return null;
                case "Type":
                    return ResolveTypeName(positional ?? named["TypeName"], element);
                default:
                    // {TemplateBinding ...}, which Silverlight reads in control templates, is not
                    // known here, so it fails the load, including when template content is loaded
                    // later.
                    throw Error("Unknown markup extension '" + name + "'", element);
            }
        }

        private Binding MakeBinding(string path, Dictionary<string, string> named, XElement element)
        {
            var binding = new Binding(path ?? string.Empty);
            foreach (KeyValuePair<string, string> pair in named)
            {
                object value = pair.Value.StartsWith("{", StringComparison.Ordinal) ? this.MarkupExtension(pair.Value, element) : pair.Value.Trim('\'');
                PropertyInfo property = typeof(Binding).GetProperty(pair.Key);
                if (property == null)
                {
                    // Binding members that Silverlight supports in XAML but this Binding class
                    // lacks, such as StringFormat or TargetNullValue, fail the load here.
                    throw Error("Unknown Binding member '" + pair.Key + "'", element);
                }

                property.SetValue(binding, property.PropertyType == typeof(PropertyPath) ? new PropertyPath((string)value) : ConvertFor(value, property.PropertyType, element), null);
            }

            return binding;
        }

        private static IEnumerable<string> SplitArguments(string text)
        {
            int depth = 0;
            int start = 0;
            bool quoted = false;
            for (int i = 0; i <= text.Length; i++)
            {
                char c = i < text.Length ? text[i] : ',';
                if (c == '\'')
                {
                    quoted = !quoted;
                }
                else if (!quoted && c == '{')
                {
                    depth++;
                }
                else if (!quoted && c == '}')
                {
                    depth--;
                }
                else if (!quoted && depth == 0 && c == ',')
                {
                    string argument = text.Substring(start, i - start).Trim();
                    if (argument.Length > 0)
                    {
                        yield return argument;
                    }

                    start = i + 1;
                }
            }
        }
    }
}
