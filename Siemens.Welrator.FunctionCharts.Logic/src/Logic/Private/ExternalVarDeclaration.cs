/*
 * Declares the external variables of an organization unit and resolves them by name. The abstract
 * base handles lookups: it first searches external variables in the core model, then symbolic
 * references by path. ExternalVarDeclarationCfc adds builders for both child kinds and the
 * relations that store them. ExternalVarDeclarationEmpty binds all four relation ids to one
 * relation class that has no overrides.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    abstract class ExternalVarDeclaration : ParentDependentObject
    {
        #region Construction

        public ExternalVarDeclaration()
        {
        }

        #endregion

        #region Properties

        public override byte CommonObjectIdType
        {
            get { return 3; }
        }

        #endregion

        #region Private Methods
        protected override IDomainObject LookupChild(int[] typeIds, Object id)
        {
            string name = id as string;
            // Only a non-null id is searched; a null id finds nothing.
            if (id != null)
            {
                // External variables are tried first when the filter is null or contains
                // ExternalVariable. A failed match falls through to the reference search.
                if (typeIds == null || Array.IndexOf(typeIds, (int)BrowsableObjects.ExternalVariable) >= 0)
                {
                    ICoreObject core = CoreObject;
                    // Without a core object no core lookup is made.
                    ICoreObject found = core != null ? ExternalVariable.Lookup(core, name) : null;
                    ExternalVariable variable = DomainFactory.Map<ExternalVariable>(found, false);
                    if (variable != null)
                    {
                        return variable;
                    }
                }
                // Symbolic references are matched on their Path attribute, not on a name. For
                // example, the filter {ExternalVariableReference} skips straight to this search.
                if (typeIds == null || Array.IndexOf(typeIds, (int)BrowsableObjects.ExternalVariableReference) >= 0)
                {
                    return DomainObjectTools.GetFirstLinkedObject(this, DomainObjectIds.ExternalVarDeclaration.Relations.SymbolicReferences,
                        new ValueCondition(DomainObjectIds.SymbolicReference.Attributes.Path, Comparison.Equal, name));
                }
            }
            return null;
        }
        #endregion
    }

    sealed class ExternalVarDeclarationCfc : ExternalVarDeclaration
    {
        #region Construction

        public ExternalVarDeclarationCfc()
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Variables are built in relation 502, which is MembersRelation; references use
        /// aggregation 20503.
        /// </summary>
        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            switch (objectParams.TypeId)
            {
                case (int)BrowsableObjects.ExternalVariable:
                    return new ExternalVariable.Builder(objectParams, this, 502);
                case (int)BrowsableObjects.ExternalVariableReference:
                    return new SymbolicReference.Builder(objectParams, this, 20503);
                default:
                    return base.GetChildBuilder(objectParams);
            }
        }
        #endregion

        #region Private Relations

        /// <summary>
        /// The <c>Members</c> relation class of the domain type <c>External variable declaration (Cfc)</c>.
        /// </summary>
        [DomainMeta.Implements(502)]
        class MembersRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // Stored in the organization unit's core external variables relation.
                return new CoreRelationAccess(OrgUnitData2.ExternalVariables);
            }
        }

        /// <summary>
        /// The <c>Variables</c> relation class of the domain type <c>External variable declaration (Cfc)</c>.
        /// Intersection of <c>ExternalVariable</c> relation and of the parent relation.
        /// </summary>
        [DomainMeta.Implements(20501)]
        private sealed class ExternalVariablesRelation : MembersRelation
        {
            /// <summary>
            /// Relation 20501 reuses the data access of MembersRelation and is declared an alias of
            /// 502.
            /// </summary>
            public override Int32 IsAliasOf
            {
                get { return 502; }
            }
        }

        /// <summary>
        /// The <c>HardReferences</c> relation class of the domain type
        /// <c>External variable declaration (Cfc)</c>.
        /// </summary>
        [DomainMeta.Implements(DomainObjectIds.ExternalVarDeclaration.Relations.HardReferences)]
        private sealed class HardReferencesRelation : DomainRelation
        { }

        /// <summary>
        /// The <c>SymbolicReferences</c> relation class
        /// of the <c>External variable declaration (Cfc)</c> domain type.
        /// </summary>
        [DomainMeta.Implements(DomainObjectIds.ExternalVarDeclaration.Relations.SymbolicReferences)]
        private sealed class SymbolicReferencesRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // References are kept in the micro model rather than the core model.
                return new MicroRelationAccess(MicroModel.OrgUnitData.Relations.SymbolicReferences);
            }
        }
        #endregion
    }

    sealed class ExternalVarDeclarationEmpty : ExternalVarDeclaration
    {
        public ExternalVarDeclarationEmpty()
        { }

        #region Private Relations

        /// <summary>
        /// One relation class without overrides backs all four relation ids of this variant.
        /// </summary>
        [DomainMeta.Implements(DomainObjectIds.ExternalVarDeclaration.Relations.Members)]
        [DomainMeta.Implements(DomainObjectIds.ExternalVarDeclaration.Relations.SymbolicReferences)]
        [DomainMeta.Implements(DomainObjectIds.ExternalVarDeclaration.Relations.HardReferences)]
        [DomainMeta.Implements(DomainObjectIds.ExternalVarDeclaration.Relations.ExternalVariables)]
        class EmptyRelation : DomainRelation { }
        #endregion
    }
}
