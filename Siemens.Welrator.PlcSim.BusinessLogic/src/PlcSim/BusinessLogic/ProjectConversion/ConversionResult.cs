/*
 * Boolean hook results: false asks for another call, and true means no further calls.
 */
namespace PlcSim.BusinessLogic.ProjectConversion
{
    internal static class ConversionResult
    {
        public const bool CallThisHookAgain = false;
        public const bool DoNotCallThisHookAgain = true;
    }
}
