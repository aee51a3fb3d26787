/*
 * Reports whether an input or output address falls in a byte for which the module address map has
 * no module. A module is reported missing only while the OMS session is connected. Other areas,
 * and any address checked while offline, count as present.
 */
using System;
using Siemens.Welrator.PlcSim.Common.Oms;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public class ModuleExistenceCheck
    {
        private readonly ModuleAddresses Modules;
        private readonly OmsSession Oms;

        public ModuleExistenceCheck(ModuleAddresses modules, OmsSession oms)
        {
            this.RegisterSingleton();
            Modules = modules;
            Oms = oms;
        }

        public bool ModuleIsMissing(IAddress address)
        {
            if (address.Area != Area.Input && address.Area != Area.Output)
                return false;
            if (!Oms.IsConnected())
                return false;
            // Converts the bit offset to a byte offset. For example, bit 17 becomes byte 2.
            var inBytes = (int) (address.BitOffset/8);
            bool present = Modules.Contains(address.Area, inBytes);
            return !present;
        }
    }
}
