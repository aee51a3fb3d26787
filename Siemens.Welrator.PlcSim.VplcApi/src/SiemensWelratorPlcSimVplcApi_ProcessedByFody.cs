/// <summary>
/// Holds only two string constants naming the Fody and PropertyChanged versions.
/// </summary>
internal class SiemensWelratorPlcSimVplcApi_ProcessedByFody
{
    internal const string FodyVersion = "6.2.4.0";

    internal const string PropertyChanged = "3.2.8.0";
}
