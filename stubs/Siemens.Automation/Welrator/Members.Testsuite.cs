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
