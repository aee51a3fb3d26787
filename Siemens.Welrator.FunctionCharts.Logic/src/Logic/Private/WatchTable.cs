/*
 * Defines the watch table domain object, its builder, its name attribute and the relation to its
 * entries. The builder persists a new watch table as a core object inside a folder. That folder is
 * either one passed in the object params or one reached from the system folder through a path.
 * GetChildBuilder hands entry creation to WatchTableEntry.Builder with aggregation id 71501, and
 * EntriesRelation maps that same id to the WatchEntries core relation.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ReleaseManagement;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// domain object class for watch table element
    /// </summary>
    internal sealed class WatchTable : TrendWatchRepresentative
    {
        public WatchTable()
        {
        }

        /// <summary>
        /// associates a domain builder to a given domain object type, by passing its object params
        /// </summary>
        public override DomainBuilder GetChildBuilder(ObjectParams objectParams)
        {
            // Only type id 72 is handled here, creating a WatchTableEntry builder with this table
            // as parent. Any other type id goes to the base class.
            switch (objectParams.TypeId)
            {
                case 72:
                    return new WatchTableEntry.Builder(objectParams, this, 71501);
            }

            return base.GetChildBuilder(objectParams);
        }

        protected override IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerWatchTable(this);
        }

        /// <summary>
        /// domain builder for watch table objects
        /// </summary>
        public sealed class Builder : DomainBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId, AttributeMode.Init)
            {
            }

            public override IEsResult CreateDomainObject(CreateHookContext hookContext)
            {
                return InitDomainObject(new WatchTable(), hookContext);
            }

            protected override void PersistInstance(DomainImplementation implementation, object instanceId)
            {
                // When FolderParams is already a folder core object, the table is created directly
                // in it. Otherwise FolderParams is read as a sequence of folder names below the
                // system folder of the parent's core object, and both folder lookups are called
                // with the create flag set.
                var folder = ObjectParams.FolderParams as ICoreObject;
                if (!Tools.IsTypeOf(folder, FolderData.TypeId))
                {
                    folder = TrendWatchHelper.GetSystemFolder(Parent.CoreObject, true);
                    var path = FolderHelper.ValidatePath(ObjectParams.FolderParams as IEnumerable<string>);
                    folder = FolderHelper.GetFolder(folder, path, true);
                }

                // The core object is created in the folder's aggregated elements with the watch
                // table type id and create params derived from instanceId. It is then bound to
                // this builder's domain object as business logic before the domain data is
                // applied.
                var createParams = DataHelper.GetCreateParams(instanceId);
                var coreObject = Tools.CreateCoreObject(folder, FolderData.AggregatedElements, WatchTableData.TypeId, createParams);

                DomainFactory.SetBusinessLogic(coreObject, DomainObject);
                DomainObject.ApplyData(implementation, coreObject);
            }
        }

        /// <summary>
        /// attribute implementation for name attribute of watch table
        /// </summary>
        [Implements(1)]
        private sealed class NameAttribute : NameAttributeBase
        {
            public override Targets.AccessArea Area
            {
                get
                {
                    return Targets.AccessArea.Solution;
                }
            }

            protected override string GetPreset(AttributeContext context)
            {
                // The preset name is the NameNewWatchTable resource text with _1 appended.
                return SharedResources.GetString(@"NameNewWatchTable").ToString() + @"_1";
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), @"Name");
            }
        }

        /// <summary>
        /// domain relation for the watch entries of this watch table
        /// </summary>
        [Implements(71501)]
        private sealed class EntriesRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // Entries are read through the core WatchEntries relation, unlike an entry's own
                // expression relation, which uses the micro model.
                return new CoreRelationAccess(WatchTableData.WatchEntries);
            }
        }
    }
}
