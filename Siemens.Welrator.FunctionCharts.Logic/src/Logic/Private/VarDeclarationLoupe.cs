using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class VarDeclarationLoupe : VarDeclaration
    {
        [DomainMeta.Implements(DomainObjectIds.VarDeclaration.Relations.Members)]
        private class MembersRelation : DomainRelation
        {
            public override void PersistInstance(DomainObject child, DomainImplementation childImplementation,
                int index, object instanceId)
            {
                base.PersistInstance(child, childImplementation, index, instanceId);
                // Each persisted variable is marked as new straight after the base call.
                DomainHelper.MarkAsNewObject(child);
            }

            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // Variables of a loupe live in its Statements relation, under the variable-table
                // element id type.
                return new MicroRelationAccess(
                    LoupeData.Relations.Statements, DomainObjectIds.VariableRoot.Type,
                    true);
            }
        }

        #region relations

        /// <remarks>
        /// In the beginning was the idea to flatten the data structure by using an alias. This was also the case for
        /// variables inside expression branches, i.e. CWBranch and BlockAsBranch. The idea get dropped. It
        /// wasn't eased when symbolic references reference such variables. The attribute on relation level was
        /// definitely easier with a couple of users, especially the codegen.
        /// </remarks>
        [DomainMeta.Implements(DomainObjectIds.VarDeclaration.Relations.Variables)]
        private sealed class VariablesRelation : MembersRelation
        {
            /// <summary>
            /// Aliases Variables, so both members resolve to the same relation.
            /// </summary>
            public override int IsAliasOf { get { return DomainObjectIds.VarDeclaration.Relations.Members; } }
        }
        #endregion
    }
}
