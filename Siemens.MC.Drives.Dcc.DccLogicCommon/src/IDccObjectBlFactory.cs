/*
 * Wraps plain DCC objects of each kind, from pins to charts, in business logic decorators;
 * UParameter calls DecoratePin each time its AssociatedPin is read.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    public interface IDccObjectBLFactory
    {
        IDccObject DecorateObject(IDccObject dccObject);
        IParameter DecorateParameter(IParameter decorandumParameter);
        IPin DecoratePin(IPin decorandumPin);
        IDriveObject DecorateDriveObject(IDriveObject decorandumDriveObject);
        IConnection DecorateConnection(IConnection decorandumConnection);
        IBlock DecorateBlock(IBlock block);
        IExternalVariable DecorateExtvar(IExternalVariable externalVariable);
        IPinType DecoratePinType(IPinType pinType);

        //Decorators for Child creation
        IChart DecorateChart(IChart chart);
    }
}
