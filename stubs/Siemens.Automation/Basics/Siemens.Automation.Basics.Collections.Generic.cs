// Stand-in for the engineering platform's Siemens.Automation.Basics.Collections.Generic (outside host).
namespace Siemens.Automation.Basics.Collections.Generic
{
    public partial class PEArray<T> : System.Collections.Generic.List<T> { }
    public partial class PECache<T1, T2> : System.Collections.Generic.Dictionary<T1, T2> { }
    public partial class PEDictionary<T1, T2> : System.Collections.Generic.Dictionary<T1, T2> { }
    public partial class PEHashSet<T> : System.Collections.Generic.HashSet<T> { }
    public partial class PELeastRecentlyUsedCache<T1, T2> : System.Collections.Generic.Dictionary<T1, T2> { }
    public partial class PEList<T> : System.Collections.Generic.List<T> { }
    public partial class PESharedStringTable { }
    public enum ReservedUId { }
}
