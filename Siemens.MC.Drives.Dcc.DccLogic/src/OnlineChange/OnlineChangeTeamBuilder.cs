/*
 * Creates the three collaborators for an online change, each as a new instance: a
 * DeltaChangeProcessor over the model context provider, which may be null, a SinamicsDeltaEncoder
 * constructed with true, and a DeltaCommandPickPackMediator for the given device.
 */
using Siemens.MC.Drives.Dcc.Common;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineChange
{
    internal class OnlineChangeTeamBuilder
    {
        private readonly IModelContextProvider m_ModelContextProvider;

        public OnlineChangeTeamBuilder(IModelContextProvider modelContextProvider = null)
        {
            m_ModelContextProvider = modelContextProvider;
        }

        public IDeltaChangeProcessor RequestTranslator(IDccCompatibleDevice device)
        {
            return new DeltaChangeProcessor(m_ModelContextProvider);
        }


        public IDeviceBinarySpecialist RequestBinarySpecialist(IDccCompatibleDevice device)
        {
            return new SinamicsDeltaEncoder(true);
        }

        public IDeviceCommandMediator RequestMediator(IDccCompatibleDevice device)
        {
            return new DeltaCommandPickPackMediator(device);
        }
    }
}
