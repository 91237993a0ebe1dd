/*
 * Offers a fixed list of four CV background images and records the user's pick in the UserSettings
 * object passed to the constructor. The constructor fills the list and its row template,
 * preselects the item matching the saved file name, and then binds to itself. Tapping a row writes
 * that row's file name back into the same settings object.
 */
using ResumeManagerApp.Code.Cv.Code.Models;
using Syncfusion.Maui.ListView;
using System.Collections.ObjectModel;

namespace ResumeManagerApp.Code.Cv.Code.Controls;

public partial class PdfBackgroundContent : ContentView
{
    public PdfBackgroundContent(UserSettings userSettings)
    {
        InitializeComponent();

        Settings = userSettings;
        AddImages();

        // Must run after AddImages, because it reads ItemsSource and indexes into Images, which
        // AddImages creates.
        SelectStartItem();
        BindingContext = this;
    }

    public UserSettings Settings { get; set; }

    public ObservableCollection<ImageBackground> Images { get; set; }

    private void AddImages()
    {
        Images = new ObservableCollection<ImageBackground>
        {
            new ImageBackground
            {
                FileName = "cv_background_blank.png",
            },
            new ImageBackground
            {
                FileName = "cv_background1.png",
            },
            new ImageBackground
            {
                FileName = "cv_background2.png",
            },
            new ImageBackground
            {
                FileName = "cv_background3.png",
            },
        };

        ListViewBackgrounds.ItemTemplate = new DataTemplate(() =>
        {
            var cell = new ViewCell();

            var image = new Image
            {
                Margin = 5,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Colors.Gray,
            };
            // Each row shows the image whose name is held in FileName.
            image.SetBinding(Image.SourceProperty, nameof(ImageBackground.FileName));

            cell.View = image;

            return cell;
        });

        ListViewBackgrounds.ItemsSource = Images;
    }

    private void SelectStartItem()
    {
        string selectedFile = Settings.BackgroundFile;
        if ((ListViewBackgrounds.ItemsSource != null) && (!string.IsNullOrEmpty(selectedFile)))
        {
            // Indices follow the order of Images, so "cv_background2.png" gives 2, the third item.
            // Any unknown name falls back to 0, the blank background.
            int selectedIndex = selectedFile switch
            {
                "cv_background_blank.png" => 0,
                "cv_background1.png" => 1,
                "cv_background2.png" => 2,
                "cv_background3.png" => 3,
                _ => 0,
            };

            ListViewBackgrounds.SelectedItem = Images[selectedIndex];
        }
    }

    private void ListViewBackgrounds_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        // Taps on items that are not ImageBackground are ignored. The settings object is only
        // changed in memory; nothing is saved here.
        if (e.DataItem is ImageBackground item)
        {
            Settings.BackgroundFile = item.FileName;
        }
    }

    public class ImageBackground
    {
        public string FileName { get; set; }
    }
}
