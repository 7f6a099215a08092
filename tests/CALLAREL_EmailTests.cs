namespace BraraDor.Email.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using netDumbster.smtp;
    using Xunit;



    //********************************************************************
    /// <summary>
    /// Sends through ISCS_Email, as a calling program does, to an SMTP server in the test process.
    /// </summary>
    public class CALLAREL_EmailTests : IDisposable
    {



        /// <summary>
        /// SMTP server that receives the messages of one test.
        /// </summary>
        private readonly SimpleSmtpServer server = Configuration.Configure().WithRandomPort().Build();

        /// <summary>
        /// Folder for the attachment files of one test.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;



        /// <summary>
        /// Stop the server and remove the attachment files.
        /// </summary>
        public void Dispose()
        {
            this.server.Dispose();
            Directory.Delete(this.folder, true);
        }



        /// <summary>
        /// A new email set up for the test server.
        /// </summary>
        /// <returns>ISCS_Email instance.</returns>
        private ISCS_Email NewEmail()
        {
            ISCS_Email email = new CALLAREL_Email();
            email.Set_SMTPServerAddress("127.0.0.1");
            email.Set_SMTPServerPort(this.server.Configuration.Port);
            return email;
        }



        /// <summary>
        /// Write a file to attach.
        /// </summary>
        /// <param name="name">File name.</param>
        /// <param name="text">File text.</param>
        /// <returns>Full path of the file.</returns>
        private string WriteFile(string name, string text)
        {
            string path = Path.Combine(this.folder, name);
            File.WriteAllText(path, text);
            return path;
        }



        /// <summary>
        /// The addresses as text, in order.
        /// </summary>
        /// <param name="addresses">Received addresses.</param>
        /// <returns>The addresses joined by commas.</returns>
        private static string Join(EmailAddress[] addresses)
        {
            return string.Join(",", addresses.Select(a => a.Address));
        }



        /// <summary>
        /// Every part of a message reaches the server, the BCC address in no header.
        /// </summary>
        [Fact]
        public void Send_DeliversTheWholeMessage()
        {
            ISCS_Email email = this.NewEmail();
            email.Set_Email_From("Ann Lee", "ann@example.org");
            email.Set_Email_Sender("Sam Roe", "sam@example.org");
            email.Add_Email_To("Bob Day", "bob@example.org");
            email.Add_Email_To(null, "tom@example.org");
            email.Add_Email_CC("Cid Fox", "cid@example.org");
            email.Add_Email_BCC(null, "bea@example.org");
            email.Set_Email_Subject("  Minutes  ");
            email.Set_Email_Body("  <p>See the file.</p>  ");
            email.Set_Email_IsBodyHtml(true);
            email.Add_Email_Attachments(this.WriteFile("notes.txt", "Item one."));

            Assert.True(email.Send(out string strError));
            Assert.Equal(string.Empty, strError);

            SmtpMessage message = Assert.Single(this.server.ReceivedEmail);
            Assert.Equal("\"Ann Lee\" <ann@example.org>", message.Headers["From"]);
            Assert.Equal("\"Sam Roe\" <sam@example.org>", message.Headers["Sender"]);
            Assert.Equal("\"Bob Day\" <bob@example.org>, tom@example.org", message.Headers["To"]);
            Assert.Equal("\"Cid Fox\" <cid@example.org>", message.Headers["Cc"]);
            Assert.Contains("Subject: Minutes\r\n", message.Data);
            Assert.Equal("<p>See the file.</p>", message.MessageParts[0].BodyData);
            Assert.Contains("Content-Type: text/html", message.Data);
            SmtpMessagePart attachment = Assert.Single(message.MessageParts.Skip(1));
            Assert.Contains("name=notes.txt", attachment.HeaderData);
            Assert.Equal("Item one.", attachment.BodyData);
            Assert.Equal("bea@example.org", Join(message.BccAddresses));
            Assert.DoesNotContain("bea@", message.Data);
        }



        /// <summary>
        /// Each recipient is received once, in the first of To, CC, BCC, and each attachment once.
        /// </summary>
        [Fact]
        public void Send_DropsDuplicateRecipientsAndAttachments()
        {
            string file = this.WriteFile("notes.txt", "Item one.");
            ISCS_Email email = this.NewEmail();
            email.Set_Email_From(null, "ann@example.org");
            email.Add_Email_To(null, "bob@example.org");
            email.Add_Email_To(null, "BOB@example.org");
            email.Add_Email_CC(null, "Bob@Example.org");
            email.Add_Email_CC(null, "cid@example.org");
            email.Add_Email_BCC(null, "bOB@example.org");
            email.Add_Email_BCC(null, "CID@example.org");
            email.Add_Email_BCC(null, "bea@example.org");
            email.Add_Email_Attachments(file);
            email.Add_Email_Attachments(file.ToUpperInvariant());

            Assert.True(email.Send(out string strError), strError);

            SmtpMessage message = Assert.Single(this.server.ReceivedEmail);
            Assert.Equal("bob@example.org", Join(message.ToAddresses));
            Assert.Equal("cid@example.org", Join(message.CcAddresses));
            Assert.Equal("bea@example.org", Join(message.BccAddresses));
            Assert.Equal(2, message.MessageParts.Length);
        }



        /// <summary>
        /// After ClearEmailData the next message carries only its own data.
        /// </summary>
        [Fact]
        public void ClearEmailData_KeepsOnlyTheServerForTheNextMessage()
        {
            ISCS_Email email = this.NewEmail();
            email.Set_Email_From(null, "ann@example.org");
            email.Add_Email_To(null, "bob@example.org");
            email.Add_Email_CC(null, "cid@example.org");
            email.Set_Email_Subject("First");
            email.Set_Email_Body("<p>One</p>");
            email.Set_Email_IsBodyHtml(true);
            email.Add_Email_Attachments(this.WriteFile("notes.txt", "Item one."));
            Assert.True(email.Send(out string strError), strError);

            email.ClearEmailData();
            email.Set_Email_From(null, "tom@example.org");
            email.Add_Email_To(null, "bea@example.org");
            email.Set_Email_Subject("Second");
            email.Set_Email_Body("Two");
            Assert.True(email.Send(out strError), strError);

            SmtpMessage message = Assert.Single(this.server.ReceivedEmail, m => m.Subject == "Second");
            Assert.Equal("tom@example.org", message.FromAddress.Address);
            Assert.Equal("bea@example.org", Join(message.ToAddresses));
            Assert.Empty(message.CcAddresses);
            Assert.Empty(message.BccAddresses);
            Assert.Equal("Two", Assert.Single(message.MessageParts).BodyData);
            Assert.Contains("Content-Type: text/plain", message.Data);
        }



        /// <summary>
        /// Each failure gives false and the error text, and nothing is sent.
        /// </summary>
        [Fact]
        public void Send_ReturnsFalseWithTheErrorText()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Action<ISCS_Email>[] faults =
            {
                email => { },
                email => email.Add_Email_Attachments(Path.Combine(this.folder, "missing.txt")),
                email => email.Set_SMTPServer_EnableSsl(true),
                email => email.Set_SMTPServer_DeliveryMethod(CALLAREL_EmailEnum_DeliveryMethod.SpecifiedPickupDirectory),
                email => email.Set_SMTPServerPort(closedPort),
            };

            for (int i = 0; i < faults.Length; i++)
            {
                ISCS_Email email = this.NewEmail();
                // The first case sends without a From.
                if (i > 0) { email.Set_Email_From(null, "ann@example.org"); }
                email.Add_Email_To(null, "bob@example.org");
                faults[i](email);

                Assert.False(email.Send(out string strError), "case " + i);
                Assert.False(string.IsNullOrWhiteSpace(strError), "case " + i);
            }
            Assert.Equal(0, this.server.ReceivedEmailCount);
        }



    }
}
