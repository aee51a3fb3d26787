/*
 * Lists the two connection types, LVDS and DDC, as distinct values.
 */
namespace BrightnessControlView
{
    public enum EnConnectionType
    {
        LVDS,
        DDC
    }
}
