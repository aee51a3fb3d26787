using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class CoreCopyConflictResolver : ICopyMoveConflictResolver
    {
        private ICoreContext m_CoreContext;
        private CopyMoveConflictBehavior m_Behavior;
        private bool m_CustomReplace;

        private CopyMoveConflictBehavior m_Resolution;

        public CoreCopyConflictResolver(ICoreContext coreContext, CopyMoveConflictBehavior conflictBehavior, bool customReplace)
        {
            m_CoreContext = coreContext;
            m_Behavior = conflictBehavior;
            m_CustomReplace = customReplace;
        }

        /// <summary>
        /// Holds the enum's default value until ResolveConflicts has run.
        /// </summary>
        public CopyMoveConflictBehavior Resolution
        {
            get { return m_Resolution; }
        }

        /// <summary>
        /// Implements the ICopyMoveConflictResolver interface
        /// </summary>
        /// <param name="conflictInfos">collection containing one conflict info object
        /// that can be used for one conflicting object
        /// so, only index 0 is valid</param>
        public void ResolveConflicts(ConflictObjectInfoCollection conflictInfos)
        {
            // at the moment the method only supplies one resolver mechanism
            // Automation Frameworks default resolver

            // the given parameter value overwrites any other value
            m_Resolution = m_Behavior;

            // Undefined lets the framework resolver decide. It writes its choice into
            // conflictInfos[0], which is mapped back: AddWithoutNewName becomes Replace, Skip
            // stays Skip, and anything else becomes Add.
            if (m_Resolution == CopyMoveConflictBehavior.Undefined)
            {
                var coreResolver = new CopyMoveConflictResolver(m_CoreContext);
                coreResolver.ResolveConflicts(conflictInfos);
                var coreResolution = conflictInfos[0].ConflictResolution;
                m_Resolution = coreResolution == ConflictResolution.AddWithoutNewName ? CopyMoveConflictBehavior.Replace
                                   : coreResolution == ConflictResolution.Skip ? CopyMoveConflictBehavior.Skip
                                   : CopyMoveConflictBehavior.Add;
            }

            // With m_CustomReplace set, Skip is written as AddWithNewName, though Resolution still
            // reports Skip. Add is always written as AddWithNewName.
            conflictInfos[0].ConflictResolution = m_Resolution == CopyMoveConflictBehavior.Replace ? ConflictResolution.AddWithoutNewName
                : m_Resolution == CopyMoveConflictBehavior.Skip && !m_CustomReplace
                   ? ConflictResolution.Skip
                   : ConflictResolution.AddWithNewName;
        }
    }
}
