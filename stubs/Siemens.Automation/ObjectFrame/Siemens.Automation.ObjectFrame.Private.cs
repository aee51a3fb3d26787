// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Private (outside host).
namespace Siemens.Automation.ObjectFrame.Private
{
    public partial class FixedAttributeSet { }
    public static partial class GeneratedCodeHelper { }
    public partial interface IAttributeSetFactory { }
    public partial interface ICopyOnModifySupport { }
    public partial interface ICopyOnModifySupport<T> { }
    public partial interface IDynamicTypeInfo { }
    public partial interface IEnumerationFactory { }
    public partial interface IManagedMemoryInfo { }
    public partial interface IMetaInfoSupport { }
    public partial interface IStructureFactory { }
    public static partial class NormalizationHelper { }
}
