// Stand-in for the object framework's clipboard source of a core object (Siemens.Automation.ObjectFrame, outside host):
// a core object's core service IClipboardSource puts the core object itself on the clipboard as the selected object.
using System;
using System.Windows.Forms;
using Siemens.Automation.CommonServices.ClipboardService;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CoreObject
    {
        private object CoreService(Type serviceType) => serviceType == typeof(IClipboardSource) ? new CoreObjectClipboardSource(this) : null;
    }

    public class CoreObjectClipboardSource : IClipboardSource
    {
        private readonly CoreObject m_CoreObject;

        public CoreObjectClipboardSource(CoreObject coreObject) { m_CoreObject = coreObject; }

        public bool CanCopy => true;
        public bool CanCut => !m_CoreObject.IsReadOnly;

        public DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            ProvideCopyData(formatterCache, false);
            return DragDropEffects.Copy;
        }

        public void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
            => ((IIndependentFormatter)formatterCache.GetWritableFormatter(typeof(IIndependentFormatter))).Add(m_CoreObject, ClipboardObjectRoles.Selected);

        public void ProvideCutData(IFormatterCache formatterCache, bool byRef) => ProvideCopyData(formatterCache, byRef);
    }
}
