/*
 * Declares a factory that wraps ES domain objects and core objects into DCC object interfaces:
 * generic DCC objects, drive objects, pins, external variables, blocks, connections, pin types,
 * parameters and charts. Every method takes an optional factoryContact argument that defaults to
 * null.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.CfcObjects;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Bico;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter.SdrObjects;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    public interface IESObjectWrapperFactory
    {
        /// <summary>
        /// Generic DCC objects can be created from either a domain object or a core object, through
        /// the two overloads here.
        /// </summary>
        IDccObject CreateDccObject(IDomainObject domainObject, IESObjectWrapperFactory factoryContact = null);
        IDccObject CreateDccObject(ICoreObject coreObject, IESObjectWrapperFactory factoryContact = null);
        IDriveObject CreateDriveObject(ICoreObject driveObject, IESObjectWrapperFactory factoryContact = null);
        IPin CreatePin(IDomainObject variableMember, IESObjectWrapperFactory factoryContact = null);
        IExternalVariable CreateExtvar(IDomainObject externalVariable, IESObjectWrapperFactory factoryContact = null);
        IBlock CreateBlock(IDomainObject variableRoot, IESObjectWrapperFactory factoryContact = null);
        IConnection CreateConnection(IDomainObject assignment, IESObjectWrapperFactory factoryContact = null);
        IPinType CreatePinType(IDomainObject ioVariable, IESObjectWrapperFactory factoryContact = null);
        /// <summary>
        /// Unlike the other methods, a parameter is created from an already wrapped CfcPin rather
        /// than from a raw domain object.
        /// </summary>
        IParameter CreateParameter(CfcPin associatedPin, IESObjectWrapperFactory factoryContact = null);
        IChart CreateChart(IDomainObject program, IESObjectWrapperFactory factoryContact = null);
    }
}
