/*
 * Common base for creation records; adds nothing to ChangeInfo.
 */
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal abstract class CreationChangeInfo : ChangeInfo
    {
        protected CreationChangeInfo() : base()
        {
        }
    }
}
