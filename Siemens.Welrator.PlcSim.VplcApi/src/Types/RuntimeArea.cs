/*
 * Six runtime memory areas, Input through DataBlock, implicitly numbered 0 to 5.
 */
namespace Siemens.Welrator.PlcSim.VplcApi.Types
{
    public enum RuntimeArea
    {
        Input,
        Output,
        Memory,
        Timer,
        Counter,
        DataBlock
    }
}
