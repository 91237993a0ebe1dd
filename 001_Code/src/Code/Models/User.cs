/*
 * Holds the app user's own name, phones and address, and every property except Id calls
 * OnPropertyChanged. Three methods reshape the address. GetAddress copies it into an Address
 * object, and GetAddressString gives a two-line street-and-town text. The static GetPostENAddress
 * formats the user held in App.User as an English-style postal block chosen by the current
 * culture.
 */
namespace ResumeManagerApp.Code.Models;

public class User : ViewModels.BaseViewModel
{
    private int id;
    /// <summary>
    /// Names, street, house number, postal code and city start as empty strings. Phones, PostCode8,
    /// ZIPPlus4Code, PostBox, LocalArea, Country and DefaultAppTitle start null. Concatenation
    /// treats both the same, but direct string method calls on the null ones need a check first.
    /// </summary>
    private string firstName = string.Empty;
    private string lastName = string.Empty;
    private string street = string.Empty;
    private string mobilePhone;
    private string landlinePhone;
    private string houseNumber = string.Empty;
    private string postalCode = string.Empty;
    private string zIPPlus4Code;
    private string postCode8;
    private string postBox;
    private string city = string.Empty;
    private string localArea;
    private string country;
    private string defaultAppTitle;

    public User()
    {
    }

    public int Id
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

    public string FirstName
    {
        get
        {
            return firstName;
        }

        set
        {
            firstName = value;
            OnPropertyChanged(nameof(FirstName));
        }
    }

    public string LastName
    {
        get
        {
            return lastName;
        }

        set
        {
            lastName = value;
            OnPropertyChanged(nameof(LastName));
        }
    }

    public string Street
    {
        get
        {
            return street;
        }

        set
        {
            street = value;
            OnPropertyChanged(nameof(Street));
        }
    }

    public string MobilePhone
    {
        get
        {
            return mobilePhone;
        }

        set
        {
            mobilePhone = value;
            OnPropertyChanged(nameof(MobilePhone));
        }
    }

    public string LandlinePhone
    {
        get
        {
            return landlinePhone;
        }

        set
        {
            landlinePhone = value;
            OnPropertyChanged(nameof(LandlinePhone));
        }
    }

    public string HouseNumber
    {
        get
        {
            return houseNumber;
        }

        set
        {
            houseNumber = value;
            OnPropertyChanged(nameof(HouseNumber));
        }
    }

    public string PostalCode
    {
        get
        {
            return postalCode;
        }

        set
        {
            postalCode = value;
            OnPropertyChanged(nameof(PostalCode));
        }
    }

    public string PostCode8
    {
        get
        {
            return postCode8;
        }

        set
        {
            postCode8 = value;
            OnPropertyChanged(nameof(PostCode8));
        }
    }

    public string ZIPPlus4Code
    {
        get
        {
            return zIPPlus4Code;
        }

        set
        {
            zIPPlus4Code = value;
            OnPropertyChanged(nameof(ZIPPlus4Code));
        }
    }

    public string PostBox
    {
        get
        {
            return postBox;
        }

        set
        {
            postBox = value;
            OnPropertyChanged(nameof(PostBox));
        }
    }

    public string City
    {
        get
        {
            return city;
        }

        set
        {
            city = value;
            OnPropertyChanged(nameof(City));
        }
    }

    public string LocalArea
    {
        get
        {
            return localArea;
        }

        set
        {
            localArea = value;
            OnPropertyChanged(nameof(LocalArea));
        }
    }

    public string Country
    {
        get
        {
            return country;
        }

        set
        {
            country = value;
            OnPropertyChanged(nameof(Country));
        }
    }

    public string DefaultAppTitle
    {
        get
        {
            return defaultAppTitle;
        }

        set
        {
            defaultAppTitle = value;
            OnPropertyChanged(nameof(DefaultAppTitle));
        }
    }

    /// <summary>
    /// Unlike ResumeDetails.GetAddress, this also copies PostCode8 and ZIPPlus4Code. City again
    /// maps to Town.
    /// </summary>
    public Address GetAddress() => new ()
    {
        Street = Street,
        HouseNumber = HouseNumber,
        Town = City,
        PostalCode = PostalCode,
        PostCode8 = PostCode8,
        ZipPlus4Code = ZIPPlus4Code,
    };

    /// <summary>
    /// Gives "Street HouseNumber", a newline, then "PostalCode City", with no country and no
    /// trimming. Appending a null string adds nothing, so with all fields empty the result is a
    /// space, a newline and a space.
    /// </summary>
    public string GetAddressString()
    {
        System.Text.StringBuilder stringBuilder = new();
        stringBuilder.Append(Street);
        stringBuilder.Append(' ');
        stringBuilder.Append(HouseNumber);
        stringBuilder.AppendLine();
        stringBuilder.Append(PostalCode);
        stringBuilder.Append(' ');
        stringBuilder.Append(City);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Reads App.User rather than this instance, so the result depends only on the app's current
    /// user, whichever User object the call goes through. It returns an empty string for any
    /// non-English culture.
    /// </summary>
    public static string GetPostENAddress()
    {
        var user = App.User;
        var nl = Environment.NewLine;
        var address = string.Empty;
        var langTwoLetter = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        if (langTwoLetter.Equals("en"))
        {
            if (System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-US"))
            {
                // For en-US the lines are the first and last name, "HouseNumber Street", an
                // optional PO Box line, "City PostCode8 ZIPPlus4Code", then Country. No Trim is
                // applied, so empty parts leave stray spaces and blank lines.
                address = user.FirstName + " " + user.LastName + nl + user.HouseNumber + " " + user.Street + Environment.NewLine + (string.IsNullOrEmpty(user.PostBox) ? string.Empty : "PO Box " + user.PostBox + Environment.NewLine)
                          + user.City + " " + user.PostCode8 + " " + user.ZIPPlus4Code + Environment.NewLine + user.Country;
            }

            if (System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-AU"))
            {
                address = user.FirstName + " " + user.LastName + nl + user.HouseNumber + " " + user.Street + Environment.NewLine + (string.IsNullOrEmpty(user.PostBox) ? string.Empty : "PO Box " + user.PostBox + Environment.NewLine)
                          + user.City + " " + user.PostCode8 + Environment.NewLine + user.Country;
            }

            // Only en-US and en-AU get their own layouts here. en-CA falls into this branch, with
            // LocalArea, City and PostCode8 on separate lines, whereas GetFirmsFullAddress groups
            // en-CA with en-US.
            if (!System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-US") && !System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-AU"))
            {
                address = user.FirstName + " " + user.LastName + nl + user.HouseNumber + " " + user.Street + Environment.NewLine + (string.IsNullOrEmpty(user.PostBox) ? string.Empty : "PO Box " + user.PostBox + Environment.NewLine)
                          + user.LocalArea + Environment.NewLine + user.City + Environment.NewLine + user.PostCode8 + Environment.NewLine + user.Country;
            }
        }

        return address;
    }
}
