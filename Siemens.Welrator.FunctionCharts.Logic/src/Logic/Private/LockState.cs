/*
 * Three-valued lock status stored in a byte, where Unknown is the default zero value.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal enum LockState : byte
    {
        Unknown,

        Locked,

        Unlocked
    }
}
