namespace BraraDor.Email.Example
{
    using System;



    //********************************************************************
    /// <summary>
    /// Sends one email through ISCS_Email, as a calling program does.
    /// </summary>
    public static class Program
    {



        /// <summary>
        /// Usage: server port from to subject body [attachment ...]
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        /// <returns>0 if the mail sent, otherwise, 1.</returns>
        public static int Main(string[] args)
        {
            if (args.Length < 6 || !int.TryParse(args[1], out int iPort))
            {
                Console.Error.WriteLine("Usage: <server> <port> <from> <to> <subject> <body> [attachment ...]");
                return 1;
            }
            ISCS_Email email = new CALLAREL_Email();
            email.Set_SMTPServerAddress(args[0]);
            email.Set_SMTPServerPort(iPort);
            email.Set_Email_From(null, args[2]);
            email.Add_Email_To(null, args[3]);
            email.Set_Email_Subject(args[4]);
            email.Set_Email_Body(args[5]);
            for (int i = 6; i < args.Length; i++)
            {
                email.Add_Email_Attachments(args[i]);
            }

            if (!email.Send(out string strError))
            {
                Console.WriteLine(strError);
                return 1;
            }
            Console.WriteLine("Sent.");
            return 0;
        }



    }
}
