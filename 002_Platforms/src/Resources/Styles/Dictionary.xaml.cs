/*
 * Code-behind for the XAML style dictionary that Alert reads by key for popup styles.
 */
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Popup;

namespace Fenlemex.Api;

public partial class Dictionary : ResourceDictionary
{
    public Dictionary()
    {
        InitializeComponent();
    }
}
