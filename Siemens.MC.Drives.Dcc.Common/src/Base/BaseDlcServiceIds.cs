/*
 * Holds a service identifier string for use within this assembly.
 */
namespace Siemens.MC.Drives.Dcc.Common.Base
{
    public static class BaseDlcServiceIds
    {
        internal const string s_DcbResourceProvider = "Siemens.MC.Drives.Dcc.Sinamics.2ndGen.DcbResourceProvider";
    }
}
