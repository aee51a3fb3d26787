namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    /// <summary>
    /// Paper licence types the charts of a device can need: the extension library licence, and the
    /// library licences DCB_LIC1..20 as 101..120 (DcbLicIdToPaperLicenceIdConverter).
    /// </summary>
    internal enum DccPaperLicenceTypes
    {
        NoLicenceRequested = 0,
        ExecuteDcbExtensionLib = 100,
        Cranes_01 = 101,
        Cranes_02 = 102,
        Cranes_03 = 103,
        Cranes_04 = 104,
        Cranes_05 = 105,
        Cranes_06 = 106,
        Cranes_07 = 107,
        Cranes_08 = 108,
        Cranes_09 = 109,
        Cranes_10 = 110
    }
}
