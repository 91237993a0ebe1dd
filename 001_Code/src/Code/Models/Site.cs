namespace ResumeManagerApp.Code.Models;

public class Site : Code.ViewModels.BaseViewModel
{
    private string id;
    private bool selected;
    private string url;
    private string name;
    private string date;

    /// <summary>
    /// The url field starts null, so this check always passes here. An object initializer runs
    /// after the constructor, so a Url given there replaces the prefix.
    /// </summary>
    public Site()
    {
        if (string.IsNullOrEmpty(Url))
        {
            Url = "https://www.";
        }
    }

    public string Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public bool IsSelected
    {
        get
        {
            return selected;
        }

        set
        {
            selected = value;
            OnPropertyChanged(nameof(IsSelected));
        }
    }

    public string Url
    {
        get
        {
            return url;
        }

        set
        {
            url = value;
            OnPropertyChanged(nameof(Url));
        }
    }

    #pragma warning disable IDE1006 // Naming Styles
    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    public string Date
    {
        get
        {
            return date;
        }

        set
        {
            date = value;
            OnPropertyChanged(nameof(Date));
        }
    }
    #pragma warning restore IDE1006 // Naming Styles
}
