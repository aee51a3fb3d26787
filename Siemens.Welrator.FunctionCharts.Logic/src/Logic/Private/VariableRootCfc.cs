/*
 * Provides the variable root for a CFC invocation, whose type is the organization unit linked from
 * its core object through TypeOrganizationUnit. Name and comment map onto the core object's Name
 * and Comment attributes. The comment is converted between multilingual values and core text.
 * Relation 25502 is an alias of 25501, and both read the same core relation. The explicit
 * IBrowsingMaster members expose the core object and manage its link to a browsing proxy.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using System;

    using ES = Siemens.Welrator.ES.Interfaces;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Meta;
    using Siemens.Automation.MicroFrame;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Welrator.FunctionCharts.CoreModel;
    using Siemens.Welrator.FunctionCharts.MicroModel;
    using Siemens.Welrator.FunctionCharts.PublicCoreModel;
    using Siemens.Welrator.FunctionCharts.Logic.Common;
    using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
    using Siemens.Welrator.ES.Interfaces;
    using EsErrorHandling = Siemens.Welrator.ES.ErrorHandling;

    internal sealed class VariableRootCfc : VariableRoot, IBrowsingMaster
    {
        public VariableRootCfc() { }

        public override IMicroObject GetTypeMicroObject()
        {
            // Without a core object there is nothing to follow, so null is returned.
            ICoreObject ou = this.CoreObject;
            if (ou == null)
            {
                return null;
            }

            return ou.GetLinkedObject(CoreModel.InvocationData.TypeOrganizationUnit).ToMicroObject();
        }

        [DomainMeta.Implements(1)]
        private sealed class NameAttribute : VarRootNameAttributeBase
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), "Name", null, null);
            }
        }

        [DomainMeta.Implements(3)]
        private sealed class CommentDictionaryAttribute : CommentDictionaryAttributeBase
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The first converter turns multilingual values into core text and the second
                // turns core text back.
                return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), "Comment",
                    new Converter<object, object>(DataHelper.MultilingualValueToCoreTextAttribute),
                    new Converter<object, object>(DataHelper.CoreTextAttributeToMultilingualValue));
            }
        }

        /// <summary>
        /// The relation is read straight from the core relation to the type organization unit.
        /// </summary>
        [DomainMeta.Implements(25501)]
        private class TypeObjectRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreRelationAccess(CoreModel.InvocationData.TypeOrganizationUnit);
            }
        }

        [DomainMeta.Implements(25502)]
        private sealed class TypeOrganizationUnitRelation : TypeObjectRelation
        {
            /// <summary>
            /// This redirects 25502 to 25501, so both ids resolve to the same relation.
            /// </summary>
            public override int IsAliasOf
            {
                get
                {
                    return 25501;
                }
            }
        }

        #region IBrowsingMaster Members

        ICoreObject IBrowsingMaster.CoreObject
        {
            get { return this.CoreObject; }
        }

        RelationId IBrowsingMaster.RelationId
        {
            get { return BrowsingMasterData.BrowsingProxy; }
        }

        RelationId IBrowsingMaster.InverseRelationId
        {
            get { return BrowsingMasterData.InRelations.BrowsingMaster; }
        }

        ICoreObject IBrowsingMaster.ProxyCoreObject
        {
            get
            {
                // The getter returns null when no core object exists.
                return CoreObject?.GetLinkedObject(BrowsingMasterData.BrowsingProxy);
            }
            set
            {
                // Unlike the getter, the setter needs a core object and throws without one.
                ICoreObject ou = CoreObject ?? throw new InvalidOperationException();
                // Existing proxy links are removed first, so after a set at most one proxy is
                // linked, and a null value just clears it.
                ou.RemoveLinks(BrowsingMasterData.BrowsingProxy);
                if (value != null)
                {
                    ou.AddLink(BrowsingMasterData.BrowsingProxy, value);
                }
            }
        }

        #endregion

    }
}
