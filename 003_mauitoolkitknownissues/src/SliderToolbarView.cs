using System;
using System.ComponentModel;
using System.Runtime;
using Syncfusion.Maui.Sliders;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
#if ANDROID
using Color = Microsoft.Maui.Graphics.Color;
#endif
namespace Syncfusion.Maui.PdfViewer
{
    internal class SliderToolbarView
    {
        #region Fields

        CalvaRo pdfViewer ;

        float minimumThickness = 1f;

        float maximumThickness = 20f;

        float minimumEraserThickness = 10f;

        float maximumEraserThickness = 100f;

        internal bool IsThicknessToolbarVisible { get; set; }

        internal bool IsFillOpacityToolbarVisible { get; set; }

        internal bool IsStrokeOpacityToolbarVisible { get; set; }

        internal bool IsFreetextFillColorChanging { get; set; }

        internal bool IsFreetextStrokeColorChanging { get; set; }

        internal bool IsFreeTextFontColorPalatteVisible { get; set; }

        internal bool IsTextSizeToolbarVisible { get; set; }

        internal bool IsAddedInView { get; set; }

        internal Grid FixedToolbarView { get; set; }

        float minimumOpacity = 0f;

        float maximumOpacity = 1f;

        Syncfusion.Maui.Sliders.SfSlider slider; 
        #endregion

        #region Constructor
        public SliderToolbarView(CalvaRo pdfviewer)
        {
            pdfViewer = pdfviewer;
            slider = new Syncfusion.Maui.Sliders.SfSlider()
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Minimum = minimumThickness,
                Maximum = maximumThickness,
                Interval = 1,
                ThumbOverlayStyle =
                {
                    Radius = 24,
                },
                ThumbStyle =
                {
                    Fill = pdfViewer.MobileToolbarSliderThumbStyleColor,
                },
                TrackStyle =
                {
                    ActiveFill = pdfViewer.MobileToolbarSliderActiveFillColor,
                    InactiveFill = pdfViewer.MobileToolbarSliderInActiveFillColor,
                },
                Tooltip = new SliderTooltip()
                {
                    ShowAlways = true,
                    Position = Syncfusion.Maui.Sliders.SliderTooltipPosition.Auto,
                    FontSize = 12,
                    NumberFormat = "0.0",
                    Fill = pdfViewer.MobileToolbarSliderThumbStyleColor
                },
                Margin = new Thickness(0, 0, 0, 5),
            };
            slider.ValueChangeEnd += Slider_ValueChangeEnd;
            BoxView hLine = new BoxView { HeightRequest = 1, Color = Color.FromArgb("#CAC4D0"), VerticalOptions = LayoutOptions.End };
            
            FixedToolbarView = new Grid()
            {
                BackgroundColor = pdfViewer.MobileToolbarBackgroundColor,
            };
            FixedToolbarView.Children.Add(slider);
            FixedToolbarView.Children.Add(hLine);
            FixedToolbarView.PropertyChanged += Toolbar_PropertyChanged;
        }
        #endregion

        #region Framework Events

        private void Toolbar_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(VisualElement.IsVisible):

                    if (FixedToolbarView.IsVisible)
                        SetSliderValues();

                    break;
            }
        }
        #endregion

        #region Internal Methods
        internal void SetSliderValues()
        {
            float fontsize = 12;
            float strokeOpacity = 0.1f;
            float borderWidth = 0.1f;
            float fillOpacity = 0.1f;
            float fontOpacity = 0.1f;
            if (pdfViewer.SelectedAnnotation != null)
            {
                strokeOpacity = pdfViewer.SelectedAnnotation.Opacity;
                if (pdfViewer.SelectedAnnotation is ShapeAnnotation shapeAnnotation)
                {
                    borderWidth = shapeAnnotation.BorderWidth;
                    strokeOpacity = shapeAnnotation.Color.Alpha;
                    fillOpacity = shapeAnnotation.FillColor.Alpha;
                }
                else if (pdfViewer.SelectedAnnotation is InkAnnotation inkAnnotation)
                {
                    strokeOpacity = inkAnnotation.Opacity;
                    borderWidth = inkAnnotation.BorderWidth;
                }
                else if (pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                {
                    strokeOpacity = freeTextAnnotation.BorderColor.Alpha;
                    borderWidth = freeTextAnnotation.BorderWidth;
                    fontsize = freeTextAnnotation.FontSize;
                    fillOpacity = freeTextAnnotation.FillColor.Alpha;
                    fontOpacity = freeTextAnnotation.Color.Alpha;
                }
                else if (pdfViewer.SelectedAnnotation is UnderlineAnnotation underlineAnnotation)
                {
                    fillOpacity = underlineAnnotation.Opacity;
                }
                else if (pdfViewer.SelectedAnnotation is StrikeOutAnnotation strikeOutAnnotation)
                {
                    fillOpacity = strikeOutAnnotation.Opacity;
                }
                else if (pdfViewer.SelectedAnnotation is HighlightAnnotation highlightAnnotation)
                {
                    fillOpacity = highlightAnnotation.Opacity;
                }
                else if (pdfViewer.SelectedAnnotation is SquigglyAnnotation squigglyAnnotation)
                {
                    fillOpacity = squigglyAnnotation.Opacity;
                }
                else if (pdfViewer.SelectedAnnotation is StickyNoteAnnotation stickyNoteAnnotation)
                {
                    fillOpacity = stickyNoteAnnotation.Opacity;
                }
                else if (pdfViewer.SelectedAnnotation is StampAnnotation stampAnnotation)
                {
                    fillOpacity = stampAnnotation.Opacity;
                }
            }
            else
            {
                switch (pdfViewer.AnnotationMode)
                {
                    case AnnotationMode.Square:
                        borderWidth = pdfViewer.AnnotationSettings.Square.BorderWidth;
                        strokeOpacity = pdfViewer.AnnotationSettings.Square.Opacity;
                        fillOpacity = pdfViewer.AnnotationSettings.Square.FillColor.Alpha;
                        break;
                    case AnnotationMode.Circle:
                        borderWidth = pdfViewer.AnnotationSettings.Circle.BorderWidth;
                        strokeOpacity = pdfViewer.AnnotationSettings.Circle.Opacity;
                        fillOpacity = pdfViewer.AnnotationSettings.Circle.FillColor.Alpha;
                        break;
                    case AnnotationMode.Line:
                        borderWidth = pdfViewer.AnnotationSettings.Line.BorderWidth;
                        strokeOpacity = pdfViewer.AnnotationSettings.Line.Opacity;
                        fillOpacity = pdfViewer.AnnotationSettings.Line.FillColor.Alpha;
                        break;
                    case AnnotationMode.Polyline:
                        borderWidth=    pdfViewer.AnnotationSettings.Polyline.BorderWidth;
                        strokeOpacity=pdfViewer.AnnotationSettings.Polyline.Opacity;
                        fillOpacity=pdfViewer.AnnotationSettings.Polyline.FillColor.Alpha;
                        break;
                    case AnnotationMode.Polygon:
                        borderWidth = pdfViewer.AnnotationSettings.Polygon.BorderWidth;
                        strokeOpacity=pdfViewer.AnnotationSettings.Polygon.Opacity;
                        fillOpacity=pdfViewer.AnnotationSettings.Polygon.FillColor.Alpha;
                        break;
                    case AnnotationMode.Arrow:
                        borderWidth = pdfViewer.AnnotationSettings.Arrow.BorderWidth;
                        strokeOpacity=pdfViewer.AnnotationSettings.Arrow.Opacity;
                        fillOpacity=pdfViewer.AnnotationSettings.Arrow.FillColor.Alpha;
                        break;
                    case AnnotationMode.Ink:
                        borderWidth = pdfViewer.AnnotationSettings.Ink.BorderWidth;
                        strokeOpacity= pdfViewer.AnnotationSettings.Ink.Opacity;
                        break;
                    case AnnotationMode.InkEraser:
                        borderWidth= pdfViewer.AnnotationSettings.InkEraser.Thickness;
                        break;
                    case AnnotationMode.Highlight:
                        fillOpacity = pdfViewer.AnnotationSettings.Highlight.Opacity;
                        break;
                    case AnnotationMode.Underline:
                        fillOpacity=pdfViewer.AnnotationSettings.Underline.Opacity;
                        break;
                    case AnnotationMode.StrikeOut:
                        fillOpacity=pdfViewer.AnnotationSettings.StrikeOut.Opacity;
                        break;
                    case AnnotationMode.Squiggly:
                        fillOpacity=pdfViewer.AnnotationSettings.Squiggly.Opacity;
                        break;
                    case AnnotationMode.FreeText:
                        fontOpacity=pdfViewer.AnnotationSettings.FreeText.Color.Alpha;
                        fillOpacity=pdfViewer.AnnotationSettings.FreeText.FillColor.Alpha;
                        borderWidth=pdfViewer.AnnotationSettings.FreeText.BorderWidth;
                        fontsize=pdfViewer.AnnotationSettings.FreeText.FontSize;
                        strokeOpacity=pdfViewer.AnnotationSettings.FreeText.BorderColor.Alpha;
                        break;
                    case AnnotationMode.StickyNote:
                        fillOpacity=pdfViewer.AnnotationSettings.StickyNote.Color.Alpha;
                        break;
                    case AnnotationMode.Stamp:
                        fillOpacity = pdfViewer.AnnotationSettings.Stamp.Opacity;
                        break;
                }
            }
            if (IsThicknessToolbarVisible)
            {
                slider.Interval = 1;
                slider.Tooltip.NumberFormat = "0";
                if (pdfViewer.AnnotationMode == AnnotationMode.InkEraser)
                {
                    slider.Minimum = minimumEraserThickness;
                    slider.Maximum = maximumEraserThickness;
                }
                else
                {
                    slider.Minimum = minimumThickness;
                    slider.Maximum = maximumThickness;
                }
                slider.Value = borderWidth;
            }
            else if (IsFillOpacityToolbarVisible || IsFreetextFillColorChanging)
            {
                slider.Interval = 0.1;
                slider.Tooltip.NumberFormat = "0.0";
                slider.Minimum = minimumOpacity;
                slider.Maximum = maximumOpacity;
                slider.Value = fillOpacity;
            }
            else if (IsStrokeOpacityToolbarVisible)
            {
                slider.Interval = 0.1;
                slider.Tooltip.NumberFormat = "0.0";
                slider.Minimum = minimumOpacity;
                slider.Maximum = maximumOpacity;
                slider.Value = strokeOpacity;
            }
            else if (IsFreeTextFontColorPalatteVisible)
            {
                slider.Interval = 0.1;
                slider.Tooltip.NumberFormat = "0.0";
                slider.Minimum = minimumOpacity;
                slider.Maximum = maximumOpacity;
                slider.Value = fontOpacity;
            }
            else if (IsTextSizeToolbarVisible)
            {
                slider.Interval = 1;
                slider.Tooltip.NumberFormat = "0";
                slider.Minimum = 2;
                slider.Maximum = 16;
                slider.Value = fontsize;
            }
        }

        #endregion

        #region Event handling
        void Slider_ValueChangeEnd(object? sender, EventArgs e)
        {
            if (IsThicknessToolbarVisible)
            {
                OnThicknessChanges(slider.Value);
            }
            else if (IsFillOpacityToolbarVisible || IsStrokeOpacityToolbarVisible || IsFreetextStrokeColorChanging || IsFreeTextFontColorPalatteVisible ||
                IsFreetextFillColorChanging)
            {
                OnOpacityChanges((float)slider.Value);
            }
            else if (IsTextSizeToolbarVisible)
            {
                OnTextSizeChanges(slider.Value);
            }
        }
        #endregion

        #region Property handling
        private void OnTextSizeChanges(double newValue)
        {
            if (pdfViewer.SelectedAnnotation != null)
            {
                if (pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                {
                    freeTextAnnotation.FontSize = (float)newValue;
                }
            }
            else
            {
                pdfViewer.AnnotationSettings.FreeText.FontSize = (float)newValue;
            }
        }

        void OnThicknessChanges(object parameter)
        {
            if (parameter is double newValue)
            {
                float thickness = (float)newValue;
                if (pdfViewer.SelectedAnnotation != null)
                {
                    if (pdfViewer.SelectedAnnotation is ShapeAnnotation shapeAnnotation)
                    {
                        shapeAnnotation.BorderWidth = thickness;
                    }
                    else if (pdfViewer.SelectedAnnotation is InkAnnotation inkAnnotation)
                    {
                        inkAnnotation.BorderWidth = thickness;
                    }
                    else if (pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                    {
                        freeTextAnnotation.BorderWidth = thickness;
                    }
                    slider.Value = thickness;
                }
                else
                {
                    switch (pdfViewer.AnnotationMode)
                    {
                        case AnnotationMode.Square:
                            pdfViewer.AnnotationSettings.Square.BorderWidth = thickness;
                            break;
                        case AnnotationMode.Circle:
                            pdfViewer.AnnotationSettings.Circle.BorderWidth = thickness;
                            break;
                        case AnnotationMode.Line:
                            pdfViewer.AnnotationSettings.Line.BorderWidth = thickness;
                            break;
                        case AnnotationMode.Arrow:
                            pdfViewer.AnnotationSettings.Arrow.BorderWidth = thickness;
                            break;
                        case AnnotationMode.Polyline:
                            pdfViewer.AnnotationSettings.Polyline.BorderWidth = thickness;
                            break;
                        case AnnotationMode.Polygon:
                            pdfViewer.AnnotationSettings.Polygon.BorderWidth = thickness;
                            break;
                        case AnnotationMode.Ink:
                            pdfViewer.AnnotationSettings.Ink.BorderWidth = thickness;
                            break;
                        case AnnotationMode.InkEraser:
                            pdfViewer.AnnotationSettings.InkEraser.Thickness = thickness;
                            break;
                        case AnnotationMode.FreeText:
                            pdfViewer.AnnotationSettings.FreeText.BorderWidth = thickness;
                            break;
                    }
                    slider.Value = thickness;
                }
            }
        }

        void OnOpacityChanges(object parameter)
        {
            if (parameter is float newValue)
            {
                if (pdfViewer.SelectedAnnotation != null)
                {
                    if (IsFillOpacityToolbarVisible)
                    {
                        if (pdfViewer.SelectedAnnotation is ShapeAnnotation shapeAnnotation)
                        {
                            shapeAnnotation.FillColor = shapeAnnotation.FillColor.WithAlpha(newValue);
                        }
                        else if (pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                        {
                            freeTextAnnotation.FillColor = freeTextAnnotation.FillColor.WithAlpha(newValue);
                        }
                        else
                            pdfViewer.SelectedAnnotation.Opacity = newValue;
                    }
                    else
                    {
                        if (pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                        {
                            if (IsFreeTextFontColorPalatteVisible)
                            {
                                freeTextAnnotation.Color = freeTextAnnotation.Color.WithAlpha(newValue);
                            }
                            else if (IsFreetextFillColorChanging)
                            {
                                freeTextAnnotation.FillColor = freeTextAnnotation.FillColor.WithAlpha(newValue);
                            }
                            else if (IsStrokeOpacityToolbarVisible)
                            {
                                freeTextAnnotation.BorderColor = freeTextAnnotation.BorderColor.WithAlpha(newValue);
                            }
                        }
                        else if (IsStrokeOpacityToolbarVisible)
                        {
                            if (pdfViewer.SelectedAnnotation is ShapeAnnotation shapeAnnotation)
                            {
                                shapeAnnotation.Color = shapeAnnotation.Color.WithAlpha(newValue);
                            }
                            else
                                pdfViewer.SelectedAnnotation.Opacity = newValue;
                        }
                    }
                }
                else
                {
                    if (IsStrokeOpacityToolbarVisible)
                    {
                        switch (pdfViewer.AnnotationMode)
                        {
                            case AnnotationMode.Square:
                                pdfViewer.AnnotationSettings.Square.Color = pdfViewer.AnnotationSettings.Square.Color.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Circle:
                                pdfViewer.AnnotationSettings.Circle.Color = pdfViewer.AnnotationSettings.Circle.Color.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Line:
                                pdfViewer.AnnotationSettings.Line.Color = pdfViewer.AnnotationSettings.Line.Color.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Arrow:
                                pdfViewer.AnnotationSettings.Arrow.Color = pdfViewer.AnnotationSettings.Arrow.Color.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Polygon:
                                pdfViewer.AnnotationSettings.Polygon.Color = pdfViewer.AnnotationSettings.Polygon.Color.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Polyline:
                                pdfViewer.AnnotationSettings.Polyline.Color = pdfViewer.AnnotationSettings.Polyline.Color.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Squiggly:
                                pdfViewer.AnnotationSettings.Squiggly.Opacity = newValue;
                                break;
                            case AnnotationMode.StrikeOut:
                                pdfViewer.AnnotationSettings.StrikeOut.Opacity = newValue;
                                break;
                            case AnnotationMode.Highlight:
                                pdfViewer.AnnotationSettings.Highlight.Opacity = newValue;
                                break;
                            case AnnotationMode.Underline:
                                pdfViewer.AnnotationSettings.Underline.Opacity = newValue;
                                break;
                            case AnnotationMode.Ink:
                                pdfViewer.AnnotationSettings.Ink.Opacity = newValue;
                                break;
                            case AnnotationMode.FreeText:
                                if (IsFreeTextFontColorPalatteVisible)
                                    pdfViewer.AnnotationSettings.FreeText.Color = pdfViewer.AnnotationSettings.FreeText.Color.WithAlpha(newValue);
                                else
                                    pdfViewer.AnnotationSettings.FreeText.BorderColor = pdfViewer.AnnotationSettings.FreeText.BorderColor.WithAlpha(newValue);
                                break;
                            case AnnotationMode.StickyNote:
                                pdfViewer.AnnotationSettings.StickyNote.Color = pdfViewer.AnnotationSettings.StickyNote.Color.WithAlpha(newValue);
                                break;
                        }
                    }
                    else if (IsFillOpacityToolbarVisible)
                    {
                        switch (pdfViewer.AnnotationMode)
                        {
                            case AnnotationMode.Square:
                                pdfViewer.AnnotationSettings.Square.FillColor = pdfViewer.AnnotationSettings.Square.FillColor.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Circle:
                                pdfViewer.AnnotationSettings.Circle.FillColor = pdfViewer.AnnotationSettings.Circle.FillColor.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Line:
                                pdfViewer.AnnotationSettings.Line.FillColor = pdfViewer.AnnotationSettings.Line.FillColor.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Arrow:
                                pdfViewer.AnnotationSettings.Arrow.FillColor = pdfViewer.AnnotationSettings.Arrow.FillColor.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Polygon:
                                pdfViewer.AnnotationSettings.Polygon.FillColor = pdfViewer.AnnotationSettings.Polygon.FillColor.WithAlpha(newValue);
                                break;
                            case AnnotationMode.FreeText:
                                pdfViewer.AnnotationSettings.FreeText.FillColor = pdfViewer.AnnotationSettings.FreeText.FillColor.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Squiggly:
                                pdfViewer.AnnotationSettings.Squiggly.Opacity = newValue;
                                break;
                            case AnnotationMode.StrikeOut:
                                pdfViewer.AnnotationSettings.StrikeOut.Opacity = newValue;
                                break;
                            case AnnotationMode.Highlight:
                                pdfViewer.AnnotationSettings.Highlight.Opacity = newValue;
                                break;
                            case AnnotationMode.Underline:
                                pdfViewer.AnnotationSettings.Underline.Opacity = newValue;
                                break;
                            case AnnotationMode.StickyNote:
                                pdfViewer.AnnotationSettings.StickyNote.Color = pdfViewer.AnnotationSettings.StickyNote.Color.WithAlpha(newValue);
                                break;
                            case AnnotationMode.Stamp:
                                pdfViewer.AnnotationSettings.Stamp.Opacity = newValue;
                                break;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
