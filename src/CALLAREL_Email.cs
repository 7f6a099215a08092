namespace BraraDor.Email
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Mail;
    using System.Runtime.InteropServices;



    //********************************************************************     
    /// <summary>
    /// Provides functions to send an email.
    /// </summary>
    [Guid("2D627685-2FF1-459C-B8F7-9364272472A9")]
    [ComVisible(true)]
    public class CALLAREL_Email : ISCS_Email
    {



        #region Service's Settings.



        /// <summary>
        /// Email server.
        /// </summary>
        private string SMTPServer_Adress { get; set; }

        /// <summary>
        /// Server communication port. Default is 25.
        /// </summary>
        private int SMTPServer_Port { get; set; }

        /// <summary>
        /// Name of Domain if using with Network Credentials.
        /// </summary>
        private string SMTPServer_Credentials_Domain { get; set; }

        /// <summary>
        /// User Name if using with Network Credentials.
        /// </summary>
        private string SMTPServer_Credentials_UserName { get; set; }

        /// <summary>
        /// Password if using with Network Credentials.
        /// </summary>
        private string SMTPServer_Credentials_UserPassword { get; set; }

        /// <summary>
        /// Enable Secured Layter if using with Network Credentials.
        /// </summary>
        private bool SMTPServer_EnableSsl { get; set; }

        /// <summary>
        /// Delivery method.
        /// </summary>
        private CALLAREL_EmailEnum_DeliveryMethod SMTPServer_DeliveryMethod { get; set; }

        /// <summary>
        /// Use Default Credentials
        /// 	true if the sender credentials are the default credentials; otherwise, false. The default value is false.
        /// </summary>
        private bool SMTPServer_UseDefaultCredentials { get; set; }




        private ICredentialsByHost NetworkCredentials
        {
            get
            {
                // The credential is built only if at least one of domain, user name or password is
                // non-blank. With all three blank, the client gets no credentials at all rather
                // than an empty NetworkCredential.
                if ((string.IsNullOrWhiteSpace(this.SMTPServer_Credentials_Domain)) &&
                        (string.IsNullOrWhiteSpace(this.SMTPServer_Credentials_UserName)) &&
                        (string.IsNullOrWhiteSpace(this.SMTPServer_Credentials_UserPassword)))
                {
                    return null;
                }
                return new NetworkCredential()
                {
                    Domain = this.SMTPServer_Credentials_Domain,
                    Password = this.SMTPServer_Credentials_UserPassword,
                    UserName = this.SMTPServer_Credentials_UserName
                };
            }

        }




        /// <summary>
        /// Set Service's Server Address.
        /// </summary>
        /// <param name="strAddress">Service's Server Address</param>
        public void Set_SMTPServerAddress(string strAddress)
        {
            // A null or blank address is stored as given, without trimming. Only a non-blank
            // address is trimmed.
            this.SMTPServer_Adress = strAddress;
            if (!string.IsNullOrWhiteSpace(this.SMTPServer_Adress))
            {
                this.SMTPServer_Adress = this.SMTPServer_Adress.Trim();
            }
        }


        /// <summary>
        /// Set Service's Server Port.
        /// Default port is 25.
        /// </summary>
        /// <param name="iPort">Service's Server Port</param>
        public void Set_SMTPServerPort(int iPort)
        {
            this.SMTPServer_Port = iPort;
        }


        /// <summary>
        /// Set Domain name.
        /// Default domain is empty.
        /// </summary>
        /// <param name="strDomain">Domain name.</param>
        public void Set_SMTPServer_Credentials_Domain(string strDomain)
        {
            // A blank domain is kept as given. NetworkCredentials still treats it as unset.
            this.SMTPServer_Credentials_Domain = strDomain;
            if (!string.IsNullOrWhiteSpace(this.SMTPServer_Credentials_Domain))
            {
                this.SMTPServer_Credentials_Domain = this.SMTPServer_Credentials_Domain.Trim();
            }
        }


        /// <summary>
        /// Set Service's UserName for Credentials.
        /// </summary>
        /// <param name="userName">Service's UserName for Credentials</param>
        public void Set_SMTPServer_Credentials_UserName(string userName)
        {
            this.SMTPServer_Credentials_UserName = userName;
            if (!string.IsNullOrWhiteSpace(this.SMTPServer_Credentials_UserName))
            {
                this.SMTPServer_Credentials_UserName = this.SMTPServer_Credentials_UserName.Trim();
            }
        }


        /// <summary>
        /// Set Service's user password for credentials.
        /// </summary>
        /// <param name="strUserPassword">Service's user password</param>
        public void Set_SMTPServer_Credentials_UserPassword(string strUserPassword)
        {
            // The password is stored untrimmed, because leading or trailing spaces may be part of
            // it.
            this.SMTPServer_Credentials_UserPassword = strUserPassword;
        }


        /// <summary>
        /// Set true if the SmtpClient uses Secure Sockets Layer (SSL) to encrypt the connection.
        /// </summary>
        /// <param name="bEnable">Uses Secure Sockets Layer (SSL) 
        /// to encrypt the connection (true); otherwise, false. The default is false.</param>
        public void Set_SMTPServer_EnableSsl(bool bEnable)
        {
            this.SMTPServer_EnableSsl = bEnable;
        }


        /// <summary>
        /// Set delivery method for the service.
        /// </summary>
        /// <param name="method">Delivery method</param>
        public void Set_SMTPServer_DeliveryMethod(CALLAREL_EmailEnum_DeliveryMethod method)
        {
            this.SMTPServer_DeliveryMethod = method;
        }


        /// <summary> 
        /// Specifies weather the client uses default network credentials.
        /// </summary>
        /// <param name="bYes">true if the sender credentials are the default credentials; otherwise, false. 
        /// The default value is false.</param>
        public void Set_SMTPServer_UseDefaultCredentials(bool bYes)
        {
            this.SMTPServer_UseDefaultCredentials = bYes;
        }





        #endregion Service's Settings.




        #region Email's Data.




        /// <summary>
        /// Email's From.
        /// </summary>
        private CALLAREL_EmailAddress _email_From = null;
        /// <summary>
        /// Email's Sender.
        /// </summary>
        private CALLAREL_EmailAddress _email_Sender = null;
        /// <summary>
        /// Email list of "To" addresses.
        /// </summary>
        private List<CALLAREL_EmailAddress> _listAddressTo = null;
        /// <summary>
        /// Email list of "CC" addresses.
        /// </summary>
        private List<CALLAREL_EmailAddress> _listAddressCC = null;
        /// <summary>
        /// Email list of "BCC" addresses.
        /// </summary>
        private List<CALLAREL_EmailAddress> _listAddressBCC = null;
        /// <summary>
        /// List of Email's Attachments.
        /// </summary>
        private List<string> _listEmail_Attachments = null;



        /// <summary>
        /// Email's subject.
        /// </summary>
        private string Email_Subject { get; set; }

        /// <summary>
        /// Email's Body.
        /// </summary>
        private string Email_Body { get; set; }

        /// <summary>
        /// Is the Email's body contains Html data.
        /// </summary>
        private bool Email_IsBodyHtml { get; set; }






        #endregion Email's Data.




        #region Email's Methods.




        /// <summary>
        /// Default constructor.
        /// Set Default Port 25.
        /// Set delivery Method Network.
        /// </summary>
        public CALLAREL_Email()
        {
            // These defaults apply until the setters are called. ClearEmailData does not reset
            // server settings, so one instance can send several messages with the same server.
            this.SMTPServer_Port = 25;
            this.SMTPServer_DeliveryMethod = CALLAREL_EmailEnum_DeliveryMethod.Network;
        }



        /// <summary>
        /// Clear all the email's data.
        /// </summary>
        public void ClearEmailData()
        {
            // clear all data.
            if (this._email_From != null)
            {
                this._email_From.Clear();
            }
            // The From and Sender objects are dropped, so the next Set_Email_From or
            // Set_Email_Sender builds new ones.
            this._email_From = null;
            if (this._email_Sender != null)
            {
                this._email_Sender.Clear();
            }
            this._email_Sender = null;
            if (this._listAddressTo != null)
            {
                this._listAddressTo.Clear();
            }
            this._listAddressTo = null;
            if (this._listAddressCC != null)
            {
                this._listAddressCC.Clear();
            }
            this._listAddressCC = null;
            if (this._listAddressBCC != null)
            {
                this._listAddressBCC.Clear();
            }
            this._listAddressBCC = null;
            if (this._listEmail_Attachments != null)
            {
                this._listEmail_Attachments.Clear();
            }
            this._listEmail_Attachments = null;

            // Only the message data is reset. Host, port, credentials, SSL and delivery method
            // stay as set.
            this.Email_Subject = null;
            this.Email_Body = null;
            this.Email_IsBodyHtml = false;
        }




        /// <summary>
        /// Is the Email's body has Html text.
        /// </summary>
        /// <param name="bYes">true set to send Email's Body as Html text</param>
        public void Set_Email_IsBodyHtml(bool bYes)
        {
            this.Email_IsBodyHtml = bYes;
        }



        /// <summary>
        /// Set mail information.
        /// </summary>
        /// <param name="mail">Mail address data.</param>
        /// <param name="displayName">Mail's display name.</param>
        /// <param name="address">Mail's address.</param>
        private void Set_MailAddress(ref CALLAREL_EmailAddress mail, string displayName, string address)
        {
            // A blank address leaves the existing value untouched, including its display name. A
            // call with an empty address therefore cannot clear the sender or From.
            if (string.IsNullOrWhiteSpace(address)) { return; }
            if (!string.IsNullOrWhiteSpace(displayName))
            { displayName = displayName.Trim(); }
            address = address.Trim();
            // The instance is created lazily through ref, so the field stays null until a
            // non-blank address is first set.
            if (mail == null)
            { mail = new CALLAREL_EmailAddress(); }
            // The display name is overwritten even when blank, so a later call with an empty name
            // replaces an earlier non-empty one.
            mail.DisplayName = displayName;
            mail.Address = address;
        }



        /// <summary>
        /// Set Email's Sender address.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">Sender's address.</param>
        public void Set_Email_Sender(string displayName, string address)
        {
            this.Set_MailAddress(ref this._email_Sender, displayName, address);
        }



        /// <summary>
        /// Set Email's From address.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">From's address.</param>
        public void Set_Email_From(string displayName, string address)
        {
            this.Set_MailAddress(ref this._email_From, displayName, address);
        }



        /// <summary>
        /// Add address to "To" list.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">Email address.</param>
        public void Add_Email_To(string displayName, string address)
        {
            this.AddAddressToList(displayName, address, ref this._listAddressTo);
        }




        /// <summary>
        /// Add address to "CC" list.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">Email address.</param>
        public void Add_Email_CC(string displayName, string address)
        {
            this.AddAddressToList(displayName, address, ref this._listAddressCC);
        }



        /// <summary>
        /// Add address to "BCC" list.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">Email address.</param>
        public void Add_Email_BCC(string displayName, string address)
        {
            this.AddAddressToList(displayName, address, ref this._listAddressBCC);
        }




        /// <summary>
        /// Set Email's Subject field.
        /// </summary>
        /// <param name="subject">Email's Subject.</param>
        public void Set_Email_Subject(string subject)
        {
            this.Email_Subject = subject;
            // A blank subject stays unchanged, and a non-blank one is trimmed at both ends.
            if (!string.IsNullOrWhiteSpace(this.Email_Subject))
            {
                this.Email_Subject = this.Email_Subject.Trim();
            }
        }



        /// <summary>
        /// Set Email's Body.
        /// </summary>
        /// <param name="body">Email's Body.</param>
        public void Set_Email_Body(string body)
        {
            this.Email_Body = body;
            // Trimming removes leading and trailing whitespace, including newlines, from the body.
            // This also applies to HTML bodies.
            if (!string.IsNullOrWhiteSpace(this.Email_Body))
            {
                this.Email_Body = this.Email_Body.Trim();
            }
        }


        /// <summary>
        /// Add new Attachment.
        /// Make sure there are no duplicated files.
        /// </summary>
        /// <param name="fileFullPath">Full path of the attachment file.</param>
        public void Add_Email_Attachments(string fileFullPath)
        {
            // The list is created on the first call. Paths are stored as given, without trimming
            // or checking that the file exists; a bad path only fails in Send.
            if (this._listEmail_Attachments == null)
            {
                this._listEmail_Attachments = new List<string>();
            }
            // make sure there are no duplicated files.
            foreach (string s in this._listEmail_Attachments)
            {
                // Paths are compared ignoring case, so "C:\a.txt" and "c:\A.TXT" count as one
                // attachment. Only the first spelling is kept.
                if (s.Equals(fileFullPath, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }


            this._listEmail_Attachments.Add(fileFullPath);
        }



        /// <summary>
        /// Add address to specific list.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="address">Email address.</param>
        /// <param name="list">Specific list.</param>
        private void AddAddressToList(string displayName, string address, ref List<CALLAREL_EmailAddress> list)
        {
            // address is empty, nothing to do.
            if (string.IsNullOrWhiteSpace(address)) { return; }
            address = address.Trim();
            if (list == null)
            { list = new List<CALLAREL_EmailAddress>(); }
            // we dont check if the address is valid.

            // check if the email address is already exist in the list, if yes nothing to do.
            foreach (CALLAREL_EmailAddress mail in list)
            {
                // The duplicate check compares only the address and ignores case. The first
                // display name added for an address wins, and later calls with the same address
                // are ignored.
                if (mail.Address.Equals(address, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }

            // A null display name stays null. A blank one is trimmed, then not stored, so
            // DisplayName stays null for blank input.
            if (displayName != null)
            { displayName = displayName.Trim(); }

            CALLAREL_EmailAddress newAddress = new CALLAREL_EmailAddress();
            newAddress.Address = address;
            if (!string.IsNullOrWhiteSpace(displayName))
            {
                newAddress.DisplayName = displayName;
            }
            // add the address to the specific list.
            list.Add(newAddress);
        }



        /// <summary>
        /// Helping function that will convert the CALLAREL_EmailAddress to MailAddress.
        /// </summary>
        /// <param name="email">CALLAREL_EmailAddress instance.</param>
        /// <returns>MailAddress instance</returns>
        private MailAddress MakeMailAddress(CALLAREL_EmailAddress email)
        {
            // An unset address becomes null, which leaves MailMessage.From or Sender unset. A
            // blank display name falls back to the single-argument constructor.
            if (email == null) return null;
            if (!string.IsNullOrWhiteSpace(email.DisplayName))
            {
                return new MailAddress(email.Address, email.DisplayName);
            }
            return new MailAddress(email.Address);
        }



        /// <summary>
        /// Helping function that will convert all the addresses in the list to 
        /// MailAddressCollection.
        /// </summary>
        /// <param name="collection">MailAddressCollection to add 
        /// all addresses from list.</param>
        /// <param name="list">List of addresses.</param>
        private void MakeMailAddresses(MailAddressCollection collection, List<CALLAREL_EmailAddress> list)
        {
            // An empty or null list adds nothing and leaves the collection as it was. Null
            // converted entries are skipped.
            if (collection == null || list == null || list.Count < 1) { return; }
            foreach (CALLAREL_EmailAddress address in list)
            {
                MailAddress newAddress = this.MakeMailAddress(address);
                if (newAddress != null)
                {
                    collection.Add(newAddress);
                }
            }
        }



        /// <summary>
        /// Check if any of the emails exist int the list and remove them.
        /// </summary>
        /// <param name="listAddressMain">Main list.</param>
        /// <param name="listAddressChild">Child list that will checked 
        /// against the main list.</param>
        private void CheckEmailAddresses(List<CALLAREL_EmailAddress> listAddressMain, 
                List<CALLAREL_EmailAddress> listAddressChild)
        {
            if (listAddressMain == null || listAddressChild == null) { return; }
            // Each address in the main list is stripped from the child list, so a recipient stays
            // only in the first list that holds it. For example, with a.com in To and A.COM in CC,
            // CC loses it, because matching ignores case.
            foreach (CALLAREL_EmailAddress m in listAddressMain)
            {
                // clean the child list.
                while (this.RemoveExistingAddress(m, listAddressChild))
                {
                    ;
                }

                // remove any remaining matching item from the child list.
                foreach (CALLAREL_EmailAddress c in listAddressChild)
                {
                    if (m.Address.Equals(c.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        listAddressChild.Remove(c);
                    }
                }
            }
        }




        /// <summary>
        /// Remove an existing address matches the m.Address address.
        /// </summary>
        /// <param name="m">Original address to match its address to removed addresses.</param>
        /// <param name="list">List of address to remove the matching address from.</param>
        /// <returns>true if address removed, otherwise false.</returns>
        private bool RemoveExistingAddress(CALLAREL_EmailAddress m, List<CALLAREL_EmailAddress> list)
        {
            if (m == null) return false;
            return this.RemoveExistingAddress(m.Address, list);
        }



        /// <summary>
        /// Remove an existing address matches the address.
        /// </summary>
        /// <param name="address">Original address to match its address to removed addresses.</param>
        /// <param name="list">List of address to remove the matching address from.</param>
        /// <returns>true if address removed, otherwise false.</returns>
        private bool RemoveExistingAddress(string address, List<CALLAREL_EmailAddress> list)
        {
            if (list == null || list.Count < 1) return false;
            // The method returns straight after the single Remove, so the enumerator is never
            // advanced over a list changed under it.
            foreach (CALLAREL_EmailAddress child in list)
            {
                if (child.Address.Equals(address, StringComparison.OrdinalIgnoreCase))
                {
                    list.Remove(child);
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Convert the CALLAREL_EmailAddresses in the list to MailAddressCollection.
        /// </summary>
        /// <param name="addresses">List of CALLAREL_EmailAddresses.</param>
        /// <returns>MailAddressCollection instance.</returns>
        private MailAddressCollection MakeMailAddresses(ref List<CALLAREL_EmailAddress> addresses)
        {
            // Returns null, not an empty collection, when the list is null or empty. The
            // collection is created only once the first entry is seen.
            if (addresses == null || addresses.Count < 1) return null;
            MailAddressCollection newAddresses = null;
            foreach (CALLAREL_EmailAddress address in addresses)
            {
                if (newAddresses == null)
                { newAddresses = new MailAddressCollection(); }
                if (string.IsNullOrWhiteSpace(address.DisplayName))
                {
                    // Address without Display name.
                    newAddresses.Add(new MailAddress(address.Address));
                }
                else
                {
                    // Address with Display name.
                    newAddresses.Add(new MailAddress(address.Address, address.DisplayName));
                }
            }
            return newAddresses;
        }



        /// <summary>
        /// Convert Email Attachments to instance of type Attachment and 
        /// Add them to a specific Attachment collection.
        /// This function should be called before calling the instance of 
        /// SmtpClient.Send() method.
        /// </summary>
        /// <param name="collection">Attachments collection.</param>
        private void MakeAttachments(AttachmentCollection collection)
        {
            // Nothing is added when the collection is null or no attachments were set.
            if (collection == null) return;
            if (this._listEmail_Attachments == null ||
                this._listEmail_Attachments.Count < 1) return;
            foreach (string filePath in this._listEmail_Attachments)
            {
                // Each Attachment opens its file here, so a missing or locked file throws at this
                // point and Send reports it through strError.
                collection.Add(new Attachment(filePath));
            }
        }




        /// <summary>
        /// Send an Email.
        /// </summary>
        /// <param name="strError">Error message.</param>
        /// <returns>true if the mail sent, otherwise, false.</returns>
        public bool Send(out string strError)
        {
            // initilization.
            strError = string.Empty;
            MailMessage mail = new MailMessage();
            SmtpClient client = new SmtpClient();

            // remove any doublicated addresses.
            this.CheckEmailAddresses(_listAddressTo, _listAddressCC);
            this.CheckEmailAddresses(_listAddressTo, _listAddressBCC);
            this.CheckEmailAddresses(_listAddressCC, _listAddressBCC);

            bool bSent = false;
            try
            {
                mail.IsBodyHtml = this.Email_IsBodyHtml;
                mail.Subject = this.Email_Subject;
                mail.Body = this.Email_Body;

                // Add Attachments
                this.MakeAttachments(mail.Attachments);

                // Add To, CC & Bcc 
                this.MakeMailAddresses(mail.To, this._listAddressTo);
                this.MakeMailAddresses(mail.CC, this._listAddressCC);
                this.MakeMailAddresses(mail.Bcc, this._listAddressBCC);

                // Set From address
                mail.From = this.MakeMailAddress(this._email_From);

                // Set sender
                mail.Sender = this.MakeMailAddress(this._email_Sender);

                // SmtpClient configurations.
                client.Host = this.SMTPServer_Adress;
                // Port defaults to 25 from the constructor, but any int passed to
                // Set_SMTPServerPort is used unchecked here.
                client.Port = this.SMTPServer_Port;
                // An enum value outside the defined members maps to Network.
                client.DeliveryMethod = 
                    CALLAREL_EmailConvertEnums.SmtpDeliveryMethod(this.SMTPServer_DeliveryMethod);
                client.EnableSsl = this.SMTPServer_EnableSsl;
                // Explicit credentials are used only when default credentials are off.
                // NetworkCredentials can return null, which lets the client send without
                // authenticating.
                if (!(this.SMTPServer_UseDefaultCredentials))
                {
                    client.UseDefaultCredentials = false;
                    client.Credentials = this.NetworkCredentials;
                }
                else
                {
                    client.UseDefaultCredentials = true;
                }

                // Send the Email
                client.Send(mail);
                bSent = true;
            }
            catch(Exception ex)
            {
                // Any failure is returned as message text, not as an exception, so COM callers
                // only see the bool result and strError. This includes a bad address in
                // MailAddress, a missing attachment file, or an SMTP error.
                strError = ex.Message;
                bSent = false;
            }

            // free resources.
            mail.Dispose();
            mail = null;
            client.Dispose();
            client = null;

            return bSent;
        }




        #endregion Email's Methods.



    }
}
