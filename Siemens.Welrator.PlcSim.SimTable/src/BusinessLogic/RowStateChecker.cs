/*
 * Classifies a row's address into a RowState by testing conditions in a fixed priority order: tag
 * validity, address validity, force status, failsafe status, then module existence. The first test
 * that matches decides the state, so a forced address is reported as forced even if it is also
 * failsafe. Module existence is looked up before the force test because it also picks which forced
 * state is returned. The checks are passed into the constructor, except the force status, which is
 * resolved from the container.
 */
using Siemens.Welrator.PlcSim.BL.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.BL.VariableService.Implementation;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.VariableService.Failsafe;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    internal class RowStateChecker
    {
        private readonly FailsafeAddressCheck FailsafeCheck;
        private readonly ModuleExistenceCheck ModuleCheck;
        private readonly ForceStatus Force;

        public RowStateChecker(ModuleExistenceCheck moduleCheck, FailsafeAddressCheck failsafeCheck)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            ModuleCheck = moduleCheck;
            FailsafeCheck = failsafeCheck;
            Force = Ioc.Resolve<ForceStatus>();
        }

        public RowState Check(IAddress address)
        {
            if (!address.TagIsValid)
            {
                return RowState.InvalidTag;
            }

            // An invalid address only counts when the user typed something; empty input falls
            // through to the later checks.
            if (!address.AddressIsValid && address.AddressUserInput.Exists())
            {
                return RowState.InvalidAddress;
            }

            var isModuleMissing = ModuleCheck.ModuleIsMissing(address);
            var somewhereMatchingAddress = new Address(address);
            // A missing module only changes which forced state is reported; forcing wins over
            // failsafe.
            if (Force.IsForced(somewhereMatchingAddress))
            {
                return isModuleMissing ? RowState.LacksModuleForced : RowState.ForcedAddress;
            }

            if (FailsafeCheck.IsFailsafe(somewhereMatchingAddress))
            {
                return address.Tag.Length > 0 ? RowState.SafetyTag : RowState.Safety;
            }

            if (isModuleMissing)
            {
                return RowState.LacksModule;
            }

            // A non-empty tag separates named rows from bare addresses, as in the failsafe case
            // above.
            return address.Tag.Length > 0 ? RowState.HasTag : RowState.Default;
        }
    }
}
