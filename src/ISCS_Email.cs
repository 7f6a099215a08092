namespace BraraDor.Email
{
    using System;
    using System.Runtime.InteropServices;



    //********************************************************************     
    /// <summary>
    /// Provide the mail methods to set up and use.
    /// </summary>
    [ComVisible(true)]
    [Guid("4AD224A0-35A2-4293-B4D7-5633E2ADC7B3")]
    public interface ISCS_Email
    {



        /// <summary>
        /// Set Service's Server Address.
        /// </summary>
        /// <param name="strAddress">Service's Server Address</param>
        void Set_SMTPServerAddress(string strAddress);


        /// <summary>
        /// Set Service's Server Port.
        /// Default port is 25.
        /// </summary>
        /// <param name="iPort">Service's Server Port</param>
        void Set_SMTPServerPort(int iPort);


        /// <summary>
        /// Set Domain name.
        /// Default domain is empty.
        /// </summary>
        /// <param name="strDomain">Domain name.</param>
        void Set_SMTPServer_Credentials_Domain(string strDomain);


        /// <summary>
        /// Set Service's UserName for Credentials.
        /// </summary>
        /// <param name="userName">Service's UserName for Credentials</param>
        void Set_SMTPServer_Credentials_UserName(string userName);


        /// <summary>
        /// Set Service's user password for credentials.
        /// </summary>
        /// <param name="strUserPassword">Service's user password</param>
        void Set_SMTPServer_Credentials_UserPassword(string strUserPassword);


        /// <summary>
        /// Set true if the SmtpClient uses Secure Sockets Layer (SSL) to encrypt the connection.
        /// </summary>
        /// <param name="bEnable">Uses Secure Sockets Layer (SSL) 
        /// to encrypt the connection (true); otherwise, false. The default is false.</param>
        void Set_SMTPServer_EnableSsl(bool bEnable);


        /// <summary>
        /// Set delivery method for the service.
        /// </summary>
        /// <param name="method">Delivery method</param>
        void Set_SMTPServer_DeliveryMethod(CALLAREL_EmailEnum_DeliveryMethod method);


        /// <summary> 
        /// Specifies weather the client uses default network credentials.
        /// </summary>
        /// <param name="bYes">true if the sender credentials are the default credentials; otherwise, false. 
        /// The default value is false.</param>
        void Set_SMTPServer_UseDefaultCredentials(bool bYes);




        /// <summary>
        /// Is the Email's body has Html text.
        /// </summary>
        /// <param name="bYes">true set to send Email's Body as Html text</param>
        void Set_Email_IsBodyHtml(bool bYes);


        /// <summary>
        /// Set Email's Sender address.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">Sender's address.</param>
        void Set_Email_Sender(string displayName, string address);


        /// <summary>
        /// Set Email's From address.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">From's address.</param>
        void Set_Email_From(string displayName, string address);


        /// <summary>
        /// Add address to "To" list.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">Email address.</param>
        void Add_Email_To(string displayName, string address);


        /// <summary>
        /// Add address to "CC" list.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">Email address.</param>
        void Add_Email_CC(string displayName, string address);


        /// <summary>
        /// Add address to "BCC" list.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">Email address.</param>
        void Add_Email_BCC(string displayName, string address);


        /// <summary>
        /// Set Email's Subject field.
        /// </summary>
        /// <param name="subject">Email's Subject.</param>
        void Set_Email_Subject(string subject);


        /// <summary>
        /// Set Email's Body.
        /// </summary>
        /// <param name="body">Email's Body.</param>
        void Set_Email_Body(string body);


        /// <summary>
        /// Add new Attachment.
        /// Make sure there are no duplicated files.
        /// </summary>
        /// <param name="fileFullPath">Full path of the attachment file.</param>
        void Add_Email_Attachments(string fileFullPath);



        /// <summary>
        /// Send an Email.
        /// </summary>
        /// <param name="strError">Error message.</param>
        /// <returns>true if the mail sent, otherwise, false.</returns>
        bool Send(out string strError);



        /// <summary>
        /// Clear all the email's data.
        /// </summary>
        void ClearEmailData();



    }
}
