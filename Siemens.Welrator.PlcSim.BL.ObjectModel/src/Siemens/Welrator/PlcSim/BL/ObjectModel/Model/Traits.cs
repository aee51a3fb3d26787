/*
 * Declares the attribute-set contracts that object-model types in this namespace can carry. Each
 * one is an interface deriving from IAttributeSet, with read/write properties and no behaviour.
 * Together they cover version counters, project properties, a memory address description, modify
 * values held as CoreBlob, a serialized event, row formatting choices, the fields of one sequence
 * step and a table flag. ISimAppObject and ISimAppProjectProperties are internal; the rest are
 * public.
 */
using Siemens.Automation.ObjectFrame;
namespace Siemens.Welrator.PlcSim.BL.ObjectModel.Model
{
    #region Traits

    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    internal interface ISimAppObject : IAttributeSet
    {
        int CreatedNativeObjectVersion { get; set; }

        int ModifiedNativeObjectVersion { get; set; }

        int NativeObjectVersion { get; set; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    internal interface ISimAppProjectProperties : IAttributeSet
    {
        string DeviceAddress { get; set; }

        int Family { get; set; }

        string ProjectVersion { get; set; }

        string ProtocolSelected { get; set; }
    }

    /// <summary>
    /// Address fields use the Area and DataBlockArea enums from Types. Validity of the typed input
    /// and validity of the optional Tag are kept in two separate flags, AddressIsValid and
    /// TagIsValid.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public interface IAddress : IAttributeSet
    {
        bool AddressIsValid { get; set; }

        string AddressUserInput { get; set; }

        Area Area { get; set; }

        long BitOffset { get; set; }

        long BitWidth { get; set; }

        DataBlockArea DataBlockArea { get; set; }

        long DataBlockNumber { get; set; }

        bool IsPeripheral { get; set; }

        string? Tag { get; set; }

        bool TagIsValid { get; set; }
    }

    /// <summary>
    /// IModify and IImmediateModify declare the same two members but are distinct types, so a class
    /// can take on one set without the other.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public interface IModify : IAttributeSet
    {
        string? InvalidInput { get; set; }

        CoreBlob Value { get; set; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public interface IImmediateModify : IAttributeSet
    {
        string? InvalidInput { get; set; }

        CoreBlob Value { get; set; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public interface IEventData : IAttributeSet
    {
        CoreBlob SerializedEvent { get; set; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public interface IFormattableRow : IAttributeSet
    {
        Format DefaultFormat { get; set; }

        Format FormatSelection { get; set; }
    }

    /// <summary>
    /// A sequence step keeps Time as an int beside TimeIsValid and a nullable InvalidTime string.
    /// Its Action comes from the ActionType enum in Types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public interface ISequenceRow : IAttributeSet
    {
        ActionType Action { get; set; }

        string? Address { get; set; }

        bool Empty { get; set; }

        bool HasConflictingAddress { get; set; }

        string? InvalidTime { get; set; }

        bool LastRow { get; set; }

        string? Name { get; set; }

        CoreBlob Parameter { get; set; }

        bool RunningStep { get; set; }

        int Time { get; set; }

        bool TimeIsValid { get; set; }

        UnitType Unit { get; set; }

        bool Valid { get; set; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode(@"Siemens.Automation.ObjectFrame.CodeGenerator", @"1700.0.4302.1")]
    public interface ISimTable : IAttributeSet
    {
        bool MemoryOperationsEnabled { get; set; }
    }

    #endregion
}
