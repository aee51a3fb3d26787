/*
 * Declares the byte-backed enums used by the model traits: action kinds for sequence rows, memory
 * areas, display formats and data block kinds.
 */
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
    /// <summary>
    /// No member has an explicit value, so each takes its position counting from zero (Set_to_Value
    /// is 0, Trigger_Condition is 6). Inserting or reordering members changes the numbers of every
    /// member after it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public enum ActionType : byte
    {
        Set_to_Value,
        Set_to_Frequency,
        Stop_Sequence,
        Continuous_Sequence,
        Start_Sequence,
        Repeat_Sequence,
        Trigger_Condition,
    }

    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public enum Area : byte
    {
        Input,
        Output,
        Memory,
        DataBlock,
        Timer,
        Counter,
    }

    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public enum Format : byte
    {
        Unsigned,
        Signed,
        Hexadecimal,
        Octal,
        Boolean,
        Float,
        Character,
        UnicodeCharacter,
        Time,
        Date,
        TimeOfDay,
        DateAndTime,
        LongDateAndTime,
        LongTime,
        S5Time,
        S5Counter,
    }

    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public enum DataBlockArea : byte
    {
        Classic,
        Volatile,
        Retentive,
    }
}
