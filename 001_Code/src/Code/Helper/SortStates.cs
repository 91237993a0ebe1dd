/*
 * View-model state for the sort buttons of four lists: companies, job exchanges, job offers and
 * resumes. Each class holds one SortOrder per sortable column and keeps at most one of them
 * active, because assigning any value other than SortOrder.NotDefined resets the sibling columns
 * to NotDefined. Every assignment calls OnPropertyChanged from BaseViewModel, even when the value
 * is unchanged, so bound views are notified each time.
 */
using ResumeManagerApp.Code.Enums;
using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Helper;

public class SortStatesCompaniesList : BaseViewModel
{
    private SortOrder sortOrderCompany;
    public SortOrder SortOrderCompany
    {
        get => sortOrderCompany;
        // Example: setting SortOrderCompany to a defined order stores it, notifies, then sets
        // SortOrderAmount to NotDefined; that inner setter sees NotDefined and doesn't cascade
        // back, which is what stops the two setters from recursing forever.
        set
        {
            sortOrderCompany = value;
            OnPropertyChanged(nameof(SortOrderCompany));
            if (value != SortOrder.NotDefined)
            {
                SortOrderAmount = SortOrder.NotDefined;
            }
        }
    }

        private SortOrder sortOrderAmount;
    public SortOrder SortOrderAmount
    {
        get => sortOrderAmount;
        set
        {
            sortOrderAmount = value;
            OnPropertyChanged(nameof(SortOrderAmount));
            // Assigning NotDefined clears only this column and leaves the other untouched, so both
            // columns can be NotDefined at once.
            if (value != SortOrder.NotDefined)
            {
                SortOrderCompany = SortOrder.NotDefined;
            }
        }
    }
}

/// <summary>
/// Same rule across three columns: choosing one clears the other two, and each clearing assignment
/// stops there because it writes NotDefined.
/// </summary>
public class SortStatesJobExchanges : BaseViewModel
{
    private SortOrder sortOrderDate;
    public SortOrder SortOrderDate
    {
        get => sortOrderDate;
        set
        {
            // The new value is stored and notified before the siblings are cleared, so a listener
            // reacting to this change can still see a sibling's old order.
            sortOrderDate = value;
            OnPropertyChanged(nameof(SortOrderDate));
            if (value != SortOrder.NotDefined)
            {
                SortOrderJobExchange = SortOrder.NotDefined;
                SortOrderJobAgent = SortOrder.NotDefined;
            }
        }
    }

    private SortOrder sortOrderJobExchange;
    public SortOrder SortOrderJobExchange
    {
        get => sortOrderJobExchange;
        set
        {
            sortOrderJobExchange = value;
            OnPropertyChanged(nameof(SortOrderJobExchange));
            if (value != SortOrder.NotDefined)
            {
                SortOrderDate = SortOrder.NotDefined;
                SortOrderJobAgent = SortOrder.NotDefined;
            }
        }
    }

    private SortOrder sortOrderJobAgent;
    public SortOrder SortOrderJobAgent
    {
        get => sortOrderJobAgent;
        set
        {
            sortOrderJobAgent = value;
            OnPropertyChanged(nameof(SortOrderJobAgent));
            if (value != SortOrder.NotDefined)
            {
                SortOrderDate = SortOrder.NotDefined;
                SortOrderJobExchange = SortOrder.NotDefined;
            }
        }
    }
}

/// <summary>
/// Two-column version: date and job-offer name exclude each other.
/// </summary>
public class SortStatesJobOffers : BaseViewModel
{
    private SortOrder sortOrderDate;
    public SortOrder SortOrderDate
    {
        get => sortOrderDate;
        set
        {
            sortOrderDate = value;
            OnPropertyChanged(nameof(SortOrderDate));
            if (value != SortOrder.NotDefined)
            {
                SortOrderJobOfferName = SortOrder.NotDefined;
            }
        }
    }

    private SortOrder sortOrderJobOfferName;
    public SortOrder SortOrderJobOfferName
    {
        get => sortOrderJobOfferName;
        set
        {
            sortOrderJobOfferName = value;
            OnPropertyChanged(nameof(SortOrderJobOfferName));
            if (value != SortOrder.NotDefined)
            {
                SortOrderDate = SortOrder.NotDefined;
            }
        }
    }
}

/// <summary>
/// Three-column version for resumes: date, company and status exclude one another.
/// </summary>
public class SortStatesResumes : BaseViewModel
{
    private SortOrder sortOrderDate;
    public SortOrder SortOrderDate
    {
        get => sortOrderDate;
        set
        {
            sortOrderDate = value;
            OnPropertyChanged(nameof(SortOrderDate));
            if (value != SortOrder.NotDefined)
            {
                SortOrderCompany = SortOrder.NotDefined;
                SortOrderStatus = SortOrder.NotDefined;
            }
        }
    }

    private SortOrder sortOrderCompany;
    public SortOrder SortOrderCompany
    {
        get => sortOrderCompany;
        set
        {
            sortOrderCompany = value;
            OnPropertyChanged(nameof(SortOrderCompany));
            if (value != SortOrder.NotDefined)
            {
                SortOrderDate = SortOrder.NotDefined;
                SortOrderStatus = SortOrder.NotDefined;
            }
        }
    }

    private SortOrder sortOrderStatus;
    public SortOrder SortOrderStatus
    {
        get => sortOrderStatus;
        set
        {
            sortOrderStatus = value;
            OnPropertyChanged(nameof(SortOrderStatus));
            if (value != SortOrder.NotDefined)
            {
                SortOrderDate = SortOrder.NotDefined;
                SortOrderCompany = SortOrder.NotDefined;
            }
        }
    }
}
