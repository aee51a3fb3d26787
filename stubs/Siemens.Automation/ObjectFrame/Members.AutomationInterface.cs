// Stand-in for the engineering platform's object frame (Siemens.Automation.ObjectFrame, outside host): a project's
// hardware context, where the platform keeps its controllers (and what they hold) and where a controller's charts are
// edited.
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CorePersistence
    {
        private CoreContext m_HardwareContext;

        /// <summary>The project's hardware context.</summary>
        public CoreContext HardwareContext => m_HardwareContext ?? (m_HardwareContext = new CoreContext(this, EnvironmentType.Hardware));

        /// <summary>The context a new object of the type below the parent lies in: a controller's is the hardware context.</summary>
        internal ICoreContext ContextFor(IObjectTypeInfo type, ICoreObject parent)
            => CoreMeta.GetObjectType(DomainModel.ControllerTargetData.FullName) is IObjectTypeInfo controller && type.IsTypeOf(controller) ? HardwareContext : parent.Context;
    }
}
