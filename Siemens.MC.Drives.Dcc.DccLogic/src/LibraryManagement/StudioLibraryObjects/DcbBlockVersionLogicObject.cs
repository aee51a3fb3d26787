/*
 * Logic object for a DCB block version. Updating usages to another version is delegated to a
 * DcbBlockTypeBatchUpdater, which carries the working context kept from construction. After this
 * version is made the default, every DCB type version defined by the same library version is made
 * default too, so the blocks of one library version switch together.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects
{
    internal class DcbBlockVersionLogicObject : ByRefVersionLogicObject
    {
        private readonly IWorkingContext m_WorkingContext;

        public DcbBlockVersionLogicObject(IWorkingContext workingContext, ICoreObject coreObject) : base(coreObject)
        {
            m_WorkingContext = workingContext;
        }

        protected override IBatch<IInstanceObject> CreateUpdateBatch(IVersionObject target,
            System.Collections.Generic.IEnumerable<IInstanceObject> usages, MultilingualText description)
        {
            return new DcbBlockTypeBatchUpdater(m_WorkingContext, this, target, usages, description);
        }

        #region Protected overriden methods
        protected override void PerformPostSetAsDefaultOperation()
        {
            IULibraryDcbTypeVersionObject blockVersionObject = new ULibraryDcbTypeVersionObject(CoreObject);
            // Walks from this block version to its library version and lists all DCB type versions
            // that library version defines.
            var versionObjects = blockVersionObject.ULibraryVersionObject.GetDefinedDcbTypeVerObjects();

            foreach (IULibraryDcbTypeVersionObject dcbTypeVersionObject in versionObjects)
            {
                dcbTypeVersionObject.VersionObject.SetAsDefaultVersion();
            }
        }
        #endregion
    }
}
