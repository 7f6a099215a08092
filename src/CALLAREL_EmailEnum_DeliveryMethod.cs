namespace BraraDor.Email
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;



    //*********************************************
    /// <summary>
    /// List the methods to send an email.
    /// </summary>
    [ComVisible(true)]
    [Guid("7C38F297-BCAD-4665-8AA4-5736738AF75F")]
    public enum CALLAREL_EmailEnum_DeliveryMethod
    {
        /// <summary>
        /// Send email by using the network.
        /// </summary>
        Network = 1,
        /// <summary>
        /// Send email using the pickup directory from IIS.
        /// </summary>
        PickupDirectoryFromIis = 2,
        /// <summary>
        /// Send email using the specified pickup directory SpecifiedPickupDirectory.
        /// </summary>
        SpecifiedPickupDirectory = 3
    }
}
