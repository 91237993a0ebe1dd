/*
 * Holds one application record for a firm and its contact person, and keeps it saved as it is
 * edited. Most editable setters store the value, call OnPropertyChanged and, while IsUpdate is
 * true, pass the whole object to DBUpdate<object>.UpdateResumeDetails, so each edit becomes one
 * save call. Setters for name parts and address parts first rebuild ContactPersonFullName or
 * FullAddress through the two static helpers, so the object passed to the save already carries the
 * new derived text. The file also defines ResumesAmount, a count paired with a chart kind, and
 * ResumeState, a state entry with notifying StateId and Date.
 */
namespace ResumeManagerApp.Code.Models;

using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Events;

/// <summary>
/// IsUpdate acts as the save switch. A loader should fill every property while IsUpdate is false
/// and set it to true afterwards. Otherwise each assignment triggers its own save call with a
/// half-filled object.
/// </summary>
public class ResumeDetails : Code.ViewModels.BaseViewModel
{
    /// <summary>
    /// ID, FirmId, CPId, SalaryRange, IsHaveDocuments and IsUpdate neither notify nor save. The
    /// other backing fields sit behind setters that call OnPropertyChanged.
    /// </summary>
    private int id;
    private int stateId;
    private string firmName;
    private string contactPersonFirstName;
    private string contactPersonLastName;
    private string salutation;
    private string contactPersonFullName;
    private string contactPersonPosition;
    private string phone;
    private string email;
    private string street;
    private string houseNumber;
    private string postalCode;
    private string localArea;
    private string zIPPlus4Code;
    private string postCode8;
    private string postBox;
    private string city;
    private string country;
    private string fullAddress;
    private string resumeTitle;
    private string referenceNumber;
    private string url;
    private string site;
    private string salary;
    private string dateStart;
    private string dateResume;
    private string comment;
    private string resumeState;
    private bool isButtonVisible;
    private bool isLableVisible;

    public ResumeDetails()
    {
    }

    public delegate void ButtonClickedHandler(object sender, VacancyCheckEventArgs e);

    public bool IsHaveDocuments { get; set; }

    /// <summary>
    /// Gate for the save call in the setters. Switching it on does not save anything by itself, so
    /// values set before it became true stay unsaved until another saving setter runs.
    /// </summary>
    public bool IsUpdate { get; set; }

    public int ID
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

    public int FirmId { get; set; }

    public int CPId { get; set; }

    public int StateId
    {
        get
        {
            return stateId;
        }

        set
        {
            stateId = value;
            // While IsUpdate is true this saves on every assignment, including a repeat of the
            // same value, because there is no equality check.
            OnPropertyChanged(nameof(StateId));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string FirmName
    {
        get
        {
            return firmName;
        }

        set
        {
            firmName = value;
            OnPropertyChanged(nameof(FirmName));
            // The save is skipped for a null or empty firm name, so clearing the name only changes
            // the in-memory value. The other saving setters pass on whatever value they get.
            if (IsUpdate && !string.IsNullOrEmpty(firmName))
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string ContactPersonFirstName
    {
        get
        {
            return contactPersonFirstName;
        }

        set
        {
            contactPersonFirstName = value;
            OnPropertyChanged(nameof(ContactPersonFirstName));
            // The full name is rebuilt before the save, so the object handed to
            // UpdateResumeDetails already matches. For example, Salutation "Mr", first name "John"
            // and last name "Smith" give "Mr John Smith".
            ContactPersonFullName = GetContactPersonFullName(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string ContactPersonLastName
    {
        get
        {
            return contactPersonLastName;
        }

        set
        {
            contactPersonLastName = value;
            OnPropertyChanged(nameof(ContactPersonLastName));
            // Same order as the first-name setter: rebuild the full name, then save.
            ContactPersonFullName = GetContactPersonFullName(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string Salutation
    {
        get
        {
            return salutation;
        }

        set
        {
            salutation = value;
            OnPropertyChanged(nameof(Salutation));
            // When the salutation equals the resource string ChangeResumeSelect, the value is
            // stored and notified, but the full name keeps its old text and no save happens.
            if (salutation != Resx.AppResource.ChangeResumeSelect)
            {
                ContactPersonFullName = GetContactPersonFullName(this);
                if (IsUpdate)
                {
                    DBUpdate<object>.UpdateResumeDetails(this);
                }
            }
        }
    }

    /// <summary>
    /// Derived value whose setter only notifies and never saves. A direct assignment is overwritten
    /// the next time a name part or the salutation changes.
    /// </summary>
    public string ContactPersonFullName
    {
        get
        {
            return contactPersonFullName;
        }

        set
        {
            contactPersonFullName = value;
            OnPropertyChanged(nameof(ContactPersonFullName));
        }
    }

    public string ContactPersonPosition
    {
        get
        {
            return contactPersonPosition;
        }

        set
        {
            contactPersonPosition = value;
            OnPropertyChanged(nameof(ContactPersonPosition));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string Phone
    {
        get
        {
            return phone;
        }

        set
        {
            phone = value;
            OnPropertyChanged(nameof(Phone));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string EMail
    {
        get
        {
            return email;
        }

        set
        {
            email = value;
            OnPropertyChanged(nameof(EMail));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            // Each address-part setter rebuilds FullAddress even while IsUpdate is false, so the
            // formatted text stays current during loading. It uses whatever culture is active at
            // the moment of that set.
            FullAddress = GetFirmsFullAddress(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            FullAddress = GetFirmsFullAddress(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            FullAddress = GetFirmsFullAddress(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            FullAddress = GetFirmsFullAddress(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            FullAddress = GetFirmsFullAddress(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            FullAddress = GetFirmsFullAddress(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            FullAddress = GetFirmsFullAddress(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            FullAddress = GetFirmsFullAddress(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            FullAddress = GetFirmsFullAddress(this);
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    /// <summary>
    /// Derived like ContactPersonFullName: it only notifies, and a direct assignment lasts only
    /// until the next address part changes.
    /// </summary>
    public string FullAddress
    {
        get
        {
            return fullAddress;
        }

        set
        {
            fullAddress = value;
            OnPropertyChanged(nameof(FullAddress));
        }
    }

    public string ResumeTitle
    {
        get
        {
            return resumeTitle;
        }

        set
        {
            resumeTitle = value;
            OnPropertyChanged(nameof(ResumeTitle));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string ReferenceNumber
    {
        get
        {
            return referenceNumber;
        }

        set
        {
            referenceNumber = value;
            OnPropertyChanged(nameof(ReferenceNumber));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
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
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string Site
    {
        get
        {
            return site;
        }

        set
        {
            site = value;
            OnPropertyChanged(nameof(Site));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string Salary
    {
        get
        {
            return salary;
        }

        set
        {
            salary = value;
            OnPropertyChanged(nameof(Salary));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    /// <summary>
    /// Plain auto-property with no notification and no save.
    /// </summary>
    public string SalaryRange { get; set; }

    public string DateStart
    {
        get
        {
            if (!string.IsNullOrEmpty(dateStart))
            {
                dateStart.Replace("00:00:00", string.Empty).Trim();
            }

            return dateStart;
        }

        set
        {
            // Removes every "00:00:00" occurrence and trims, so a value whose time part is
            // midnight keeps only the text before it. A null value stays null because of ?..
            dateStart = value?.Replace("00:00:00", string.Empty).Trim();
            OnPropertyChanged(nameof(DateStart));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string DateResume
    {
        get
        {
            if (!string.IsNullOrEmpty(dateResume))
            {
                dateResume.Replace("00:00:00", string.Empty).Trim();
            }

            return dateResume;
        }

        set
        {
            // Same trimming as DateStart, but this setter only notifies and never calls
            // UpdateResumeDetails.
            dateResume = value?.Replace("00:00:00", string.Empty).Trim();
            OnPropertyChanged(nameof(DateResume));
        }
    }

    public string Comment
    {
        get
        {
            return comment;
        }

        set
        {
            comment = value;
            OnPropertyChanged(nameof(Comment));
            if (IsUpdate)
            {
                DBUpdate<object>.UpdateResumeDetails(this);
            }
        }
    }

    public string ResumeState
    {
        get
        {
            return resumeState;
        }

        set
        {
            // Notifies only. Changing the state text does not trigger a save.
            resumeState = value;
            OnPropertyChanged(nameof(ResumeState));
        }
    }

    public bool IsButtonVisible
    {
        get
        {
            return isButtonVisible;
        }

        set
        {
            isButtonVisible = value;
            OnPropertyChanged(nameof(IsButtonVisible));
        }
    }

    public bool IsLableVisible
    {
        get
        {
            return isLableVisible;
        }

        set
        {
            isLableVisible = value;
            OnPropertyChanged(nameof(IsLableVisible));
        }
    }

    /// <summary>
    /// Builds a multi-line address whose layout depends on CultureInfo.CurrentCulture. English
    /// cultures put HouseNumber before Street and use PostCode8. French puts PostalCode before City
    /// on the second line. Every other language puts Street before HouseNumber and uses PostalCode.
    /// </summary>
    public static string GetFirmsFullAddress(ResumeDetails resume)
    {
        var langTwoLetter = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        var strAddress = string.Empty;
        // The three English checks exclude one another by culture name, so exactly one assigns
        // strAddress. en-US and en-CA add ZIPPlus4Code after PostCode8, and en-AU omits it. Any
        // other English culture, such as en-GB, puts LocalArea, City, PostCode8 and Country on
        // separate lines.
        if (langTwoLetter.Equals("en"))
        {
            if (System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-US") ||
                System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-CA"))
            {
                // The PO Box line appears only when PostBox is non-empty. Null parts elsewhere
                // concatenate as empty text and leave stray spaces or blank lines.
                strAddress = resume.HouseNumber + " " + resume.Street + Environment.NewLine +
                             (string.IsNullOrEmpty(resume.PostBox) ? string.Empty : "PO Box " + resume.PostBox + Environment.NewLine) + resume.City
                             + " " + resume.PostCode8 + " " + resume.ZIPPlus4Code + Environment.NewLine + resume.Country;
            }

            if (System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-AU"))
            {
                strAddress = resume.HouseNumber + " " + resume.Street + Environment.NewLine +
                             (string.IsNullOrEmpty(resume.PostBox) ? string.Empty : "PO Box " + resume.PostBox + Environment.NewLine) + resume.City
                             + " " + resume.PostCode8 + Environment.NewLine + resume.Country;
            }

            if (!System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-US") && !System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-CA") &&
                !System.Globalization.CultureInfo.CurrentCulture.Name.Equals("en-AU"))
            {
                strAddress = resume.HouseNumber + " " + resume.Street + Environment.NewLine +
                             (string.IsNullOrEmpty(resume.PostBox) ? string.Empty : "PO Box " + resume.PostBox + Environment.NewLine) + resume.LocalArea + Environment.NewLine + resume.City
                             + Environment.NewLine + resume.PostCode8 + Environment.NewLine + resume.Country;
            }
        }
        else if (langTwoLetter.Equals("fr"))
        {
            strAddress = resume.HouseNumber + " " + resume.Street + Environment.NewLine + resume.PostalCode + " " + resume.City + Environment.NewLine + resume.Country;
        }
        else
        {
            // For example, Street "Main St", HouseNumber "5", PostalCode "12345", City "Town" and
            // Country "Land" give "Main St 5", "12345 Town" and "Land" on three lines.
            strAddress = resume.Street + " " + resume.HouseNumber + Environment.NewLine + resume.PostalCode + " " + resume.City + Environment.NewLine + resume.Country;
        }

        // Trim removes the leading and trailing spaces and newlines left by empty parts. Blank
        // lines in the middle remain.
        return strAddress.Trim();
    }

    public static string GetContactPersonFullName(ResumeDetails resume)
    {
        // Missing parts concatenate as empty text, and TrimStart strips only the front. With no
        // salutation, " John Smith" becomes "John Smith", but a missing last name leaves a
        // trailing space, as in "Mr John ".
        return (resume.Salutation + " " + resume.ContactPersonFirstName + " " + resume.ContactPersonLastName).TrimStart();
    }

    /// <summary>
    /// Copies only Street, HouseNumber, City (as Town) and PostalCode. PostCode8, ZIPPlus4Code,
    /// PostBox and Country are not carried over.
    /// </summary>
    public Address GetAddress() => new ()
    {
        Street = Street,
        HouseNumber = HouseNumber,
        Town = City,
        PostalCode = PostalCode,
    };
}

/// <summary>
/// A plain count paired with a chart-kind label, with no change notification.
/// </summary>
public class ResumesAmount
{
    public int Amount { get; set; }

    public string ResumeChartKind { get; set; }
}

#pragma warning disable IDE1006 // Naming Styles
/// <summary>
/// State entry tied to a resume through ResumeId. Only StateId and Date call OnPropertyChanged, so
/// bound views see changes to those two but not to Id, ResumeId, Name or SelectedIndex.
/// </summary>
public class ResumeState : Code.ViewModels.BaseViewModel
{
    private int id;
    private int resumeId;
    private int stateId;
    private string name;
    private string date;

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

    public int ResumeId
    {
        get
        {
            return resumeId;
        }

        set
        {
            resumeId = value;
        }
    }


    public int SelectedIndex { get; set; }

    public int StateId
    {
        get
        {
            return stateId;
        }

        set
        {
            stateId = value;
            OnPropertyChanged(nameof(StateId));
        }
    }

    public string Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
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
}
#pragma warning restore IDE1006 // Naming Styles
