namespace ResumeManagerApp.Code.Models
{
    /// <summary>
    /// A firm's contact person (tbl_contact_persons)
    /// </summary>
    public class ContactPerson
    {
        /// <summary>Contact person id</summary>
        public int Id { get; set; }

        /// <summary>First name</summary>
        public string FirstName { get; set; }

        /// <summary>Last name</summary>
        public string LastName { get; set; }

        /// <summary>Salutation</summary>
        public string Salutation { get; set; }

        /// <summary>Position in the firm</summary>
        public string Position { get; set; }

        /// <summary>Phone number</summary>
        public string Phone { get; set; }

        /// <summary>E-mail address</summary>
        public string EMail { get; set; }

        /// <summary>Comment</summary>
        public string Comment { get; set; }
    }
}
