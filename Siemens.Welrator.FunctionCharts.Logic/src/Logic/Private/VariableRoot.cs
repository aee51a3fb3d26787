using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// A block instance on the wiring diagram. Position, size and parent come from its Invocation
    /// statement, so the editor members below need a statement to be set.
    /// </summary>
    internal abstract class VariableRoot :
        Variable, IWiringEditorObject
    {
        private Invocation m_Statement;

        #region Abstract base class for attributes which return a default for a Variable name:
        protected abstract class VarRootNameAttributeBase : NameAttributeBase
        {
            protected override string GetPreset(AttributeContext context)
            {
                // TfS#336497: VarName preset is the type name if only the type instance is set
                DomainObject formalParameter =
                    context.Object.GetLinkedObject(DomainObjectIds.VariableRoot.Relations.TypeOrganizationUnit);
                // When no display name is returned, the preset is "block_1". Otherwise it is the
                // lowercased display name plus "_1", so "TY" gives "ty_1".
                string name = DomainHelper.GetDisplayName(formalParameter) ?? "block";
                return name.ToLowerInvariant() + "_1";  // suggest "tY_1, eN_1, iN_1, qX_1, ... " as name
            }
        }
        #endregion

        #region Attribute definitions:
        // attribute definitions in the data model which are not already present in the MicroModel:
        [Implements(DomainObjectIds.VariableRoot.Attributes.SectionType)]
        private sealed class SectionTypeAttribute : DomainAttribute
        {
            public override object DefaultValue { get { return SectionType.Input; } }
            // no OnLoad/OnFixup/OnChange - handled through ObjectLayout.SectionType
        }
        #endregion

        #region Relations with special definitions in the domain model:
        // Relation definitions in the data model which are not already present in the MicroModel:
        [Implements(DomainObjectIds.VariableRoot.Relations.IOAssignmentsAsSource)]
        [Implements(DomainObjectIds.VariableRoot.Relations.IOAssignmentsAsSink)]
        [Implements(DomainObjectIds.VariableRoot.Relations.HardReferences)]
        private sealed class EmptyRelation : DomainRelation { /* override not necessary; use standard mechanism */}

        [Implements(DomainObjectIds.VariableRoot.Relations.Members)]
        private sealed class MembersRelation : DomainRelation
        {
            public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
            {
                var type = ((VariableRoot)obj).GetTypeMicroObject();
                // With no type micro object there is no collection: null is returned, not an empty
                // one. Members differs from PersistedMembers only in the last flag passed to
                // Create.
                return type == null ? null : ParameterCollection.Create(obj, type, kind, false);
            }
        }

        [Implements(DomainObjectIds.VariableRoot.Relations.PersistedMembers)]
        private sealed class PersistedMembersRelation : DomainRelation
        {
            public override DomainCollection GetLinkedObjects(DomainObject obj, DomainCollectionKind kind)
            {
                var type = ((VariableRoot)obj).GetTypeMicroObject();
                return type == null ? null : ParameterCollection.Create(obj, type, kind, true);
            }

            public override RelationDataAccess CreateDataAccess(Automation.Basics.IWorkingContext workingContext)
            {
                // Persisted members are stored through the Parameters relation of the micro
                // model's parameter-parent data.
                return new MicroRelationAccess(MicroModel.ParameterParentData.Relations.Parameters);
            }
        }
        [Implements(DomainObjectIds.VariableRoot.Relations.AssociatedStatement)]
        private sealed class AssociatedStatementRelation : DomainRelation
        {
            public override DomainObject GetLinkedObject(DomainObject obj)
            {
                var variableRoot = (VariableRoot)obj;
                return variableRoot.Statement;
            }
        }
        #endregion
        
        #region Constructor & Domain Core:
        public Invocation Statement { get { return m_Statement; } }
        
        public VariableRoot()
        {
            // needed for factory creation by SAC
        }

        public override bool IsDeleteEnabled()
        {
            return true;
        }

        public override void CollectLinksToDelete(ICollection<DomainObject> objectsToDelete)
        {
            // Deleting a root also deletes its statement, which is added after the base links.
            base.CollectLinksToDelete(objectsToDelete);
            
            // Statement: is null for CreationEsResult, e.g. after CopyPaste of a Block
            objectsToDelete.Add(m_Statement);
        }

        public override IEsResult PrepareDelete(DeleteSet deleteSet)
        {
            //This apparently ugly check is intended to avoid problems in open block programs if they get reopened after
            //the declaration of the block type was changed.
            //It may happen that links to variable roots are left behind in the microobject, since the variable root is the
            //representative of the block. Since the links are resolved via SeekObject/FindObjects, the resulting DomainObject is
            //deleting what triggers an exception in closing multigen command. Nevertheless, it remains important to cleanup
            //the references, since otherwise directly and after reopening the program the former references may be restored.
            //Note that in the described scenario the variable root is the representative, since the pou type was just been changed.
            OrganizationUnit repr = GetRepresentative() as OrganizationUnit;
            // The representative is read before deletion starts, and the forcing flag is reset
            // only in the post-delete callback, after this object is gone. It is skipped when the
            // representative is not an OrganizationUnit.
            deleteSet.OnPostDelete(() =>
            {
                if (repr != null)
                {
                    // TfS #358568: always after delete call the following method
                    OrganizationUnit.TryResetForcingFlag(repr.MicroObject);
                }
            });

            //If a var root is deleted, the TrendWatch must be deleted as well.
            Common.TrendWatchHelper.DeleteWatchValuesOfVariable(MicroObject);
            return EsResult.OK;
        }

        /// <summary>
        /// Nothing to do here; the work is done in PrepareDelete and its post-delete callback.
        /// </summary>
        public override void ExecuteDelete()
        {
        }

        public override IIecTypeInfo GetTypeInfo()
        {
            return null;
        }
        
        public override IDomainObjectCollection GetIOVariables(DomainCollectionParams collectionParams)
        {
            var pouVersion = (OrganizationUnit)this.GetLinkedObject(DomainObjectIds.VariableRoot.Relations.TypeOrganizationUnit);
            // With no linked organization unit, no IO variable collection is returned.
            return pouVersion?.IOVarDeclaration.GetLinkedObjects(502, collectionParams);
        }

        public override byte CommonObjectIdType { get { return Invocation.CommonObjectId_VariableRoot; } }

        /// <summary>
        /// The parent is the var declaration of the organization unit that encloses the statement.
        /// It is null when there is no statement or no such unit.
        /// </summary>
        protected override DomainObject ProvideParent() { return m_Statement?.Find<OrganizationUnit>()?.VarDeclaration; }

        protected override Automation.Basics.DataBinding.IPropertyContainer CreatePropertyContainer()
        { return new PropertyContainerVariableRoot(this); }
        #endregion

        /// <summary>
        /// No checks are made here. Later location, size, diagram and parent lookups all go through
        /// the new statement.
        /// </summary>
        public void ChangeStatement(Invocation statement)
        {
            m_Statement = statement;
        }

        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(IWiringEditorBase) || serviceType == typeof(IWiringEditorObject))
            {
                return this;
            }

            if (serviceType == typeof(IPositionable))
            {
                // Positioning is served by the statement, not by this object, and may be null.
                return this.m_Statement;
            }

            //clipboard support - just move/copy by default, no custom operation -------------------------------
            if (serviceType == typeof(IClipboardSource))
            {
                return new DomainClipboardSource(this, DragDropEffects.Move | DragDropEffects.Copy);
            }

            return base.GetService(serviceType);
        }

        #region DomainAccess interface

        public override IEsResult CanReplaceWith(object newType)
        {
            IDomainObject dummy;
            // Runs the replacer in check-only mode, and the replacement it yields is discarded.
            return VariableRootReplacer.Execute(true, this, newType, out dummy);
        }

        public override ICreationResult ReplaceWith(object newType, out IList<IEsResult> results)
        {
            // The replacement runs in a write context that commits or aborts as a whole.
            using (var _ = Monitor.EnterWriteContext(OperationConstraints.None, args: (this, newType)))
            {
                IDomainObject replacement;
                var result = VariableRootReplacer.Execute(false, this, newType, out replacement);
                // Sub-results are listed only when the replacer returns an aggregate result;
                // otherwise the list is empty.
                IList<IEsResult> theResults = result is IAggregateResult ? new List<IEsResult>((IAggregateResult)result) : (IList<IEsResult>)new IEsResult[0];
                results = theResults;

                var creationResult = new CreationResult(replacement, result);
                return _.CommitOrAbort(creationResult);
            }
        }

        #endregion

        #region IWiringEditorObject
        bool IWiringEditorBase.IsDeleted
        {
            get { return this.IsDeleted; }
        }

        WiringEditorObjectType IWiringEditorBase.ObjectType
        {
            get { return WiringEditorObjectType.BlockIo; }
        }

        string IWiringEditorBase.MsaaName
        {
            // Uses the core object id when there is one, else the name, giving e.g. "Box_42".
            get { return string.Format("Box_{0}", this.CoreObject?.Id.ToString() ?? this.Name); }
        }

        string IWiringEditorBase.MsaaValue
        {
            get { return this.Name; }
        }

        IWiringEditorBase IWiringEditorBase.GetParent()
        {
            return ((IWiringEditorBase)this).GetDiagram();
        }

        IWiringEditorDiagram IWiringEditorBase.GetDiagram()
        {
            // The diagram is looked up by the statement's parent identifier. The result is null
            // when the statement's parent is not a WiringChart.
            object statementParentId = this.Statement.GetAttribute(DomainObjectIds.Common.Attributes.PartitionId);
            return (this.Statement.Parent as WiringChart)?.GetWiringEditorDiagram(statementParentId);
        }

        object IWiringEditorBase.GetSelectionObject()
        {
            return new DomainContext(this, GetRepresentative(), "DataFlow", null);
        }

        Automation.CommonServices.ILocationNavigator IWiringEditorBase.GetLocationNavigator()
        {
            return Frame.GetLocationNavigator(this, null, "DataFlow");
        }

        IWiringEditorLayout IWiringEditorBase.GetLayout()
        {
            // Without an ObjectLayout property value, a default "Block" layout is returned.
            var layout = PropertyContainer["FunctionCharts.Layout"] != null
                ? PropertyContainer["FunctionCharts.Layout"].PropertyValue as ObjectLayout
                : null;
            return
                layout == null
                ? new WiringEditorLayout("Block")
                : new WiringEditorLayout(
                    layout.LayoutName, "Block",
                    layout.Description, layout.LayoutType);
        }

        Point IWiringEditorObject.DisplayLocation
        {
            get { return m_Statement.DisplayLocation; }
            set { m_Statement.DisplayLocation = value; }
        }

        Size IWiringEditorObject.DisplaySize
        {
            get { return m_Statement.DisplaySize; }
            set { m_Statement.DisplaySize = value; }
        }

        bool IWiringEditorObject.SelectAfterAdd
        {
            get { return Frame.DisplayControlInternal.SelectAfterAdd(this); }
        }

        IWiringEditorCollection IWiringEditorObject.GetChildren(WiringEditorObjectType filterType)
        {
            // Only an unfiltered request yields children; any specific filter gets null. The
            // children are the sorted Members that pass the IO filter.
            if (filterType != WiringEditorObjectType.None)
            {
                return null;
            }
            var children = this.GetLinkedObjects(
                DomainObjectIds.VariableRoot.Relations.Members,
                new DomainCollectionParams(DomainCollectionKind.Sorted, new WiringEditorIOFilter.Condition()));
            return new WiringEditorCollection(children, WiringEditorCollection.DirectConverter);
        }
        #endregion
    }
}
