/*
 * Creates the core object for a new library version: the base class's creation hook is answered
 * with an instance of the library version type under the given parent, context and create
 * parameters.
 */
#region Using-Directives

using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;

#endregion

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    class DcbLibraryVersionCreator : DcbVersionCreatorBase
    {
        protected override Siemens.Automation.ObjectFrame.ICoreObject CreateVersionCoreObject(
            Siemens.Automation.ObjectFrame.ICoreObject parent,
            Siemens.Automation.ObjectFrame.ICoreContext context,
            Siemens.Automation.ObjectFrame.ICreateParams createParams)
        {
            return DcbLibraryVersionObjectData.CreateInstance(context, parent, createParams);
        }
    }
}
