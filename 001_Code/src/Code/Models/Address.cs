namespace ResumeManagerApp.Code.Models
{
    /// <summary>
    /// A postal address, the start or end of a route
    /// </summary>
    public class Address
    {
        /// <summary>Street</summary>
        public string Street { get; set; }

        /// <summary>House number</summary>
        public string HouseNumber { get; set; }

        /// <summary>Town</summary>
        public string Town { get; set; }

        /// <summary>Postal code</summary>
        public string PostalCode { get; set; }

        /// <summary>Postcode of up to 8 characters (English addresses)</summary>
        public string PostCode8 { get; set; }

        /// <summary>ZIP+4 code (US addresses)</summary>
        public string ZipPlus4Code { get; set; }
    }
}
