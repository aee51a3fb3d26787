/*
 * LED display states sent with an LedType through LedChanged; DoesNotExist is 0 and so the default
 * value.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public enum LedState
    {
        DoesNotExist,
        Off,
        PrimaryColor,
        SecondaryColor,
        PrimaryFlash,
        SecondaryFlash,
        AlternatingFlash,
        PrimaryRapidFlash,
        SecondaryRapidFlash,
        StateUnknown,
        PrimarySlowFlash
    }
}
