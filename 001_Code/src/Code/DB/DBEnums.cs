namespace ResumeManagerApp.Code.DB
{
    /// <summary>
    /// Enumerations of the database's key values
    /// </summary>
    public class DBEnums
    {
        /// <summary>
        /// Ids of the application states in tbl_states
        /// </summary>
        public enum EnumResumeState
        {
            /// <summary>
            /// Phone interview on (state option)
            /// </summary>
            telefonski_razgovor = 2,

            /// <summary>
            /// Interview on (state option)
            /// </summary>
            razgovor = 3,

            /// <summary>
            /// No answer
            /// </summary>
            odustao = 8,

            /// <summary>
            /// Rejection
            /// </summary>
            nisam_primljen = 9,

            /// <summary>
            /// Not sent
            /// </summary>
            poslan = 10,

            /// <summary>
            /// Sent, waiting for the answer
            /// </summary>
            posjet_instituciji = 11,

            /// <summary>
            /// Employment
            /// </summary>
            izabran = 12
        }
    }
}
