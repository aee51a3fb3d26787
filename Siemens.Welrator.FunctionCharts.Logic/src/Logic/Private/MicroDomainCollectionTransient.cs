/*
 * Collection over a micro relation whose anchor may not have a micro object yet, or may lose it.
 * The base collection is built from the anchor's current micro collection, which is null while the
 * anchor has no micro object. For Exact collections, a data event listener on the anchor fetches
 * the micro collection again whenever the anchor is created or deleted, then reports the
 * collection as changed. Initialize adds that listener and Dispose removes it.
 */
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.MicroFrame;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class MicroDomainCollectionTransient : MicroDomainCollection
    {
        #region Construction

        public MicroDomainCollectionTransient(DomainObject anchor, MicroRelationId relationId,
                                              DomainCollectionKind kind, int targetTypeId = 0)
            : base(anchor, GetMicroObjectCollection(anchor, relationId, kind), kind, targetTypeId)
        {
            m_RelationId = relationId;
        }

        #endregion

        #region Public Overrides

        public override void Initialize()
        {
            base.Initialize();

            if (Kind == DomainCollectionKind.Exact)
            {
                // The listener is added only for Exact collections, and Dispose repeats the same
                // kind test so that adding and removing stay paired. Removal uses a new delegate
                // for the same method and instance, which compares equal under delegate equality.
                m_Anchor.AddDataEventListener(new DataEventSource.Callback(OnAnchorChanged));
            };
        }

        public override void Dispose()
        {
            try
            {
                if (Kind == DomainCollectionKind.Exact)
                {
                    m_Anchor.RemoveDataEventListener(new DataEventSource.Callback(OnAnchorChanged));
                }
            }
            finally
            {
                // The finally block runs the base cleanup even if removing the listener throws.
                base.Dispose();
            }
        }

        #endregion

        #region Private Static

        private static IMicroObjectCollection GetMicroObjectCollection(
                   DomainObject anchor, MicroRelationId relationId,
                   DomainCollectionKind kind)
        {
            IMicroObject microObject = anchor.MicroObject;

            if (microObject == null)
            {
                return null;
            }

            return DataHelper.GetMicroObjectCollection(microObject, relationId, kind);
        }

        #endregion

        #region Private Event Handling

        private void OnAnchorChanged(IDomainObject obj, DataEventSource.Reasons reasons,
                                     IEnumerable<DomainAttributeEventArgs> attributeChanges,
                                     IEnumerable<int> linkChanges)
        {
            // Only creation or deletion of the anchor triggers a refetch, and either flag
            // suffices; attribute or link changes alone are ignored.
            if ((reasons & (DataEventSource.Reasons.ObjectCreated | DataEventSource.Reasons.ObjectDeleted)) != 0)
            {
                IMicroObjectCollection microObjectCollection = GetMicroObjectCollection(m_Anchor, m_RelationId, Kind);

                MicroCollection = microObjectCollection;

                // Collection listeners are notified only after MicroCollection has been replaced.
                OnCollectionChanged(false);
            }
        }

        #endregion

        #region Private Fields

        private readonly MicroRelationId m_RelationId;

        #endregion
    }
}
