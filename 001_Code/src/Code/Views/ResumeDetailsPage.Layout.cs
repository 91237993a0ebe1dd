/*
 * Builds the resume details page in code: a title view and a two-column grid of caption labels
 * beside labels bound to ViewModel.Resume paths, all inside a scroll view. Company and offer URL
 * labels get tap recognizers and underlined link text. Two panels share row 16, and two image
 * buttons sit in row 17.
 */
using Newtonsoft.Json.Linq;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.ViewModels;
using View = Microsoft.Maui.Controls.View;

namespace ResumeManagerApp.Code.Views;

public partial class ResumeDetailsPage : ContentPage
{
    private TapGestureRecognizer TapCompany;
    private TapGestureRecognizer TapOfferUrl;
    /// <summary>
    /// Both panels sit in grid row 16 across both columns; the attachments panel starts hidden.
    /// </summary>
    private StackLayout PanelStateOptions;
    private StackLayout PanelAttachments;
    private ImageButton BtnSend;
    private ImageButton BtnCalculateRoute;

    /// <summary>
    /// Строит разметку страницы.
    /// </summary>
    private void InitializeComponent()
    {
        this.Style = FindStyle("stylePage");

        var titleLabel = new Label
        {
            Text = Resx.AppResource.ResumeDetailsPageTitle,
            LineBreakMode = LineBreakMode.TailTruncation,
            Style = FindStyle("styleLabel"),
            HorizontalOptions = LayoutOptions.Start,
            Margin = new Thickness(0, 15),
            FontAttributes = FontAttributes.None,
            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
        };
        Shell.SetTitleView(this, titleLabel);

        var grid = new Grid
        {
            RowSpacing = 0,
            ColumnSpacing = 65,
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(new GridLength(30)),
                new RowDefinition(new GridLength(20)),
                new RowDefinition(new GridLength(20)),
                new RowDefinition(new GridLength(20)),
                new RowDefinition(new GridLength(20)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(30)),
                new RowDefinition(new GridLength(35)),
                new RowDefinition(new GridLength(44)),
                new RowDefinition(new GridLength(35)),
                new RowDefinition(new GridLength(35)),
                new RowDefinition(new GridLength(35)),
                new RowDefinition(new GridLength(35)),
                new RowDefinition(new GridLength(35)),
                new RowDefinition(new GridLength(35)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(new GridLength(1.2, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1.8, GridUnitType.Star)))
        };

        var contactHeader = AddLabel(grid, 0, 0, new Thickness(3, 0, 0, 0));
        contactHeader.FontAttributes = FontAttributes.Bold;
        contactHeader.FontSize = 16;
        contactHeader.Text = Resx.AppResource.CheckListResumeContactPerson;
        Grid.SetColumnSpan(contactHeader, 2);

        AddLabel(grid, 1, 0, new Thickness(5, 2, 0, 0)).Text = Resx.AppResource.PersonalDetailsViewName;
        AddLabel(grid, 1, 1, new Thickness(5, 2, 0, 0)).SetBinding(Label.TextProperty, "ViewModel.Resume.ContactPersonFullName");

        AddLabel(grid, 2, 0, new Thickness(5, 0, 0, 0)).Text = Resx.AppResource.CheckListResumePosition;
        AddLabel(grid, 2, 1, new Thickness(5, 0, 0, 0)).SetBinding(Label.TextProperty, "ViewModel.Resume.ContactPersonPosition");

        AddLabel(grid, 3, 0, new Thickness(5, 0, 0, 0)).Text = Resx.AppResource.CheckListResumeTelNumber;
        AddLabel(grid, 3, 1, new Thickness(5, 0, 0, 0)).SetBinding(Label.TextProperty, "ViewModel.Resume.Phone");

        AddLabel(grid, 4, 0, new Thickness(5, 0, 0, 0)).Text = Resx.AppResource.CheckListResumeEMailAddress;
        AddLabel(grid, 4, 1, new Thickness(5, 0, 0, 0)).SetBinding(Label.TextProperty, "ViewModel.Resume.EMail");

        AddLabel(grid, 5, 0, new Thickness(5, 0, 0, 0)).Text = Resx.AppResource.CheckListResumeAddress;
        var addressLabel = AddLabel(grid, 5, 1, new Thickness(5, 0, 0, 0));
        addressLabel.MaxLines = 6;
        addressLabel.SetBinding(Label.TextProperty, "ViewModel.Resume.FullAddress");
        addressLabel.LineBreakMode = LineBreakMode.WordWrap;

        var applicationHeader = AddLabel(grid, 6, 0, new Thickness(3, 3, 0, 0));
        applicationHeader.FontAttributes = FontAttributes.Bold;
        applicationHeader.FontSize = 16;
        applicationHeader.Text = Resx.AppResource.CheckListResumeAppData;
        Grid.SetColumnSpan(applicationHeader, 2);

        AddLabel(grid, 7, 0, new Thickness(5, 5, 0, 0)).Text = Resx.AppResource.CheckListResumeCompany;
        var companyLabel = AddLabel(grid, 7, 1, new Thickness(5, 5, 0, 0));
        companyLabel.MaxLines = 2;
        companyLabel.SetBinding(Label.TextProperty, "ViewModel.Resume.FirmName");
        companyLabel.LineBreakMode = LineBreakMode.WordWrap;
        TapCompany = new TapGestureRecognizer();
        TapCompany.Tapped += TapCompany_Tapped;
        companyLabel.GestureRecognizers.Add(TapCompany);
        companyLabel.FormattedText = CreateLinkText("ViewModel.Resume.FirmName");

        AddLabel(grid, 8, 0, new Thickness(5, 5, 0, 0)).Text = Resx.AppResource.CheckListResumeSubjectLine;
        var subjectLabel = AddLabel(grid, 8, 1, new Thickness(5, 5, 0, 0));
        subjectLabel.MaxLines = 2;
        subjectLabel.SetBinding(Label.TextProperty, "ViewModel.Resume.ResumeTitle");
        subjectLabel.LineBreakMode = LineBreakMode.WordWrap;

        AddLabel(grid, 9, 0, new Thickness(5, 0, 0, 0)).Text = Resx.AppResource.CheckListResumeRefNumber;
        AddLabel(grid, 9, 1, new Thickness(5, 0, 0, 0)).SetBinding(Label.TextProperty, "ViewModel.Resume.ReferenceNumber");

        AddLabel(grid, 10, 0, new Thickness(5, 0, 0, 0)).Text = Resx.AppResource.CheckListResumeURL;
        var offerUrlLabel = AddLabel(grid, 10, 1, new Thickness(5, 0, 0, 0));
        offerUrlLabel.LineBreakMode = LineBreakMode.WordWrap;
        TapOfferUrl = new TapGestureRecognizer();
        TapOfferUrl.Tapped += TapOfferUrl_Tapped;
        offerUrlLabel.GestureRecognizers.Add(TapOfferUrl);
        offerUrlLabel.FormattedText = CreateLinkText("ViewModel.UrlPlaceholder");

        AddLabel(grid, 11, 0, new Thickness(5, 0, 0, 0)).Text = Resx.AppResource.CheckListResumeJobExchange;
        var siteLabel = AddLabel(grid, 11, 1, new Thickness(5, 4, 0, 0));
        siteLabel.SetBinding(Label.TextProperty, "ViewModel.Resume.Site");
        siteLabel.LineBreakMode = LineBreakMode.WordWrap;

        AddLabel(grid, 12, 0, new Thickness(5, 4, 0, 0)).Text = Resx.AppResource.CheckListResumeSalaryExp;
        AddLabel(grid, 12, 1, new Thickness(5, 4, 0, 0)).SetBinding(Label.TextProperty, "ViewModel.Resume.Salary");

        AddLabel(grid, 13, 0, new Thickness(5, 4, 0, 0)).Text = Resx.AppResource.CheckListResumeStartDate;
        var startDateLabel = AddLabel(grid, 13, 1, new Thickness(5, 4, 0, 0));
        startDateLabel.SetBinding(Label.TextProperty, "ViewModel.Resume.DateStart");
        startDateLabel.LineBreakMode = LineBreakMode.WordWrap;

        AddLabel(grid, 14, 0, new Thickness(5, 4, 0, 0)).Text = Resx.AppResource.CheckListResumeComment;
        var commentLabel = AddLabel(grid, 14, 1, new Thickness(5, 4, 0, 0));
        commentLabel.SetBinding(Label.TextProperty, "ViewModel.Resume.Comment");
        commentLabel.LineBreakMode = LineBreakMode.WordWrap;

        AddLabel(grid, 15, 0, new Thickness(5, 4, 0, 0)).Text = Resx.AppResource.CheckListResumeAppStatus;
        var commentOverlayLabel = AddLabel(grid, 14, 1, new Thickness(5, 4, 0, 0));
        commentOverlayLabel.SetBinding(Label.TextProperty, "ViewModel.Resume.Comment");
        commentOverlayLabel.LineBreakMode = LineBreakMode.WordWrap;
        var stateLabel = AddLabel(grid, 15, 1, new Thickness(5, 4, 0, 0));
        stateLabel.SetBinding(Label.TextProperty, "ViewModel.ResumeState");
        stateLabel.LineBreakMode = LineBreakMode.WordWrap;

        PanelStateOptions = new StackLayout
        {
            Margin = new Thickness(5, 5, 0, 0),
            VerticalOptions = LayoutOptions.Start,
            MinimumHeightRequest = 50
        };
        Grid.SetRow(PanelStateOptions, 16);
        Grid.SetColumn(PanelStateOptions, 0);
        Grid.SetColumnSpan(PanelStateOptions, 2);
        grid.Children.Add(PanelStateOptions);

        PanelAttachments = new StackLayout
        {
            Margin = new Thickness(5),
            VerticalOptions = LayoutOptions.Start,
            IsVisible = false,
            MinimumHeightRequest = 50
        };
        Grid.SetRow(PanelAttachments, 16);
        Grid.SetColumn(PanelAttachments, 0);
        Grid.SetColumnSpan(PanelAttachments, 2);
        grid.Children.Add(PanelAttachments);

        BtnSend = new ImageButton
        {
            Margin = new Thickness(5, 20, 0, 0),
            Style = FindStyle("styleImageButton"),
            Source = ImageSource.FromFile("email_address_editor.svg"),
            HeightRequest = 48,
            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.Start
        };
        Grid.SetRow(BtnSend, 17);
        Grid.SetColumn(BtnSend, 0);
        BtnSend.SetBinding(VisualElement.IsVisibleProperty, "ViewModel.IsSendVisible", BindingMode.TwoWay);
        BtnSend.Clicked += BtnSend_Clicked;
        grid.Children.Add(BtnSend);

        BtnCalculateRoute = new ImageButton
        {
            Margin = new Thickness(5, 20, 0, 0),
            HeightRequest = 48,
            WidthRequest = 48,
            Style = FindStyle("styleImageButton"),
            Source = ImageSource.FromFile("web_destination.svg"),
            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.Start
        };
        Grid.SetRow(BtnCalculateRoute, 17);
        Grid.SetColumn(BtnCalculateRoute, 1);
        BtnCalculateRoute.SetBinding(VisualElement.IsVisibleProperty, "ViewModel.IsCalcRouteVisible", BindingMode.TwoWay);
        BtnCalculateRoute.Clicked += BtnCalculateRoute_Clicked;
        grid.Children.Add(BtnCalculateRoute);

        var stack = new StackLayout { Margin = new Thickness(5) };
        stack.Children.Add(grid);
        this.Content = new ScrollView { Content = stack };
    }

    /// <summary>
    /// Добавляет в таблицу надпись со стилем страницы.
    /// </summary>
    private static Label AddLabel(Grid grid, int row, int column, Thickness margin)
    {
        // If FindStyle returns null, the label keeps its default look.
        var label = new Label
        {
            Style = FindStyle("styleLabel"),
            Margin = margin
        };
        Grid.SetRow(label, row);
        Grid.SetColumn(label, column);
        grid.Children.Add(label);
        return label;
    }

    /// <summary>
    /// Создает подчеркнутый текст ссылки с привязкой.
    /// </summary>
    private static FormattedString CreateLinkText(string path)
    {
        var span = new Span
        {
            TextColor = Colors.Blue,
            TextDecorations = TextDecorations.Underline
        };
        // The path resolves against the span's inherited binding context, so it starts at the
        // page's ViewModel property.
        span.SetBinding(Span.TextProperty, path);
        var formatted = new FormattedString();
        formatted.Spans.Add(span);
        return formatted;
    }

    /// <summary>
    /// Возвращает стиль из ресурсов приложения.
    /// </summary>
    private static Style? FindStyle(string key)
    {
        // Yields null when no application exists, the key is missing, or the resource is not a
        // Style.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
            return value as Style;
        return null;
    }
}
