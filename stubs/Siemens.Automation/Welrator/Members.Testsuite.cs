// Stand-in for the engineering platform's PLC-engineering components (outside host): the helpers and constants the
// test suite's PLC program access (087) calls.
using System.Linq;

namespace Siemens.Welrator.PlcLanguages.BlockLogic
{
    /// <summary>Name helpers of the PLC languages.</summary>
    public static partial class StringUtils
    {
        /// <summary>True when the name holds a character other than a letter, a digit or an underscore.</summary>
        public static bool HasSpecialCharacter(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Any(c => !char.IsLetterOrDigit(c) && c != '_');
        }

        /// <summary>The name in double quotes.</summary>
        public static string QuoteString(string name)
        {
            return "\"" + name + "\"";
        }
    }

    /// <summary>Block helpers of the PLC languages.</summary>
    public static partial class Utilities
    {
        /// <summary>True when the block's logic is shown as text (its business logic says so).</summary>
        public static bool IsTextualView(object blockBL)
        {
            return blockBL is ITextualBlockLogic;
        }
    }

    /// <summary>The business logic of a block whose interface is edited as text.</summary>
    public partial interface ITextualBlockLogic { }
}

namespace Siemens.Welrator.HwConfiguration.Basics.Browsing
{
    /// <summary>Ids of the hardware configuration's browsing extension that leads from a device to its domain contexts.</summary>
    public static partial class PublicConstants
    {
        public const string DlcId_BrowsingExtensionModelRepresentation = "Siemens.Welrator.HwConfiguration.Basics.Browsing.ModelRepresentation";
        public const string BrowsingExtensionRelationName_ModelRepresentationToDomainContext = "ModelRepresentationToDomainContext";
    }
}

namespace Siemens.Welrator.PlcLanguages.Public.BlockInterface
{
    /// <summary>A block interface's members as a flat list.</summary>
    public partial interface IMemberDataView : System.Collections.Generic.IEnumerable<IMember> { }

    /// <summary>A block interface's members as a tree (top-level members with their children).</summary>
    public partial interface IMemberStructuralView : System.Collections.Generic.IEnumerable<IMember> { }
}

namespace Siemens.Welrator.Lang.Model.Blocks
{
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.Lang.API.TypeSystem;

    /// <summary>
    /// The PLC program's block lookup: the blocks of a class below a PLC are the objects of its project below it whose
    /// block business logic (<see cref="PlcLanguages.BlockLogic.BlockLogic"/>) has that class.
    /// </summary>
    public class BlockService : IBlockService, IBlockLookupLegacy, IDlc
    {
        public IEnumerable<ICoreObject> GetBlocksByTypeAndLanguage(ICoreObject scope, BlockClass blockClass, ProgrammingLanguage language)
        {
            return ((CoreContext)scope.Context).LiveObjects.Where(o => o != scope && IsBelow(o, scope)
                && o.GetBusinessLogic("Siemens.Welrator.PlcLanguages.BlockLogic") is PlcLanguages.BlockLogic.BlockLogic block && block.Blocktype == blockClass
                && (language == ProgrammingLanguage.Undefined || block.Language == language)).ToList();
        }

        private static bool IsBelow(ICoreObject item, ICoreObject scope)
        {
            for (ICoreObject o = item; o != null; o = o.GetParent())
            {
                if (o == scope) return true;
            }
            return false;
        }

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public bool Attach(IWorkingContext workingContext) { WorkingContext = workingContext; return true; }
        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() { }
        public IDlc Clone(IWorkingContext workingContext) => null;
    }
}

namespace Siemens.Welrator.PlcLanguages.BlockLogic
{
    using System.Collections;
    using System.Collections.Generic;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.Lang.Model.Blocks;
    using Siemens.Welrator.PlcLanguages.Public.BlockInterface;

    /// <summary>
    /// A data block's business logic: its interface is the members declared on it (a standard global data block, its
    /// static members of elementary types), which its member view lists.
    /// </summary>
    public partial class BlockLogic : IDataBlock, IMemberDataView, IGeneralDataBlockSourceData
    {
        public List<Member> Members { get; } = new List<Member>();

        public bool IsIDB => false;
        public IGeneralDataBlockSourceData DatablockType => this;
        DatablockType IGeneralDataBlockSourceData.Type => Lang.Model.Blocks.DatablockType.Standard;
        BlockType IGeneralDataBlockSourceData.OfType => BlockType.DataBlock;

        object IMemberDataView.BlockBL => this;
        public void SwitchViewElements(ViewElements elements, bool on) { }
        public IEnumerator<IMember> GetEnumerator() => Members.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A member of a block interface: its name, its elementary type (e.g. "Bool") and its start value.</summary>
    public class Member : IMember, ITypeData
    {
        public Member(BlockLogic block, string name, string typeName, string startValue)
        {
            MemberView = block;
            Name = name;
            TypeName = typeName;
            StartValue = startValue;
        }

        public string Name { get; }
        public string TypeName { get; }
        public string StartValue { get; }
        public string Comment => string.Empty;
        public object MemberID => Name;
        public Lang.Model.Idents.Section Section => Lang.Model.Idents.Section.STATIC;
        public Accessibility Accessibility => Accessibility.Public;
        public TypeDataKind InsideExternal => TypeDataKind.None;
        public IMember InsideExternalMember => null;
        public ITypeData TypeData => this;
        public IMemberDataView MemberView { get; }
        public IList<IMember> Children => new IMember[0];
        public int ChildrenCount => 0;
        public bool HasErrors => false;
        public bool IsHmiAccessible => true;
        public bool IsHmiReadonly => false;
        public bool IsHmiVisible => true;
        public bool IsUserReadOnly => false;
        public bool IsUserVisible => true;
        public bool IsChangeable(MemberProperty property) => true;
        public IEnumerator<IMember> GetEnumerator() => Children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public Lang.API.TypeSystem.TypeClass OperandType => (Lang.API.TypeSystem.TypeClass)System.Enum.Parse(typeof(Lang.API.TypeSystem.TypeClass), TypeName.ToUpperInvariant());
        public Lang.API.TypeSystem.TypeClass BaseOperandType => OperandType;
        public string DisplayName => TypeName;
        public bool IsArray => false;
        public bool IsMultiInstance => false;
        public bool IsReference => false;
        public int MaxStringLength => 0;
        public IDimension[] ArrayDimensions => null;
        public ICoreObject GetExternalType() => null;
    }
}

namespace Siemens.Welrator.HwConfiguration.Basics.Basics
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.ObjectFrame;

    /// <summary>
    /// The hardware configuration's facade: a device item's configuration object holds the item's configuration
    /// attributes (the attribute set IConfigBaseData: NodeType, IPAddress, SubnetMask, DefaultRouterAddress) and links
    /// what the item links (its nodes, NodeData.InRelations.DeviceItemNodes).
    /// </summary>
    public class HwcnBasicsFacade : Siemens.Automation.CommonServices.ServiceDlc, IHwcnBasicsFacade
    {
        public IConfigBase GetConfigObject(ICoreObject coreObject) => coreObject == null ? null : new ConfigItem((CoreObject)coreObject);

        private sealed class ConfigItem : IConfigBase, IConfigLinkAccess, IConfigAttributeAccess
        {
            private readonly CoreObject m_Item;
            public ConfigItem(CoreObject item) { m_Item = item; }
            public IConfigLinkAccess LinkAccess => this;
            public IConfigAttributeAccess AttributeAccess => this;
            public IConfigBase ConfigObject => this;
            public object GetValue(string name) => m_Item.GetAttributeValue(typeof(Model.IConfigBaseData).FullName, name);
            public T GetAnyAttribute<T>(string name, AttributeAccessCode accessCode, T defaultValue) => GetValue(name) is T value ? value : defaultValue;
            public IConfigObjectCollection GetObjectCollection(int relationId)
                => new Collection(m_Item.GetLinkedObjects(new Siemens.Automation.ObjectFrame.Meta.RelationId(relationId)).Cast<CoreObject>().Select(o => (IConfigObject)new ConfigItem(o)).ToList());
        }

        private sealed class Collection : IConfigObjectCollection
        {
            private readonly List<IConfigObject> m_Objects;
            public Collection(List<IConfigObject> objects) { m_Objects = objects; }
            public IEnumerator<IConfigObject> GetEnumerator() => m_Objects.GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
