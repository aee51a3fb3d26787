using Siemens.Automation.ObjectFrame;

namespace Siemens.MC.Drives.Dcc.DccLogic.Tools
{
    /// <summary>
    /// Argument checks of the DCC logic; ValidateArgument.ValidateArgumentObject holds the one in use.
    /// </summary>
    internal interface IValidateArgument
    {
        bool IsOfflineDriveObject(ICoreObject driveObject);

        bool IsNotNull(object objectToCheck);
    }
}
