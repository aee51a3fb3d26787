/*
 * Carries one attribute value change of a domain object as an online-change record: the object
 * type id, attribute id, object identifier and new value. The drive object and the affected chart
 * are both derived from the identifier, and conversion to a command and applying to a model are
 * done by handing this instance to the processor or adapter.
 */
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal class AttributeChangeInfo : ChangeInfo
    {
        public int ObjectTypeId { get; }
        public int AttributeId { get; }
        public DomainObjectIdentifier ObjectIdentifier { get; }
        public object Value { get; }

        /// <summary>
        /// Computed on each read from the identifier, so it always matches the object the change
        /// targets.
        /// </summary>
        public override ushort DriveObjectId => ObjectIdentifier.GetDriveObjectId();

        public AttributeChangeInfo(int objectTypeId, int attributeId, DomainObjectIdentifier objectIdentifier, object value)
        {
            ObjectTypeId = objectTypeId;
            AttributeId = attributeId;
            ObjectIdentifier = objectIdentifier;
            Value = value;
        }

        /// <summary>
        /// An attribute change touches exactly one chart, the one the identifier belongs to.
        /// </summary>
        public override IEnumerable<ChartIdentifier> GetAffectedChartIdentifiers(IModelContextProvider modelContextProvider)
        {
            return new[] { ObjectIdentifier.GetChartIdentifier() };
        }

        /// <summary>
        /// Passes itself typed as AttributeChangeInfo, so the processor receives the concrete
        /// attribute record.
        /// </summary>
        public override ChangeCommand ProcessToCommand(IDeltaChangeProcessor changeProcessor)
        {
            return changeProcessor.ConvertToRaw(this);
        }

        public override void TakeEffect(IDeltaChangeModelAdapter changeApplier)
        {
            changeApplier.ApplyChange(this);
        }
    }
}
