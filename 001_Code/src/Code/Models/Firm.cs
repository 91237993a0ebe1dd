namespace ResumeManagerApp.Code.Models
{
    /// <summary>
    /// A firm (tbl_firms)
    /// </summary>
    public class Firm
    {
        /// <summary>Firm id</summary>
        public int Id { get; set; }

        /// <summary>Id of the firm's contact person</summary>
        public int CpId { get; set; }

        /// <summary>Firm name</summary>
        public string Name { get; set; }

        /// <summary>Comment on the firm</summary>
        public string Comment { get; set; }

        /// <summary>Street</summary>
        public string Street { get; set; }

        /// <summary>House number</summary>
        public string HouseNumber { get; set; }

        /// <summary>Postal code</summary>
        public string PostalCode { get; set; }

        /// <summary>City</summary>
        public string City { get; set; }

        /// <summary>Local area (English addresses)</summary>
        public string LocalArea { get; set; }

        /// <summary>ZIP+4 code (US addresses)</summary>
        public string ZIPPlus4Code { get; set; }

        /// <summary>Post box</summary>
        public string PostBox { get; set; }

        /// <summary>Postcode of up to 8 characters (English addresses)</summary>
        public string PostCode8 { get; set; }

        /// <summary>Country</summary>
        public string Country { get; set; }
    }
}
