// Stand-in for the enumerations of .NET MAUI Core and Controls that the app's views set.
namespace Microsoft.Maui
{
    /// <summary>Where text sits in its box.</summary>
    public enum TextAlignment
    {
        /// <summary>At the start.</summary>
        Start,
        /// <summary>In the middle.</summary>
        Center,
        /// <summary>At the end.</summary>
        End,
        /// <summary>Stretched to both edges.</summary>
        Justify,
    }

    /// <summary>How text that does not fit is wrapped or cut.</summary>
    public enum LineBreakMode
    {
        /// <summary>One line, clipped.</summary>
        NoWrap,
        /// <summary>Wrapped at word bounds.</summary>
        WordWrap,
        /// <summary>Wrapped at any character.</summary>
        CharacterWrap,
        /// <summary>Cut at the start.</summary>
        HeadTruncation,
        /// <summary>Cut at the end.</summary>
        TailTruncation,
        /// <summary>Cut in the middle.</summary>
        MiddleTruncation,
    }

    /// <summary>Lines drawn through or under text.</summary>
    [Flags]
    public enum TextDecorations
    {
        /// <summary>No line.</summary>
        None = 0,
        /// <summary>Underlined.</summary>
        Underline = 1,
        /// <summary>Struck through.</summary>
        Strikethrough = 2,
    }

    /// <summary>Case change applied to shown text.</summary>
    public enum TextTransform
    {
        /// <summary>As written.</summary>
        None,
        /// <summary>The platform's default.</summary>
        Default,
        /// <summary>Lower case.</summary>
        Lowercase,
        /// <summary>Upper case.</summary>
        Uppercase,
    }

    /// <summary>When a scroll bar is shown.</summary>
    public enum ScrollBarVisibility
    {
        /// <summary>The platform's default.</summary>
        Default,
        /// <summary>Always.</summary>
        Always,
        /// <summary>Never.</summary>
        Never,
    }


    /// <summary>The reading direction of an element.</summary>
    public enum FlowDirection
    {
        /// <summary>As the parent.</summary>
        MatchParent,
        /// <summary>Left to right.</summary>
        LeftToRight,
        /// <summary>Right to left.</summary>
        RightToLeft,
    }

    /// <summary>How an image is scaled into its box.</summary>
    public enum Aspect
    {
        /// <summary>Whole image, letterboxed.</summary>
        AspectFit,
        /// <summary>Box filled, image clipped.</summary>
        AspectFill,
        /// <summary>Stretched.</summary>
        Fill,
        /// <summary>Unscaled, centred.</summary>
        Center,
    }

    /// <summary>The heading level a screen reader announces.</summary>
    public enum SemanticHeadingLevel
    {
        /// <summary>No heading.</summary>
        None,
        /// <summary>Level 1.</summary>
        Level1,
        /// <summary>Level 2.</summary>
        Level2,
        /// <summary>Level 3.</summary>
        Level3,
        /// <summary>Level 4.</summary>
        Level4,
        /// <summary>Level 5.</summary>
        Level5,
        /// <summary>Level 6.</summary>
        Level6,
        /// <summary>Level 7.</summary>
        Level7,
        /// <summary>Level 8.</summary>
        Level8,
        /// <summary>Level 9.</summary>
        Level9,
    }

}


namespace Microsoft.Maui.Layouts
{
    /// <summary>Which parts of an absolute layout's child bounds are proportional to the layout's size: no value is used;
    /// the type keeps the namespace that three viewer files name in a using.</summary>
    public enum AbsoluteLayoutFlags
    {
    }
}

namespace Microsoft.Maui.Controls
{
    /// <summary>Bold and italic.</summary>
    [Flags]
    public enum FontAttributes
    {
        /// <summary>Plain.</summary>
        None = 0,
        /// <summary>Bold.</summary>
        Bold = 1,
        /// <summary>Italic.</summary>
        Italic = 2,
    }

    /// <summary>The direction a stack lays out its children in.</summary>
    public enum StackOrientation
    {
        /// <summary>Top to bottom.</summary>
        Vertical,
        /// <summary>Start to end.</summary>
        Horizontal,
    }

    /// <summary>Whether the rows of a list view can be selected.</summary>
    public enum ListViewSelectionMode
    {
        /// <summary>No selection.</summary>
        None,
        /// <summary>One row at a time.</summary>
        Single,
    }

    /// <summary>The platform's named font sizes.</summary>
    public enum NamedSize
    {
        /// <summary>Default.</summary>
        Default,
        /// <summary>Micro.</summary>
        Micro,
        /// <summary>Small.</summary>
        Small,
        /// <summary>Medium.</summary>
        Medium,
        /// <summary>Large.</summary>
        Large,
        /// <summary>Body.</summary>
        Body,
        /// <summary>Header.</summary>
        Header,
        /// <summary>Title.</summary>
        Title,
        /// <summary>Subtitle.</summary>
        Subtitle,
        /// <summary>Caption.</summary>
        Caption,
    }

    /// <summary>The alignment part of <see cref="LayoutOptions"/>.</summary>
    public enum LayoutAlignment
    {
        /// <summary>Start.</summary>
        Start,
        /// <summary>Center.</summary>
        Center,
        /// <summary>End.</summary>
        End,
        /// <summary>Fill.</summary>
        Fill,
    }
}
