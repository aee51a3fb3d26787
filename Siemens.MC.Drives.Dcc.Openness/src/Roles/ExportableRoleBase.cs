/*
 * Base class for object roles that support export. It turns an export command into a call to the
 * abstract Export method, using the path taken from the command's parameters.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Utilities = Siemens.MC.Drives.Dcc.Openness.Utilities;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    internal abstract class ExportableRoleBase<TDccObject> : DccObjectRole<TDccObject> where TDccObject : class, IDccObject
    {
        #region Constructors
        #region Constructors

        protected ExportableRoleBase(
            TDccObject dccObject,
            IWorkingContext workingContext,
            IBrowsable parentCacheInitializer = null)
            : base(dccObject, workingContext, parentCacheInitializer)
        {
        }
        #endregion
        #endregion

        #region Methods
        #region Methods

        protected abstract CommandResult Export(string filePath);

        protected CommandResult ExecuteExport(ICommand command)
        {
            // The parameter is read with an "as" cast, so a value that is not a string reaches
            // Export as a null path.
            string path = Utilities.GetCommandParameters(command)["path"] as string;

            return Export(path);
        }
        #endregion
        #endregion
    }
}
