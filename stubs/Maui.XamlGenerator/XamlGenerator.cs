// Stand-in for the .NET MAUI XAML source generator (Microsoft.Maui.Controls.SourceGen): for each .xaml with an x:Class
// it writes the partial class with its base type, a field for each x:Name and InitializeComponent(), which hands the
// embedded XAML to the runtime loader (Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;

namespace Maui.XamlGenerator;

/// <summary>Writes the code-behind half of every XAML file that names an x:Class.</summary>
[Generator(LanguageNames.CSharp)]
public sealed class XamlGenerator : IIncrementalGenerator
{
    const string X2009 = "http://schemas.microsoft.com/winfx/2009/xaml";
    const string X2006 = "http://schemas.microsoft.com/winfx/2006/xaml";
    const string Maui = "http://schemas.microsoft.com/dotnet/2021/maui";
    const string Toolkit = "http://schemas.microsoft.com/dotnet/2022/maui/toolkit";
    const string Generated = "[global::System.CodeDom.Compiler.GeneratedCode(\"Maui.XamlGenerator\", \"1.0\")]";

    /// <summary>The CLR namespaces behind the XML namespaces that MAUI and the toolkit declare.</summary>
    static readonly Dictionary<string, string[]> KnownNamespaces = new()
    {
        [Maui] = ["Microsoft.Maui.Controls", "Microsoft.Maui.Controls.Shapes", "Microsoft.Maui.Controls.Xaml", "Microsoft.Maui", "Microsoft.Maui.Graphics"],
        [Toolkit] = ["CommunityToolkit.Maui.Views", "CommunityToolkit.Maui.Behaviors", "CommunityToolkit.Maui.Converters", "CommunityToolkit.Maui.Layouts", "CommunityToolkit.Maui.Animations", "CommunityToolkit.Maui.Extensions", "CommunityToolkit.Maui"],
    };

    static readonly DiagnosticDescriptor BadXaml = new("MAUIX001", "XAML cannot be read", "{0}: {1}", "Xaml", DiagnosticSeverity.Error, true);
    static readonly DiagnosticDescriptor UnknownType = new("MAUIX002", "XAML type not found", "{0}: type '{1}' of x:Name '{2}' is not found", "Xaml", DiagnosticSeverity.Warning, true);
    static readonly DiagnosticDescriptor DuplicateName = new("MAUIX003", "x:Name used twice", "{0}: x:Name '{1}' is used twice", "Xaml", DiagnosticSeverity.Error, true);

    /// <inheritdoc/>
    public void Initialize(IncrementalGeneratorInitializationContext context)
    {
        var files = context.AdditionalTextsProvider
            .Where(f => f.Path.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase))
            .Combine(context.AnalyzerConfigOptionsProvider)
            .Select((pair, ct) =>
            {
                pair.Right.GetOptions(pair.Left).TryGetValue("build_metadata.AdditionalFiles.XamlResourceName", out var resource);
                return (pair.Left.Path, Resource: string.IsNullOrEmpty(resource) ? System.IO.Path.GetFileName(pair.Left.Path) : resource,
                    Text: pair.Left.GetText(ct)?.ToString() ?? "");
            });
        context.RegisterSourceOutput(files.Combine(context.CompilationProvider), (spc, pair) => Emit(spc, pair.Left.Path, pair.Left.Resource, pair.Left.Text, pair.Right));
    }

    static void Emit(SourceProductionContext context, string path, string resource, string text, Compilation compilation)
    {
        XDocument document;
        try
        {
            document = XDocument.Parse(text);
        }
        catch (Exception e)
        {
            context.ReportDiagnostic(Diagnostic.Create(BadXaml, Location.None, path, e.Message));
            return;
        }
        var root = document.Root!;
        var className = (string?)root.Attribute(XName.Get("Class", X2009)) ?? (string?)root.Attribute(XName.Get("Class", X2006));
        if (string.IsNullOrWhiteSpace(className))
            return;

        var dot = className!.LastIndexOf('.');
        var ns = dot < 0 ? null : className.Substring(0, dot);
        var name = className.Substring(dot + 1);
        var own = compilation.GetTypeByMetadataName(className);
        var baseType = ResolveType(root.Name, compilation);
        var baseClause = (own?.BaseType is { SpecialType: not SpecialType.System_Object } || baseType is null)
            ? "" : " : " + baseType.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);

        var fields = new List<(string Name, string Type, string Access)>();
        foreach (var element in root.DescendantsAndSelf())
        {
            var xName = (string?)element.Attribute(XName.Get("Name", X2009)) ?? (string?)element.Attribute(XName.Get("Name", X2006));
            if (xName is null || element.Ancestors().Any(IsOwnScope))
                continue;
            if (fields.Any(f => f.Name == xName))
            {
                context.ReportDiagnostic(Diagnostic.Create(DuplicateName, Location.None, path, xName));
                continue;
            }
            var type = ResolveType(element.Name, compilation);
            if (type is null)
            {
                context.ReportDiagnostic(Diagnostic.Create(UnknownType, Location.None, path, element.Name.LocalName, xName));
                continue;
            }
            var modifier = (string?)element.Attribute(XName.Get("FieldModifier", X2009)) ?? (string?)element.Attribute(XName.Get("FieldModifier", X2006));
            fields.Add((xName, type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat), Access(modifier)));
        }

        var code = new StringBuilder();
        code.AppendLine("// <auto-generated/>");
        code.AppendLine($"[assembly: global::Microsoft.Maui.Controls.Xaml.XamlResourceId(\"{resource}\", \"{resource}\", typeof(global::{className}))]");
        if (ns is not null)
            code.AppendLine($"namespace {ns}").AppendLine("{");
        code.AppendLine($"    {(own is null ? "public " : "")}partial class {name}{baseClause}").AppendLine("    {");
        foreach (var field in fields)
            code.AppendLine($"        {Generated}").AppendLine($"        {field.Access} {field.Type} {field.Name};");
        code.AppendLine($"        {Generated}").AppendLine("        private void InitializeComponent()").AppendLine("        {");
        code.AppendLine($"            global::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, typeof({name}));");
        if (fields.Count > 0)
        {
            code.AppendLine("            var nameScope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(this);");
            foreach (var field in fields)
                code.AppendLine($"            {field.Name} = ({field.Type})nameScope.FindByName(\"{field.Name}\");");
        }
        code.AppendLine("        }").AppendLine("    }");
        if (ns is not null)
            code.AppendLine("}");
        context.AddSource(resource.Replace('/', '_').Replace('\\', '_') + ".g.cs", SourceText.From(code.ToString(), Encoding.UTF8));
    }

    /// <summary>Names under a template, a style or visual states live in their own name scope and get no field.</summary>
    static bool IsOwnScope(XElement element) => element.Name.LocalName is "DataTemplate" or "ControlTemplate" or "Style" or "VisualStateManager.VisualStateGroups";

    static string Access(string? modifier) => modifier?.ToLowerInvariant() switch
    {
        "public" => "public",
        "internal" or "notpublic" => "internal",
        "protected" => "protected",
        _ => "private",
    };

    /// <summary>Finds the type an XML element name stands for: its namespace is MAUI's, the toolkit's or a clr-namespace.</summary>
    static INamedTypeSymbol? ResolveType(XName name, Compilation compilation)
    {
        var xmlns = name.NamespaceName;
        string[] namespaces;
        if (KnownNamespaces.TryGetValue(xmlns, out var known))
            namespaces = known;
        else if (xmlns.StartsWith("clr-namespace:", StringComparison.Ordinal))
            namespaces = [xmlns.Substring("clr-namespace:".Length).Split(';')[0].Trim()];
        else if (xmlns.StartsWith("using:", StringComparison.Ordinal))
            namespaces = [xmlns.Substring("using:".Length).Trim()];
        else
            return null;
        foreach (var ns in namespaces)
        {
            var type = compilation.GetTypeByMetadataName(ns + "." + name.LocalName);
            if (type is not null)
                return type;
            // The same name in several referenced assemblies: the first public one wins.
            foreach (var reference in compilation.References)
                if (compilation.GetAssemblyOrModuleSymbol(reference) is IAssemblySymbol assembly
                    && assembly.GetTypeByMetadataName(ns + "." + name.LocalName) is { DeclaredAccessibility: Accessibility.Public } found)
                    return found;
        }
        return null;
    }
}
