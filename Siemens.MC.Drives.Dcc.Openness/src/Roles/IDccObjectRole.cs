using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.MC.Drives.Dcc.DccLogic.Common;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// Generic interface for a role of a block pin.
    /// A role shall provide DCC specific parts of a part,
    /// that are required by OpennessBlmo to create
    /// OM views and for handling user actions.
    /// </summary>
    internal interface IDccObjectRole<out TDccObject> : IPropertyContainer where TDccObject : class, IDccObject
    {
        /// <summary>
        /// Accesses the DccObject what belongs to this role.
        /// Needed for extension commands
        /// </summary>
        TDccObject DccObject { get; }

        /// <summary>
        /// Accesses the WorkingContext of this Role.
        /// </summary>
        IWorkingContext WorkingContext { get; }
    }
}
