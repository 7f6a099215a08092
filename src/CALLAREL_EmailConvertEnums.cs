namespace BraraDor.Email
{
    using System;
    using System.Net.Mail;



    //********************************************************************     
    /// <summary>
    /// Provides helping functions to convert between CALLAREL_EmailEnums to specific belongings functions.
    /// </summary>
    internal class CALLAREL_EmailConvertEnums
    {


        /// <summary>
        /// Convert CALLAREL_EmailEnum_DeliveryMethod method to SmtpDeliveryMethod.
        /// </summary>
        /// <param name="method">Enum method to convert.</param>
        /// <returns>SmtpDeliveryMethod method.</returns>
        public static SmtpDeliveryMethod SmtpDeliveryMethod(CALLAREL_EmailEnum_DeliveryMethod method)
        {
            // Only the two pickup-directory values are mapped explicitly. Network, and any
            // undefined value such as 0 (the enum starts at 1), falls through to
            // SmtpDeliveryMethod.Network.
            switch (method)
            {
                case CALLAREL_EmailEnum_DeliveryMethod.PickupDirectoryFromIis:
                    { return System.Net.Mail.SmtpDeliveryMethod.PickupDirectoryFromIis; }
                case CALLAREL_EmailEnum_DeliveryMethod.SpecifiedPickupDirectory:
                    { return System.Net.Mail.SmtpDeliveryMethod.SpecifiedPickupDirectory; }
            }
            // This is the fallback for Network and for any unmapped or out-of-range value.
            return System.Net.Mail.SmtpDeliveryMethod.Network;
        }


    }
}
