// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame.Conversion (outside host).
namespace Siemens.Automation.ObjectFrame.Conversion
{
    // Numbers of the conversion hook cycles (IConvertInfo.GetAlreadyPassedHookCycle).
    public static partial class LifeCycle
    {
        public const int StructureConversion = 1;
    }
}
