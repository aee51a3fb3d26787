/*
 * States a simulation table row can be in, as chosen by RowStateChecker.
 */
namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    internal enum RowState
    {
        Default,
        HasTag,
        InvalidTag,
        InvalidAddress,
        ForcedAddress,
        Safety,
        SafetyTag,
        LacksModule,
        LacksModuleForced
    }
}
