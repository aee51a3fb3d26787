/*
 * Supplies the concrete wrapper types that ESObjectWrapperFactoryBase builds for each kind of
 * engineering object: SdrDriveObject for drive objects, Cfc wrappers for pins, blocks, pin types,
 * connections and parameters, and UChart and UExternalVariable for charts and external variables.
 * Each Impl override only constructs one wrapper around the object it is given. Pin, block and
 * connection wrappers also receive factoryContact, while the rest ignore it. CreateParameterImpl
 * differs in wrapping an existing CfcPin rather than a domain object.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.CfcObjects;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.SdrObjects;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.ESAdapter
{
    internal class ESObjectWrapperFactory : ESObjectWrapperFactoryBase
    {
        protected override IDriveObject CreateDriveObjectImpl(ICoreObject driveObject, IESObjectWrapperFactory factoryContact)
        {
            return new SdrDriveObject(driveObject);
        }

        protected override IPin CreatePinImpl(IDomainObject variableMember, IESObjectWrapperFactory factoryContact)
        {
            return new CfcPin(variableMember, factoryContact, true);
        }

        protected override IExternalVariable CreateExtvarImpl(IDomainObject externalVariable, IESObjectWrapperFactory factoryContact)
        {
            return (IExternalVariable)new UExternalVariable(externalVariable);
        }

        protected override IBlock CreateBlockImpl(IDomainObject variableRoot, IESObjectWrapperFactory factoryContact)
        {
            return new CfcBlock(variableRoot, factoryContact, true);
        }

        protected override IPinType CreatePinTypeImpl(IDomainObject ioVariable, IESObjectWrapperFactory factoryContact)
        {
            return new CfcPinType(ioVariable);
        }

        protected override IConnection CreateConnectionImpl(IDomainObject assignment, IESObjectWrapperFactory factoryContact)
        {
            return new CfcConnection(assignment, factoryContact);
        }

        protected override IParameter CreateParameterImpl(CfcPin associatedPin, IESObjectWrapperFactory factoryContact)
        {
            // The parameter takes its data from the pin alone; factoryContact is not passed on.
            return new CfcPinBasedParameter(associatedPin);
        }

        protected override IChart CreateChartImpl(IDomainObject program, IESObjectWrapperFactory factoryContact)
        {
            return new UChart(program);
        }
    }
}
