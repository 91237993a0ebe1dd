// Stand-in for .NET MAUI's runtime XAML loader (Microsoft.Maui.Controls.Xaml.XamlLoader): builds the element tree of a
// XAML document onto its root: objects, properties through type converters, attached properties, content properties,
// collections, resources, x:Name, events, and the markup extensions {Binding}, {StaticResource}, {DynamicResource},
// {x:Static}, {x:Reference}, {x:Type}, {x:Null} and {DataTemplate}.
using System.Collections;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Controls.Xaml;

/// <summary>Builds the objects a XAML document describes.</summary>
sealed class XamlLoader
{
    const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
    const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
    const string MauiNamespace = "http://schemas.microsoft.com/dotnet/2021/maui";
    const string ToolkitNamespace = "http://schemas.microsoft.com/dotnet/2022/maui/toolkit";

    /// <summary>The CLR namespaces behind the XML namespaces that MAUI and the toolkit declare.</summary>
    static readonly Dictionary<string, string[]> KnownNamespaces = new()
    {
        [MauiNamespace] = ["Microsoft.Maui.Controls", "Microsoft.Maui.Controls.Shapes", "Microsoft.Maui.Controls.Xaml", "Microsoft.Maui", "Microsoft.Maui.Graphics"],
        [ToolkitNamespace] = ["CommunityToolkit.Maui.Views", "CommunityToolkit.Maui.Behaviors", "CommunityToolkit.Maui.Converters", "CommunityToolkit.Maui.Layouts", "CommunityToolkit.Maui.Animations", "CommunityToolkit.Maui.Extensions", "CommunityToolkit.Maui"],
    };

    /// <summary>The x: language primitives.</summary>
    static readonly Dictionary<string, Type> XamlPrimitives = new()
    {
        ["String"] = typeof(string), ["Object"] = typeof(object), ["Boolean"] = typeof(bool), ["Char"] = typeof(char), ["Byte"] = typeof(byte),
        ["Int16"] = typeof(short), ["Int32"] = typeof(int), ["Int64"] = typeof(long), ["Single"] = typeof(float), ["Double"] = typeof(double),
        ["Decimal"] = typeof(decimal), ["TimeSpan"] = typeof(TimeSpan), ["DateTime"] = typeof(DateTime), ["Uri"] = typeof(Uri),
    };

    static readonly ConcurrentDictionary<string, Type> TypeCache = new();

    readonly Assembly assembly;
    readonly string resourcePath;
    readonly object root;
    readonly List<object> ancestors;

    XamlLoader(Assembly assembly, string resourcePath, object root, IEnumerable<object> ancestors)
    {
        this.assembly = assembly;
        this.resourcePath = resourcePath;
        this.root = root;
        this.ancestors = [.. ancestors];
    }

    /// <summary>Builds <paramref name="xaml"/> (the resource <paramref name="path"/> of <paramref name="assembly"/>) onto <paramref name="root"/>.</summary>
    public static void Load(object root, Assembly assembly, string path, string xaml) => Load(root, assembly, path, xaml, []);

    static void Load(object root, Assembly assembly, string path, string xaml, IEnumerable<object> ancestors)
    {
        XDocument document;
        try
        {
            document = XDocument.Parse(xaml, LoadOptions.SetLineInfo);
        }
        catch (XmlException e)
        {
            throw new XamlParseException($"{path}: {e.Message}", null, e);
        }
        INameScope scope = new NameScope();
        if (root is BindableObject bindable)
        {
            NameScope.SetNameScope(bindable, scope);
            scope = NameScope.GetNameScope(bindable);
        }
        new XamlLoader(assembly, path, root, ancestors).Build(root, document.Root, scope, []);
    }

    /// <summary>The text of the embedded resource <paramref name="name"/>.</summary>
    public static string ReadResource(Assembly assembly, string name)
    {
        using var stream = assembly.GetManifestResourceStream(name) ?? throw new XamlParseException($"No embedded XAML resource '{name}' in {assembly.GetName().Name}");
        using var reader = new StreamReader(stream);
        return reader.ReadToEnd();
    }

    /// <summary>Sets the attributes and the content of <paramref name="element"/> on <paramref name="target"/>.</summary>
    void Build(object target, XElement element, INameScope scope, HashSet<XName> consumed)
    {
        ancestors.Add(target);
        try
        {
            if (XAttribute(element, "Name") is { } name)
            {
                scope.RegisterName(name, target);
                if (target is Element { StyleId: null } named)
                    named.StyleId = name;
                if (target.GetType().GetCustomAttribute<RuntimeNamePropertyAttribute>(true) is { } runtimeName)
                    ApplyValue(target, ResolveMember(target.GetType(), element, runtimeName.Name), name, element);
            }
            // A setter's property comes first: its value is converted to that property's type.
            foreach (var attribute in element.Attributes().OrderBy(a => a.Name.LocalName == "Property" ? 0 : 1))
            {
                if (!attribute.IsNamespaceDeclaration && !IsXamlNamespace(attribute.Name.Namespace) && !consumed.Contains(attribute.Name))
                    SetAttribute(target, element, attribute, scope);
            }
            foreach (var child in element.Elements())
            {
                // x:Arguments elements are skipped in this stub. Instantiate instead picks a
                // constructor whose parameter names match the element's own attributes, and
                // x:FactoryMethod is ignored because every x: attribute is filtered out above.
                // .NET MAUI passes the x:Arguments children to the constructor, or to the factory
                // method when x:FactoryMethod names one.
                if (IsXamlNamespace(child.Name.Namespace) && child.Name.LocalName == "Arguments")
                    continue;
                if (!IsXamlNamespace(child.Name.Namespace) && child.Name.LocalName.Contains('.'))
                    SetPropertyElement(target, element, child, scope);
                else
                    AddChild(target, child, CreateObject(child, scope));
            }
            if (!element.HasElements && element.Value.Trim() is { Length: > 0 } text && ContentPropertyName(target.GetType()) is { } content)
            {
                var member = ResolveMember(target.GetType(), element, content);
                ApplyValue(target, member, ConvertText(text, member, element), element);
            }
        }
        finally
        {
            ancestors.RemoveAt(ancestors.Count - 1);
        }
    }

    /// <summary>Creates the object an element describes, with its attributes and content.</summary>
    object CreateObject(XElement element, INameScope scope)
    {
        if (IsXamlNamespace(element.Name.Namespace))
        {
            if (element.Name.LocalName == "Null")
                return null;
            // In this stub only x:Null and the primitive names in XamlPrimitives can be built as
            // x: elements. Any other x: element, such as x:Array, gives a XamlParseException here,
            // whereas .NET MAUI builds x:Array into an array of its Type.
            if (!XamlPrimitives.TryGetValue(element.Name.LocalName, out var primitive))
                throw new XamlParseException($"x:{element.Name.LocalName} is not supported as an element", element);
            return ConvertText(element.Value.Trim(), primitive, null, element);
        }
        var type = ResolveType(element.Name, element);
        if (type == typeof(DataTemplate))
            return CreateTemplate(element);
        if (!element.HasElements && element.Value.Trim() is { Length: > 0 } text && ContentPropertyName(type) is null)
            return ConvertText(text, type, null, element);

        // Styles and visual state groups are shared between elements: their names live in a scope of their own.
        if (type == typeof(Style) || type == typeof(VisualStateGroupList))
            scope = new NameScope();
        HashSet<XName> consumed = [];
        object created;
        if (typeof(ResourceDictionary).IsAssignableFrom(type) && element.Attribute("Source") is { } source)
        {
            consumed.Add(source.Name);
            created = LoadDictionary(source.Value, type, element);
            ((ResourceDictionary)created).Source = new(source.Value, UriKind.RelativeOrAbsolute);
        }
        else
            created = Instantiate(type, element, consumed);
        Build(created, element, scope, consumed);
        return created;
    }

    /// <summary>A DataTemplate whose body is built anew, in its own name scope, each time content is created from it.</summary>
    DataTemplate CreateTemplate(XElement element)
    {
        var body = element.Elements().FirstOrDefault(e => !e.Name.LocalName.Contains('.'));
        var context = ancestors.ToList();
        return new DataTemplate(() =>
        {
            if (body is null)
                return null;
            var scope = new NameScope();
            var content = new XamlLoader(assembly, resourcePath, root, context).CreateObject(body, scope);
            if (content is BindableObject bindable)
                NameScope.SetNameScope(bindable, scope);
            return content;
        });
    }

    /// <summary>Creates <paramref name="type"/>: through its parameterless constructor, else through one whose parameters
    /// the element's attributes name (Style's TargetType).</summary>
    object Instantiate(Type type, XElement element, HashSet<XName> consumed)
    {
        if (type.GetConstructor(Type.EmptyTypes) is { } parameterless)
            return Invoke(() => parameterless.Invoke(null), type, element);
        foreach (var constructor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
        {
            var parameters = constructor.GetParameters();
            var attributes = parameters.Select(p => element.Attributes().FirstOrDefault(a => a.Name.Namespace == XNamespace.None
                && string.Equals(a.Name.LocalName, p.Name, StringComparison.OrdinalIgnoreCase))).ToArray();
            if (parameters.Length == 0 || attributes.Any(a => a is null))
                continue;
            var arguments = parameters.Select((p, i) => Evaluate(attributes[i].Value, new(p.Name, p.ParameterType), element, null)).ToArray();
            consumed.UnionWith(attributes.Select(a => a.Name));
            return Invoke(() => constructor.Invoke(arguments), type, element);
        }
        return Invoke(() => Activator.CreateInstance(type, nonPublic: true), type, element);
    }

    /// <summary>Loads the dictionary <paramref name="source"/> names: relative to this XAML's folder, else to the project.
    /// A dictionary with an x:Class is created through its class.</summary>
    ResourceDictionary LoadDictionary(string source, Type type, XElement element)
    {
        var folder = source.StartsWith('/') ? "" : Path.GetDirectoryName(resourcePath)?.Replace('\\', '/') ?? "";
        string[] candidates = [Normalize(folder.Length > 0 ? folder + "/" + source : source), Normalize(source)];
        var names = assembly.GetManifestResourceNames();
        var path = candidates.FirstOrDefault(names.Contains)
            ?? throw new XamlParseException($"Resource '{source}' not found (looked for {string.Join(", ", candidates.Distinct())})", element);
        var xaml = ReadResource(assembly, path);
        var xClass = (string)XDocument.Parse(xaml).Root.Attribute(XName.Get("Class", X2009));
        if (xClass is not null)
        {
            var classType = assembly.GetType(xClass) ?? throw new XamlParseException($"Type {xClass} of '{source}' not found", element);
            return (ResourceDictionary)Invoke(() => Activator.CreateInstance(classType), classType, element);
        }
        var dictionary = (ResourceDictionary)Instantiate(type, new XElement("ResourceDictionary"), []);
        // The loaded dictionary looks resources up through the dictionaries under construction (Styles.xaml uses Colors.xaml's).
        Load(dictionary, assembly, path, xaml, ancestors);
        return dictionary;
    }

    static string Normalize(string path)
    {
        var parts = new List<string>();
        foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            if (part == "..")
            {
                if (parts.Count > 0)
                    parts.RemoveAt(parts.Count - 1);
            }
            else if (part != ".")
                parts.Add(part);
        }
        return string.Join('/', parts);
    }

    /// <summary>An attribute: an event wired to the root's method of that name, or a property set.</summary>
    void SetAttribute(object target, XElement element, XAttribute attribute, INameScope scope)
    {
        var name = attribute.Name.LocalName;
        if (!name.Contains('.') && target.GetType().GetEvent(name) is { } eventInfo)
        {
            WireEvent(target, eventInfo, attribute.Value.Trim(), attribute);
            return;
        }
        var member = ResolveMember(target.GetType(), element, name, attribute.Name.Namespace);
        // A setter's text value is converted to the type of the property it sets.
        var conversion = target is Setter { Property: { } property } && name == "Value" ? MemberOf(property) : member;
        ApplyValue(target, member, Evaluate(attribute.Value, conversion, element, scope), attribute);
    }

    /// <summary>&lt;Owner.Property&gt;: its elements set the property or are added to its collection; its text is converted.</summary>
    void SetPropertyElement(object target, XElement element, XElement propertyElement, INameScope scope)
    {
        var member = ResolveMember(target.GetType(), element, propertyElement.Name.LocalName, propertyElement.Name.Namespace);
        if (!propertyElement.HasElements)
        {
            if (propertyElement.Value.Trim() is { Length: > 0 } text)
            {
                var conversion = target is Setter { Property: { } property } && member.Name == "Value" ? MemberOf(property) : member;
                ApplyValue(target, member, Evaluate(text, conversion, propertyElement, scope), propertyElement);
            }
            return;
        }
        ancestors.Add(target);
        try
        {
            foreach (var child in propertyElement.Elements())
                ApplyObject(target, member, CreateObject(child, scope), child);
        }
        finally
        {
            ancestors.RemoveAt(ancestors.Count - 1);
        }
    }

    /// <summary>Adds a child element's object to its parent: a resource, the content property, or an item of the parent collection.</summary>
    void AddChild(object parent, XElement childElement, object child)
    {
        if (parent is ResourceDictionary dictionary)
            AddResource(dictionary, childElement, child);
        else if (ContentPropertyName(parent.GetType()) is { } content)
            ApplyObject(parent, ResolveMember(parent.GetType(), childElement, content), child, childElement);
        else if (!TryAdd(parent, child))
            throw new XamlParseException($"Can not set the content of {parent.GetType().Name} as it doesn't have a ContentPropertyAttribute", childElement);
    }

    static void AddResource(ResourceDictionary dictionary, XElement element, object value)
    {
        if (XAttribute(element, "Key") is { } key)
            dictionary.Add(key, value);
        else if (value is Style style)
            dictionary.Add(style);
        else if (value is ResourceDictionary merged)
            dictionary.MergedDictionaries.Add(merged);
        else
            throw new XamlParseException("Resources in ResourceDictionary require a x:Key attribute", element);
    }

    /// <summary>An object given to a property: set when it fits, else added to the collection the property holds.</summary>
    void ApplyObject(object target, Member member, object value, XElement element)
    {
        var settable = member.Property is { IsReadOnly: false } && target is BindableObject || member.Clr?.CanWrite == true || member.AttachedSetter is not null;
        if (settable && (value is null || member.ValueType.IsInstanceOfType(value)))
        {
            ApplyValue(target, member, value, element);
            return;
        }
        var current = GetValue(target, member);
        if (current is ResourceDictionary dictionary)
        {
            AddResource(dictionary, element, value);
            return;
        }
        if (current is not null && TryAdd(current, value))
            return;
        if (current is null && typeof(IEnumerable).IsAssignableFrom(member.ValueType) && !member.ValueType.IsAbstract
            && member.ValueType.GetConstructor(Type.EmptyTypes) is { } constructor)
        {
            var collection = constructor.Invoke(null);
            ApplyValue(target, member, collection, element);
            if (!TryAdd(collection, value))
                throw new XamlParseException($"Cannot add {value.GetType().Name} to {member.Name}", element);
            return;
        }
        ApplyValue(target, member, value, element);
    }

    /// <summary>Adds <paramref name="item"/> through an Add method of <paramref name="collection"/> that takes it (converted when needed).</summary>
    static bool TryAdd(object collection, object item)
    {
        var type = collection.GetType();
        var adds = type.GetMethods().Concat(type.GetInterfaces().SelectMany(i => i.GetMethods()))
            .Where(m => m.Name == "Add" && !m.IsStatic && m.GetParameters().Length == 1).ToList();
        foreach (var add in adds)
        {
            if (item is null || add.GetParameters()[0].ParameterType.IsInstanceOfType(item))
            {
                Invoke(() => add.Invoke(collection, [item]), type, null);
                return true;
            }
        }
        foreach (var add in adds)
        {
            var parameterType = add.GetParameters()[0].ParameterType;
            if (parameterType != typeof(object) && TypeConversion.TryConvert(item, parameterType, out var converted))
            {
                Invoke(() => add.Invoke(collection, [converted]), type, null);
                return true;
            }
        }
        return false;
    }

    /// <summary>Sets a property: a binding is bound, a dynamic resource followed, any other value set (converted when needed).</summary>
    static void ApplyValue(object target, Member member, object value, XObject place)
    {
        if (value is BindingBase binding && !typeof(BindingBase).IsAssignableFrom(member.ValueType))
        {
            if (member.Property is null || target is not BindableObject bindable)
                throw new XamlParseException($"{member.Name} is not a bindable property: it cannot take a binding", place as IXmlLineInfo);
            bindable.SetBinding(member.Property, binding);
            return;
        }
        if (value is DynamicResourceReference reference)
        {
            if (member.Property is null || target is not Element element)
                throw new XamlParseException($"{member.Name} is not a bindable property of an element: it cannot take a dynamic resource", place as IXmlLineInfo);
            element.SetDynamicResource(member.Property, reference.Key);
            return;
        }
        if (!TypeConversion.TryConvert(value, member.ValueType, out var converted))
            throw new XamlParseException($"Cannot assign {value?.GetType().Name ?? "null"} to {member.Name} ({member.ValueType.Name})", place as IXmlLineInfo);
        if (member.Property is not null && target is BindableObject bindableTarget)
            bindableTarget.SetValue(member.Property, converted);
        else if (member.Clr?.CanWrite == true)
            Invoke(() => member.Clr.SetValue(target, converted), target.GetType(), place);
        else if (member.AttachedSetter is not null)
            Invoke(() => member.AttachedSetter.Invoke(null, [target, converted]), target.GetType(), place);
        else
            throw new XamlParseException($"{member.Name} of {target.GetType().Name} cannot be set", place as IXmlLineInfo);
    }

    static object GetValue(object target, Member member)
    {
        if (member.Property is not null && target is BindableObject bindable)
            return bindable.GetValue(member.Property);
        if (member.Clr?.CanRead == true)
            return member.Clr.GetValue(target);
        return member.AttachedGetter?.Invoke(null, [target]);
    }

    void WireEvent(object target, EventInfo eventInfo, string handler, XAttribute place)
    {
        var parameters = eventInfo.EventHandlerType.GetMethod("Invoke").GetParameters().Length;
        MethodInfo method = null;
        for (var type = root.GetType(); type is not null && method is null; type = type.BaseType)
            method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == handler && m.GetParameters().Length == parameters);
        if (method is null)
            throw new XamlParseException($"No method {handler} with correct signature found on type {root.GetType()}", place);
        var del = method.IsStatic ? Delegate.CreateDelegate(eventInfo.EventHandlerType, method, false) : Delegate.CreateDelegate(eventInfo.EventHandlerType, root, method, false);
        eventInfo.AddEventHandler(target, del ?? throw new XamlParseException($"Method {handler} does not fit the event {eventInfo.Name}", place));
    }

    /// <summary>An attribute's text: a markup extension's value, or the text converted to the member's type.</summary>
    object Evaluate(string text, Member member, XElement element, INameScope scope)
    {
        if (MarkupExpression.IsExpression(text))
            return ProvideValue(MarkupExpression.Parse(text), element, scope);
        if (text.StartsWith("{}", StringComparison.Ordinal))
            text = text[2..];
        return ConvertText(text, member, element);
    }

    object ProvideValue(MarkupExpression expression, XElement element, INameScope scope)
    {
        var colon = expression.Name.IndexOf(':');
        var ns = colon < 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(expression.Name[..colon]);
        var name = expression.Name[(colon + 1)..];
        var positional = expression.Arguments.FirstOrDefault(a => a.Key is null).Value;
        string Argument(string key) => (expression.Arguments.FirstOrDefault(a => a.Key == key).Value ?? positional) as string
            ?? throw new XamlParseException($"{expression.Name} needs its argument", element);
        if (ns is not null && IsXamlNamespace(ns))
        {
            return name switch
            {
                "Null" => null,
                "Type" => ResolveTypeName(Argument("TypeName"), element),
                "Static" => ResolveStatic(Argument("Member"), element),
                "Reference" => FindName(Argument("Name"), scope, element),
                _ => throw new XamlParseException($"Markup extension x:{name} is not supported", element),
            };
        }
        switch (name)
        {
            case "StaticResource" or "StaticResourceExtension":
                return FindResource(Argument("Key"), element);
            case "DynamicResource" or "DynamicResourceExtension":
                return new DynamicResourceReference(Argument("Key"));
            case "DataTemplate":
                var type = ResolveTypeName(Argument("TypeName"), element);
                return new DataTemplate(() => Activator.CreateInstance(type));
            case "Binding" or "BindingExtension":
                var binding = new Binding();
                foreach (var (key, value) in expression.Arguments)
                {
                    var member = ResolveMember(typeof(Binding), element, key ?? nameof(Binding.Path));
                    ApplyValue(binding, member, value is MarkupExpression nested ? ProvideValue(nested, element, scope) : ConvertText((string)value, member, element), element);
                }
                return binding;
            // Only the markup extensions named in this switch are supported. Any other, such as
            // OnPlatform, OnIdiom, AppThemeBinding, TemplateBinding, RelativeSource or a program's
            // own IMarkupExtension class, gives a XamlParseException in this stub, while .NET MAUI
            // provides a value for each of them.
            default:
                throw new XamlParseException($"Markup extension {expression.Name} is not supported", element);
        }
    }

    /// <summary>{StaticResource}: the objects under construction (innermost first), the root's tree, then the application.</summary>
    object FindResource(string key, XElement element)
    {
        for (var i = ancestors.Count - 1; i >= 0; i--)
        {
            if (ancestors[i] is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var value))
                return value;
            if (ancestors[i] is IResourcesProvider { IsResourcesCreated: true } provider && provider.Resources.TryGetValue(key, out value))
                return value;
        }
        if (root is Element rootElement && rootElement.TryGetResource(key, out var found))
            return found;
        if (Application.Current is { } app && app.Resources.TryGetValue(key, out found))
            return found;
        throw new XamlParseException($"StaticResource not found for key {key}", element);
    }

    static object FindName(string name, INameScope scope, XElement element) =>
        scope?.FindByName(name) ?? throw new XamlParseException($"Can not find the object referenced by `{name}`", element);

    /// <summary>{x:Static prefix:Type.Member}: a static field, constant or property.</summary>
    static object ResolveStatic(string text, XElement element)
    {
        var dot = text.LastIndexOf('.');
        if (dot < 0)
            throw new XamlParseException($"x:Static needs Type.Member: {text}", element);
        var type = ResolveTypeName(text[..dot], element);
        var memberName = text[(dot + 1)..];
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        if (type.GetField(memberName, flags) is { } field)
            return field.GetValue(null);
        if (type.GetProperty(memberName, flags) is { } property)
            return property.GetValue(null);
        throw new XamlParseException($"x:Static: no static member {memberName} on {type.FullName}", element);
    }

    /// <summary>Converts attribute text to a member's type: the member's [TypeConverter], then the type's, then the
    /// stand-in's conversions; Type and BindableProperty are resolved against the XAML's namespaces.</summary>
    object ConvertText(string text, Member member, XElement element) => ConvertText(text, member.ValueType, member.ConverterSource, element);

    object ConvertText(string text, Type type, ICustomAttributeProvider converterSource, XElement element)
    {
        if (type == typeof(string) || type == typeof(object))
            return text;
        if (type == typeof(Type))
            return ResolveTypeName(text, element);
        if (type == typeof(BindableProperty))
            return ResolveBindableProperty(text, element);
        try
        {
            if ((ConverterOf(converterSource) ?? ConverterOf(Nullable.GetUnderlyingType(type) ?? type)) is { } converter)
                return converter.ConvertFromInvariantString(text);
            if (TypeConversion.TryConvert(text, type, out var converted))
                return converted;
        }
        catch (Exception e) when (e is not XamlParseException)
        {
            throw new XamlParseException($"Cannot convert \"{text}\" into {type}", element, e is TargetInvocationException { InnerException: { } inner } ? inner : e);
        }
        throw new XamlParseException($"Cannot convert \"{text}\" into {type}", element);
    }

    static TypeConverter ConverterOf(ICustomAttributeProvider provider)
    {
        if (provider?.GetCustomAttributes(typeof(TypeConverterAttribute), true).FirstOrDefault() is not TypeConverterAttribute attribute)
            return null;
        var type = Type.GetType(attribute.ConverterTypeName);
        return type is null ? null : (TypeConverter)Activator.CreateInstance(type);
    }

    /// <summary>Setter.Property: "Owner.Name", or "Name" on the target type of the nearest style.</summary>
    BindableProperty ResolveBindableProperty(string text, XElement element)
    {
        var dot = text.LastIndexOf('.');
        var owner = dot >= 0 ? ResolveTypeName(text[..dot], element)
            : ancestors.OfType<Style>().LastOrDefault()?.TargetType ?? root.GetType();
        var name = text[(dot + 1)..];
        return FindBindableProperty(owner, name) ?? throw new XamlParseException($"No property {name} found on {owner.Name}", element);
    }

    static BindableProperty FindBindableProperty(Type type, string name)
    {
        for (var t = type; t is not null; t = t.BaseType)
        {
            if (t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)?.GetValue(null) is BindableProperty property)
                return property;
        }
        return null;
    }

    /// <summary>A property by name on <paramref name="targetType"/>: "Name", "Type.Name" of the target's own type (or a
    /// base type), or "Owner.Name" of an attached property.</summary>
    static Member ResolveMember(Type targetType, XElement element, string name, XNamespace ns = null)
    {
        var owner = targetType;
        var dot = name.LastIndexOf('.');
        if (dot >= 0)
        {
            var ownerName = name[..dot];
            owner = ns is not null && ns != XNamespace.None ? ResolveType(ns + ownerName, element) : ResolveType(element.GetDefaultNamespace() + ownerName, element);
            name = name[(dot + 1)..];
        }
        var property = FindBindableProperty(owner, name);
        if (owner.IsAssignableFrom(targetType))
        {
            PropertyInfo clr = null;
            for (var t = targetType; t is not null && clr is null; t = t.BaseType)
                clr = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (clr is not null || property is not null)
                return new(name, clr?.PropertyType ?? property.ReturnType, property, clr);
        }
        else
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            var getter = owner.GetMethods(flags).FirstOrDefault(m => m.Name == "Get" + name && m.GetParameters().Length == 1);
            var setter = owner.GetMethods(flags).FirstOrDefault(m => m.Name == "Set" + name && m.GetParameters().Length == 2);
            if (property is not null || setter is not null)
                return new(name, getter?.ReturnType ?? property?.ReturnType ?? setter.GetParameters()[1].ParameterType, property, null, getter, setter);
        }
        throw new XamlParseException($"No property, BindableProperty, or event found for \"{name}\" on {targetType.Name}", element);
    }

    static Member MemberOf(BindableProperty property)
    {
        var clr = property.DeclaringType?.GetProperty(property.PropertyName, BindingFlags.Public | BindingFlags.Instance);
        var getter = clr is null ? property.DeclaringType?.GetMethod("Get" + property.PropertyName, BindingFlags.Public | BindingFlags.Static) : null;
        return new(property.PropertyName, property.ReturnType, property, clr, getter);
    }

    static string ContentPropertyName(Type type) => type.GetCustomAttribute<ContentPropertyAttribute>(true)?.Name;

    static string XAttribute(XElement element, string name) =>
        (string)element.Attribute(XName.Get(name, X2009)) ?? (string)element.Attribute(XName.Get(name, X2006));

    static bool IsXamlNamespace(XNamespace ns) => ns.NamespaceName is X2009 or X2006;

    /// <summary>"prefix:Name" or "Name" (the default namespace) in the scope of <paramref name="element"/>.</summary>
    static Type ResolveTypeName(string text, XElement element)
    {
        text = text.Trim();
        var colon = text.IndexOf(':');
        var ns = colon < 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(text[..colon])
            ?? throw new XamlParseException($"Undeclared prefix in {text}", element);
        var name = text[(colon + 1)..];
        return IsXamlNamespace(ns) && XamlPrimitives.TryGetValue(name, out var primitive) ? primitive : ResolveType(ns + name, element);
    }

    /// <summary>The type an XML name stands for: MAUI's and the toolkit's namespaces, or clr-namespace:NS[;assembly=A]
    /// (the assembly is a hint: any loaded or loadable assembly may hold it).</summary>
    static Type ResolveType(XName name, XElement element)
    {
        var key = name.ToString();
        if (TypeCache.TryGetValue(key, out var cached))
            return cached;
        var xmlns = name.NamespaceName;
        string[] namespaces;
        string hint = null;
        // This stub understands only the MAUI and toolkit XML namespaces listed in
        // KnownNamespaces, plus clr-namespace: and using: forms. .NET MAUI also maps any XML
        // namespace that an assembly declares through XmlnsDefinitionAttribute, and such a
        // namespace gives an unknown-namespace XamlParseException here.
        if (KnownNamespaces.TryGetValue(xmlns, out var known))
            namespaces = known;
        else if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal) || xmlns.StartsWith("using:", StringComparison.Ordinal))
        {
            var parts = xmlns[(xmlns.IndexOf(':') + 1)..].Split(';');
            namespaces = [parts[0].Trim()];
            hint = parts.Skip(1).Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("assembly=", StringComparison.Ordinal))?["assembly=".Length..];
        }
        else
            throw new XamlParseException($"Unknown XML namespace {xmlns}", element);
        var type = FindType(namespaces, name.LocalName, hint);
        if (type is null)
            throw new XamlParseException($"Type {name.LocalName} not found in xmlns {xmlns}", element);
        TypeCache[key] = type;
        return type;
    }

    static Type FindType(string[] namespaces, string name, string hint)
    {
        Type Search() => namespaces.Select(ns => ns + "." + name)
            .SelectMany(full => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(full)))
            .FirstOrDefault(t => t is not null);
        if (Search() is { } found)
            return found;
        // Not loaded yet: the hinted assembly, else the assemblies beside the program whose name starts like it.
        var prefix = (hint ?? namespaces[0]).Split('.')[0];
        if (hint is not null)
            TryLoad(() => Assembly.Load(hint));
        foreach (var file in Directory.EnumerateFiles(AppContext.BaseDirectory, prefix + "*.dll"))
        {
            var assemblyName = Path.GetFileNameWithoutExtension(file);
            if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == assemblyName))
                TryLoad(() => Assembly.Load(assemblyName));
        }
        return Search();
    }

    static void TryLoad(Func<Assembly> load)
    {
        try
        {
            load();
        }
        catch (Exception e) when (e is IOException or BadImageFormatException)
        {
        }
    }

    /// <summary>Runs a constructor, setter or method of the program, reporting what it throws as a XAML error of that place.</summary>
    static object Invoke(Func<object> call, Type type, XObject place)
    {
        try
        {
            return call();
        }
        catch (TargetInvocationException e) when (e.InnerException is not null && e.InnerException is not XamlParseException)
        {
            throw new XamlParseException($"{type.Name}: {e.InnerException.Message}", place as IXmlLineInfo, e.InnerException);
        }
        catch (TargetInvocationException e) when (e.InnerException is XamlParseException inner)
        {
            throw inner;
        }
    }

    static void Invoke(Action call, Type type, XObject place) => Invoke(() => { call(); return null; }, type, place);

    /// <summary>A property as XAML sets it: its bindable property and/or CLR property, or an attached property's accessors.</summary>
    sealed record Member(string Name, Type ValueType, BindableProperty Property = null, PropertyInfo Clr = null,
        MethodInfo AttachedGetter = null, MethodInfo AttachedSetter = null)
    {
        /// <summary>Where a [TypeConverter] for the member's values may sit.</summary>
        public ICustomAttributeProvider ConverterSource => (ICustomAttributeProvider)Clr ?? AttachedGetter;
    }

    /// <summary>The value of {DynamicResource key}: the property follows the resource.</summary>
    sealed record DynamicResourceReference(string Key);
}
