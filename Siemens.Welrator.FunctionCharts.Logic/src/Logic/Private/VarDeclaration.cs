/*
 * Declares local variables, which are stored as invocation statements in a wiring chart rather
 * than as separate objects. The abstract base looks children up by name in the Members relation.
 * It builds new variables as Invocation statements in the chart of the parent organization unit.
 * VarDeclarationCfc lists members by filtering the core statements down to invocations.
 * VarDeclarationEmpty maps both relation ids to a relation class that has no overrides.
 */
using System;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.UserProjectManagement.BL.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The <c>Var declaration</c> domain type.
    /// </summary>
    abstract class VarDeclaration : ParentDependentObject
    {
        #region Construction

        public VarDeclaration()
        {
        }

        #endregion

        #region Properties

        public override byte CommonObjectIdType
        {
            get { return 2; }
        }
        #endregion

        #region Internal Methods
        protected override IDomainObject LookupChild(int[] typeIds, Object id)
        {
            // Looks children up by name over Members and honours the type filter.
            return DomainHelper.FindObjectByName(this, DomainObjectIds.VarDeclaration.Relations.Members, typeIds, id);
        }

        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            int objectType = objectParams.TypeId;
            if (objectType == (int)BrowsableObjects.Variable)
            {
                // The parent must be an OrganizationUnit. If its body is not a WiringChart, no
                // builder is returned and no variable can be created there.
                WiringChart chart = ((OrganizationUnit)Parent).Body as WiringChart;
                if (chart == null)
                {
                    return null;
                }
                StatementParams statParam = new StatementParams();
                statParam.AssociatedObject = objectParams;
                // The parameters become the statement's AssociatedObject. The builder's parent is
                // the chart, not this declaration, and its aggregation is 503.
                return new Invocation.Builder(statParam, chart, 503);
            }
            return base.GetChildBuilder(objectParams);
        }
        #endregion
    }

    internal sealed class VarDeclarationCfc : VarDeclaration
    {
        #region Construction

        public VarDeclarationCfc()
        {
        }
        #endregion

        #region Private Relations

        /// <summary>
        /// The <c>Members</c> relation class of the domain type <c>Local var declaration (Cfc)</c>.
        /// </summary>
        [DomainMeta.Implements(502)]
        class MembersRelation : DomainRelation
        {
            public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
            {
                ICoreObject core = obj.CoreObject;
                if (core == null)
                {
                    // Without a core object there is no collection.
                    return null;
                }
                // Only statements of the invocation core type count as variables.
                IObjectTypeInfo invType = core.Context.Meta.GetObjectType(CoreModel.InvocationData.TypeId);
                ICoreObjectCollection members = DataHelper.GetCoreObjectCollection(core,
                    StatementParentData.Statements, new[] { invType }, kind);

                // A null core collection gives null; otherwise the items are exposed as Variable
                // objects.
                return members == null ? null : new CoreDomainCollection(obj, members, kind, (int)BrowsableObjects.Variable);
            }
        }

        /// <summary>
        /// The <c>Variables</c> relation class of the domain type <c>Local var declaration (Cfc)</c>.
        /// Intersection of <c>Variable</c> relation and of the parent relation.
        /// </summary>
        [DomainMeta.Implements(24501)]
        private sealed class VariablesRelation : MembersRelation
        {
            public override Int32 IsAliasOf
            {
                // Id 24501 uses the same statement filter and is declared an alias of 502.
                get { return 502; }
            }
        }
        #endregion
    }

    internal sealed class VarDeclarationEmpty : VarDeclaration
    {
        #region Construction

        public VarDeclarationEmpty()
        {
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Empty relation class of the domain type <c>Var declaration</c>.
        /// </summary>
        [DomainMeta.Implements(DomainObjectIds.VarDeclaration.Relations.Members)]
        [DomainMeta.Implements(DomainObjectIds.VarDeclaration.Relations.Variables)]
        private sealed class EmptyRelation : DomainRelation
        { }
        #endregion
    }
}
