/*
 * Footer view that captures a handwritten signature and shows a place-and-date line. The view is
 * its own binding context. Each finished stroke stores the pad's image as a PNG stream and shows
 * the clear button; clearing empties the pad, drops the stream and hides the button again.
 */
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using ResumeManagerApp.Code.Cv.Code.Models;
using ResumeManagerApp.Code.Cv.Resx;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.SignaturePad;
using System;
using System.ComponentModel;
using Colors = Microsoft.Maui.Graphics.Colors;
using ImageFileFormat = Syncfusion.Maui.Core.ImageFileFormat;
using ImageSource = Microsoft.Maui.Controls.ImageSource;
using Path = System.IO.Path;

namespace ResumeManagerApp.Code.Cv.Code.Controls;

public partial class DocumentFooterContent : ContentView
{
  public static readonly BindableProperty IsSignatureVisibleProperty =
          BindableProperty.Create(nameof(IsSignatureVisible), typeof(bool), typeof(DocumentFooterContent), true, BindingMode.TwoWay);


  public bool IsSignatureVisible
  {
    get => (bool)GetValue(IsSignatureVisibleProperty);
    set => SetValue(IsSignatureVisibleProperty, value);
  }





  public DocumentFooterContent()
  {
    InitializeComponent();

    // Starts with no place, just ", " plus today's short date, until the place entry changes.
    PlaceAndDate = ", " + DateTime.Now.ToShortDateString();

    UserSettings = DataAccess.Json.GetUserSettings();

    buttonClearSignature.IsVisible = false;


    // Binding to itself lets the XAML read PlaceAndDate, UserSettings and IsSignatureVisible
    // directly.
    this.BindingContext = this;
  }

  public UserSettings UserSettings { get; set; }

  public System.IO.Stream UserSignature { get; set; }

  public string PlaceAndDate { get; set; }

  public string CurrentDate => ", " + DateTime.Now.Date.ToShortDateString();


  private void SfSignaturePad_DrawStarted(object sender, CancelEventArgs e)
  {
    // Leaving Cancel false lets every stroke proceed.
    e.Cancel = false;
  }



  private async void SfSignaturePad_DrawCompleted(object sender, EventArgs e)
  {
    // Each completed stroke replaces the stream with an image of the whole pad so far.
    UserSignature = await signaturePad.GetStreamAsync(ImageFileFormat.Png);

    // Button löschen wird angezeigt nachdem ehre Unterschrift gezeichnet wurde!
    buttonClearSignature.IsVisible = true;
  }


  private void ButtonClearSignature_Clicked(object sender, EventArgs e)
  {
    signaturePad.Clear();
    UserSignature = null;

    // Button löschen wird wider ausgeblednet
    buttonClearSignature.IsVisible = false;
  }

  private void EntryPlace_TextChanged(object sender, TextChangedEventArgs e)
  {
    // Rebuilt from the stored settings city plus the current date, so "Berlin" gives "Berlin, "
    // followed by the date.
    PlaceAndDate = UserSettings.City + CurrentDate;
  }
}
