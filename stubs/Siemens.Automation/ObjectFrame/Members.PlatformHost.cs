// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): a project's persistence is a DLC
// of the project's working context ("Siemens.Automation.ObjectFrame.CorePersistence"); the objects an object aggregates,
// over all its relations, as the project navigator shows them.
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;

namespace Siemens.Automation.ObjectFrame
{
    public partial class CorePersistence : IDlc
    {
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() => WorkingContext = null;
        public IDlc Clone(IWorkingContext workingContext) => throw new System.NotSupportedException("A persistence is not cloned.");
    }

    public partial class CoreObject
    {
        public IEnumerable<ICoreObject> AggregatedChildren => ChildLinks.Select(link => (ICoreObject)link.Value).Distinct();
    }
}
