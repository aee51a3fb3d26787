/*
 * Builds undo descriptions for slider Min/Max edits. The row identity is resolved once in the
 * constructor, and each GetUndoHelp call reuses that result. Each call combines the row's identity
 * string, the property name and the new value through UndoDescription.
 */
namespace Siemens.Welrator.PlcSim.SimTable.Adapters.UndoHelper
{
    using System.ComponentModel;

    using Siemens.Automation.Basics;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Welrator.PlcSim.Common;
    using Siemens.Welrator.PlcSim.Common.PropertyAdapters;
    using Siemens.Welrator.PlcSim.VariableService;

    internal class MinMaxUndoHelper
    {
        private readonly MultiLanguageString PropertyName;

        private RowIdentityResult RowIdent;

        public MinMaxUndoHelper(ICoreObject coreObject, MultiLanguageString propName)
        {
            PropertyName = propName;
            var identityResolver = Ioc.Resolve<RowIdentityTagOrAddress>();
            RowIdent = identityResolver.Get(coreObject);
        }

        public MultiLanguageString GetUndoHelp(string newValue)
        {
            return Ioc.Resolve<UndoDescription>()
                .Get(RowIdent.String, PropertyName, newValue, null);
        }
    }
}
