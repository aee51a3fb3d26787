namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    using Siemens.MC.Drives.Dcc.Common.Utilities;
    using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// This class validates the argument.
    /// </summary>
    internal class ValidateArgument : IValidateArgument
    {
        /// <summary>
        /// Holds the class instance for singleton class.
        /// </summary>
        private static ObjectHolderForSQ<IValidateArgument> s_member = new ObjectHolderForSQ<IValidateArgument>();

        /// <summary>
        /// This will be used for validate argument class as a singleton class.
        /// </summary>
        public static IValidateArgument ValidateArgumentObject
        {
            get
            {
                // The default instance is created lazily on the first get when none has been set.
                if (!ValidateArgument.s_member.HasValue())
                {
                    ValidateArgument.s_member.Value = new ValidateArgument();
                }

                return ValidateArgument.s_member.Value;
            }

            set
            {
                // A value set here is what later gets return, replacing the default.
                ValidateArgument.s_member.Value = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidateArgument"/> class.
        /// </summary>
        private ValidateArgument()
        {
        }

        /// <summary>
        /// Determines whether Core Object is not null and offline driveobject or not.
        /// </summary>
        /// <param name="driveObject">The driveobject Core object.</param>
        /// <returns>Returns true if driveobject is offline driveobject otherwise false.</returns>
        public bool IsOfflineDriveObject(ICoreObject driveObject) 
        {
            // The null check short-circuits, so IsDriveObject is never called on null.
            if ((driveObject != null) && (driveObject.IsDriveObject(false)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified object is not null.
        /// </summary>
        /// <param name="objectToCheck">Object to be checked.</param>
        /// <returns>true if the specified object is not null; otherwise, false.</returns>
        public bool IsNotNull(object objectToCheck)
        {
            if (objectToCheck != null)
            {
                return true;
            }

            return false;
        }
    }
}
