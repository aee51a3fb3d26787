/*
 * Resolves a copied pin's external BICO connections from its original.
 */
namespace Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces
{
    public interface ICopyResolutionLogic
    {
        void ResolveExternalBicoConnections(IPin copiedPin, IPin originalPin, bool useApcStrategy = false);
    }
}
