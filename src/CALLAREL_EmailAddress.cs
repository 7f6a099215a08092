namespace BraraDor.Email
{
    //********************************************************************     
    /// <summary>
    /// Holds an email Address data.
    /// </summary>
    internal class CALLAREL_EmailAddress
    {



        /// <summary>
        /// Gets or sets the display name associated with this instance.
        /// </summary>
        public string DisplayName { set; get; }

        /// <summary>
        /// Gets or sets the email address associated with this instance.
        /// </summary>
        public string Address { set; get; }



        /// <summary>
        /// Clear all data.
        /// </summary>
        public void Clear()
        {
            // Clear sets both fields to empty strings rather than null, so code reading an
            // instance after Clear sees empty text, never null.
            this.DisplayName = string.Empty;
            this.Address = string.Empty;
        }



    }
}
