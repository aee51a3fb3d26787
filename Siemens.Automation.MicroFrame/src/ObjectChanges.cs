/*
 * Collects what changed on one object of a Host: a flag summary plus lazily created sets of
 * attribute and link changes, exposed through IMicroObjectChanges. ChangeState sets a created,
 * deleted or changed state and discards the detail sets. Both AddChange overloads record details
 * only while neither the created nor the deleted flag is set. Attribute changes arrive as a single
 * key, as a whole attribute set, or as an old CoreMap value that is compared with the host's
 * current data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class ObjectChanges : IMicroObjectChanges
    {
        #region Construction
        public ObjectChanges(Host host, LocalTypeId typeId)
        {
            m_Host = host;
            // A typeId of LocalTypeId.InvalidId selects the host type itself; any other ID is
            // resolved as a hosted type, and an unknown ID throws.
            m_Type = m_Host.HostType.ResolveHostedOrHostTypeId(typeId);
        }

        #endregion

        #region IMicroObjectChanges

        bool IMicroObjectChanges.IsCreated
        {
            get { return (m_Summary & MicroChangeTypes.ObjectCreated) != 0; }
        }

        bool IMicroObjectChanges.IsDeleted
        {
            get { return (m_Summary & MicroChangeTypes.ObjectDeleted) != 0; }
        }

        bool IMicroObjectChanges.IsChanged
        {
            get { return (m_Summary & MicroChangeTypes.ObjectChanged) != 0; }
        }

        bool IMicroObjectChanges.IsAttributeChanged
        {
            get { return (m_Summary & MicroChangeTypes.AttributeChanged) != 0; }
        }

        bool IMicroObjectChanges.IsLinkChanged
        {
            get { return (m_Summary & MicroChangeTypes.LinkChanged) != 0; }
        }

        /// <summary>
        /// A null set means no change of that kind was recorded, so an empty sequence is returned.
        /// </summary>
        IEnumerable<IMicroAttributeChange> IMicroObjectChanges.GetChangedAttributes()
        {
            return (IEnumerable<IMicroAttributeChange>)m_AttributeChanges
                    ?? Enumerable.Empty<IMicroAttributeChange>();
        }

        IEnumerable<IMicroLinkChange> IMicroObjectChanges.GetChangedLinks()
        {
            return (IEnumerable<IMicroLinkChange>)m_LinkChanges
                    ?? Enumerable.Empty<IMicroLinkChange>();
        }

        #endregion

        #region Additional Interface

        public Host Host
        {
            get { return m_Host; }
        }

        public MicroChangeTypes Summary
        {
            get { return m_Summary; }
        }

        public void ChangeState(MicroChangeTypes state)
        {
            // Flipping the created and deleted bits lets opposite states cancel. With a summary of
            // ObjectCreated, ChangeState(ObjectDeleted) gives ObjectDeleted ^ (ObjectCreated |
            // ObjectDeleted) = ObjectCreated, which matches, so the summary becomes None.
            if (m_Summary == (state ^ (MicroChangeTypes.ObjectCreated | MicroChangeTypes.ObjectDeleted)))
            {
                m_Summary = MicroChangeTypes.None;
                return;
            }
            // Any other state replaces the whole summary, including flags set by earlier AddChange
            // calls, and drops the detail sets.
            m_Summary = state;
            m_AttributeChanges = null;
            m_LinkChanges = null;
        }

        /// <summary>
        /// An attribute set ID other than InvalidId must name a set of the type. A non-null
        /// attributeKey records that single key. Otherwise a core change is broken down into its
        /// changed keys, and with neither, the whole set or every attribute of the type is
        /// recorded.
        /// </summary>
        public void AddChange(MicroAttributeSetId attributeSetId, string attributeKey, IAttributeChange coreAttributeChange)
        {
            if ((m_Summary & (MicroChangeTypes.ObjectCreated | MicroChangeTypes.ObjectDeleted)) == 0)
            {
                AttributeSetInfo attributeSet = null;
                if (attributeSetId != MicroAttributeSetId.InvalidId)
                {
                    attributeSet = m_Type.GetAttributeSet(attributeSetId);
                    if (attributeSet == null)
                        throw new MicroFrameException("Unrecognized attribute set ID: " + attributeSetId);
                }
                if (attributeKey != null)
                {
                    AddAttributeChange(attributeSet, attributeKey);
                    return;
                }
                if (coreAttributeChange != null)
                {
                    // Both values are read as CoreMap; the new map comes from the host's current
                    // attribute data.
                    var oldMap = (CoreMap)coreAttributeChange.GetOldValue();
                    // Normally we must use the old data to check whether the item keys were really changed,
                    // however if the attribute has already been deleted, we use its current data
                    var newMap = (CoreMap)m_Host.ReadAttributeData(coreAttributeChange.AttributeName);
                    if (newMap != null)
                    {
                        // With old {a:1, b:2} and new {a:1, c:3}, this loop records c because its
                        // value differs from the missing old one. The next loop records b because
                        // the new map lacks it, and a is skipped as unchanged.
                        foreach (System.Collections.DictionaryEntry entry in newMap)
                        {
                            var otherValue = oldMap != null ? oldMap[entry.Key] : null;
                            if (!object.Equals(entry.Value, otherValue))
                                AddAttributeChange(attributeSet, (string)entry.Key);
                        }
                    }
                    if (oldMap != null)
                    {
                        foreach (System.Collections.DictionaryEntry entry in oldMap)
                        {
                            if (newMap == null || !newMap.Contains(entry.Key))
                                AddAttributeChange(attributeSet, (string)entry.Key);
                        }
                    }
                }
                else
                {
                    if (attributeSet != null)
                    {
                        // One AttributeChange for the set with a null key is recorded instead of
                        // one per key.
                        AddAttributeChange(new AttributeChange(attributeSet, null));
                        return;
                    }
                    foreach (var attribute in m_Type.Attributes)
                        AddAttributeChange(new AttributeChange(attribute));
                }
            }
        }

        /// <summary>
        /// Link changes are ignored in the created or deleted state; an unknown relation ID throws,
        /// and the first recorded link change sets the LinkChanged flag.
        /// </summary>
        public void AddChange(MicroRelationId relationId)
        {
            if ((m_Summary & (MicroChangeTypes.ObjectCreated | MicroChangeTypes.ObjectDeleted)) == 0)
            {
                RelationInfo info = m_Type.GetRelation(relationId);
                if (info == null)
                    throw new MicroFrameException("Unrecognized relation ID: " + relationId);
                if (m_LinkChanges == null)
                {
                    m_Summary |= MicroChangeTypes.LinkChanged;
                    m_LinkChanges = new HashSet<LinkChange>();
                }
                m_LinkChanges.Add(new LinkChange(info));
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Inside an attribute set the key is kept as a string; otherwise it is decoded with
        /// Encoder.DecodeElementKey into a MicroAttributeId that must name an attribute of the
        /// type.
        /// </summary>
        private void AddAttributeChange(AttributeSetInfo attributeSet, string attributeKey)
        {
            if (attributeSet != null)
            {
                AddAttributeChange(new AttributeChange(attributeSet, attributeKey));
                return;
            }
            int attributeId = Encoder.DecodeElementKey(attributeKey);
            AttributeInfo attribute = m_Type.GetAttribute(new MicroAttributeId(attributeId));
            if (attribute == null)
                throw new MicroFrameException("Unrecognized attribute key: " + attributeKey);
            AddAttributeChange(new AttributeChange(attribute));
        }

        private void AddAttributeChange(AttributeChange change)
        {
            // The AttributeChanged flag is set only when the set is first created, so only a later
            // ChangeState clears it.
            if (m_AttributeChanges == null)
            {
                m_Summary |= MicroChangeTypes.AttributeChanged;
                m_AttributeChanges = new HashSet<AttributeChange>();
            }
            m_AttributeChanges.Add(change);
        }

        private readonly Host m_Host;
        private readonly TypeInfo m_Type;
        private MicroChangeTypes m_Summary;
        private HashSet<AttributeChange> m_AttributeChanges;
        private HashSet<LinkChange> m_LinkChanges;

        #endregion
    }
}
