using System;

namespace Siemens.Welrator.Testsuite.Common.SplInjection
{
    /// <summary>
    /// Provides constants of all property names
    /// </summary>
    public class SplProperty
    {
        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string AccessibleFromHMIOPCUA = "AccessibleFromHMIOPCUA";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string Author = "Author";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string AutomaticNumbering = "AutomaticNumbering";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string Comment = "Comment";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string DataBlockWriteProtected = "DataBlockWriteProtected";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string DBAccessibleFromOPCUA = "DBAccessibleFromOPCUA";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string EnableTagReadback = "EnableTagReadback";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string Family = "Family";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string HandleErrorsWithinBlock = "HandleErrorsWithinBlock";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string IECCheck = "IECCheck";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string ManualNumbering = "ManualNumbering";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string MultipleInstanceCapability = "MultipleInstanceCapability";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string OnlyStoreInLoadMemory = "OnlyStoreInLoadMemory";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string OptimizedBlockAccess = "OptimizedBlockAccess";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string SetENOAutomatically = "SetENOAutomatically";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string SetENOAutomatically_Graph = "SetENOAutomatically_Graph";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string Title = "Title";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string UserDefinedID = "UserDefinedID";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string Version = "Version";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string VisibleinHMIEngineering = "VisibleinHMIEngineering";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string WritableFromHMIOPCUA = "WritableFromHMIOPCUA";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string AbsoluteAddress = "AbsoluteAddress";

        /// <summary>
        /// Constant for the property label
        /// </summary>
        public const string IntellisenseDataType = "DataType";

        /// <summary>
        /// Constant for the intellisense object display name
        /// </summary>
        public const string IntellisenseDisplayName = "DisplayName";

        /// <summary>
        /// Constant for the intellisense array property
        /// </summary>
        public const string IsArray = "IsArray";

        /// <summary>
        /// Constant for property label.
        /// </summary>
        public const string HasError = "HasError";

        /// <summary>
        /// This constant is used to access the intellisense information 
        /// about the inValue argument, when a property value is provided 
        /// using interface service. 
        /// </summary>
        public const string OperandType = "OperandType";


        /// <summary>
        /// This constant is used to access the intellisense information 
        /// about the IsStruct, when a property value is provided 
        /// using interface service. 
        /// </summary>
        public const string IsStruct = "IsStruct";

        /// <summary>
        /// this constant is used to access the intellisense information 
        /// about the IsMultiInstance, when a property value is provided 
        /// using interface service. 
        /// </summary>
        public const string IsMultiInstance = "IsMultiInstance";

        /// <summary>
        /// This constant is used to access the intellisense information 
        /// about the IsParameterInstance, when a property value is provided 
        /// using interface service. 
        /// </summary>
        public const string IsParameterInstance = "IsParameterInstance";

        /// <summary>
        /// this constant is used to access the intellisense information for max length of a string
        /// </summary>
        public const string MaxStringLength = "MaxStringLength";
    }

    /// <summary>
    /// Represents the constants for subtypes.
    /// </summary>
    public class AttributeSubtypes
    {
        /// <summary>
        /// Constant for device group folder subType
        /// </summary>
        public const string DeviceGroupFolder = "devicegroupfolder";
    }

    /// <summary>
    /// Represents the constants of object frame attributes.
    /// </summary>
    public class ObjectFrameAttributes
    {
        /// <summary>
        /// Constants for core attributes name
        /// </summary>
        public const string NameAttribute = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";

        /// <summary>
        /// core attribute SubType.
        /// </summary>
        public const string SubType = "Siemens.Automation.ObjectFrame.ICoreAttributes.Subtype";
    }

    /// <summary>
    /// DomainModel.CPUConstants. This data model node keeps constants information about PLCDeviceItem.
    /// </summary>
    public class CPUInformation
    {
        /// <summary>
        /// Constant for S7 - 1500 CPU Name.
        /// </summary>
        public const string Standard = "S71500.CPU";

        /// <summary>
        /// Constant for S7 - 1200 CPU Name.
        /// </summary>
        public const string Series1200 = "S71200.CPU";

        /// <summary>
        /// Constant for ET200SP CPU Name.
        /// </summary>
        public const string ET200Series = "ET200SP.CPU";

        /// <summary>
        /// Constant for PRO Series
        /// </summary>
        public const string ETPROSeries = "pro";

        /// <summary>
        /// Constant for PRO Series
        /// </summary>
        public const string ET200PROSeries = "ET200Pro.CPU";

        /// <summary>
        /// Constant for R-CPU
        /// </summary>
        public const string StandardR = "R";

        /// <summary>
        /// Constant for S7-1500 H CPU.
        /// </summary>
        public const string StandardH = "H";

        /// <summary>
        /// Constant for SIPLUS
        /// </summary>
        public const string SIPLUS = " SIPLUS";

        /// <summary>
        /// Constant for WELRATOR TF
        /// </summary>
        public const string WELRATORTF = " TF";
    }

    /// <summary>
    /// Provides constant for additionalPropertiesAttributes of ExternalContainer.
    /// </summary>
    public class AdditionalPropertyAttributeConstants
    {
        /// <summary>
        /// Constant used to represent the Attibute - "PlcLanguages.BlockInterfaceService.MemberType"
        /// </summary>
        public const string MemberType = "MemberType";

        /// <summary>
        /// Constant used to represent the Attibute - "PlcLanguages.BlockInterfaceService.DataType"
        /// </summary>
        public const string DataType = "DataType";

        /// <summary>
        /// Constant used to represent the Attibute - "PlcLanguages.BlockInterfaceService.BlockType"
        /// </summary>
        public const string BlockType = "BlockType";
    }

    /// <summary>
    /// Provides constant for the values of additionalPropertiesAttribute of ExternalContainer.
    /// </summary>
    public class AdditionalPropertyValueConstants
    {
        /// <summary>
        /// Constant used to represent the Value - "DataType.ArrayOfBlockInstances"
        /// </summary>
        public const string ArrayOfBlockInstances = "ArrayOfBlockInstances";

        /// <summary>
        /// Constant used to represent the Value - "DataType.BlockInstance"
        /// </summary>
        public const string BlockInstance = "BlockInstance";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Array"
        /// </summary>
        public const string Array = "Array";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Struct"
        /// </summary>
        public const string Struct = "Struct";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Bool"
        /// </summary>
        public const string Bool = "Bool";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Byte"
        /// </summary>
        public const string Byte = "Byte";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Word"
        /// </summary>
        public const string Word = "Word";

        /// <summary>
        /// Constant used to represent the Value - "DataType.DWord"
        /// </summary>
        public const string DWord = "DWord";

        /// <summary>
        /// Constant used to represent the Value - "DataType.LWord"
        /// </summary>
        public const string LWord = "LWord";

        /// <summary>
        /// Constant used to represent the Value - "DataType.SInt"
        /// </summary>
        public const string SInt = "SInt";

        /// <summary>
        /// Constant used to represent the Value - "DataType.USInt"
        /// </summary>
        public const string USInt = "USInt";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Int"
        /// </summary>
        public const string Int = "Int";

        /// <summary>
        /// Constant used to represent the Value - "DataType.UInt"
        /// </summary>
        public const string UInt = "UInt";

        /// <summary>
        /// Constant used to represent the Value - "DataType.DInt"
        /// </summary>
        public const string DInt = "DInt";

        /// <summary>
        /// Constant used to represent the Value - "DataType.UDInt"
        /// </summary>
        public const string UDInt = "UDInt";

        /// <summary>
        /// Constant used to represent the Value - "DataType.LInt"
        /// </summary>
        public const string LInt = "LInt";

        /// <summary>
        /// Constant used to represent the Value - "DataType.ULInt"
        /// </summary>
        public const string ULInt = "ULInt";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Real"
        /// </summary>
        public const string Real = "Real";

        /// <summary>
        /// Constant used to represent the Value - "DataType.LReal"
        /// </summary>
        public const string LReal = "LReal";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Time"
        /// </summary>
        public const string Time = "Time";

        /// <summary>
        /// Constant used to represent the Value - "DataType.LTime"
        /// </summary>
        public const string LTime = "LTime";

        /// <summary>
        /// Constant used to represent the Value - "DataType.S5Time"
        /// </summary>
        public const string S5Time = "S5Time";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Date"
        /// </summary>
        public const string Date = "Date";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Time_Of_Day"
        /// </summary>
        public const string Time_Of_Day = "Time_Of_Day";

        /// <summary>
        /// Constant used to represent the Value - "DataType.LTime_Of_Day"
        /// </summary>
        public const string LTime_Of_Day = "LTime_Of_Day";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Date_And_Time"
        /// </summary>
        public const string Date_And_Time = "Date_And_Time";

        /// <summary>
        /// Constant used to represent the Value - "DataType.LDT"
        /// </summary>
        public const string LDT = "LDT";

        /// <summary>
        /// Constant used to represent the Value - "DataType.DTL"
        /// </summary>
        public const string DTL = "DTL";

        /// <summary>
        /// Constant used to represent the Value - "DataType.Char"
        /// </summary>
        public const string Char = "Char";

        /// <summary>
        /// Constant used to represent the Value - "DataType.WChar"
        /// </summary>
        public const string WChar = "WChar";

        /// <summary>
        /// Constant used to represent the Value - "DataType.String"
        /// </summary>
        public const string String = "String";

        /// <summary>
        /// Constant used to represent the Value - "DataType.WString"
        /// </summary>
        public const string WString = "WString";

        /// <summary>
        /// Constant used to represent the Value - "DataType.PLC_data_types"
        /// </summary>
        public const string PLC_data_types = "PLC_data_types";

        /// <summary>
        /// Constant used to represent the Value - "DataType.REF_TO"
        /// </summary>
        public const string REF_TO = "REF_TO";

        /// <summary>
        /// Constant used to represent the Value - "DataType.VARIANT"
        /// </summary>
        public const string VARIANT = "VARIANT";

        /// <summary>
        /// Constant used to represent the Value - "DataType.POINTER"
        /// </summary>
        public const string POINTER = "POINTER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.ANY"
        /// </summary>
        public const string ANY = "ANY";

        /// <summary>
        /// Constant used to represent the Value - "DataType.DB_ANY"
        /// </summary>
        public const string DB_ANY = "DB_ANY";

        /// <summary>
        /// Constant used to represent the Value - "DataType.BLOCK_FC"
        /// </summary>
        public const string BLOCK_FC = "BLOCK_FC";

        /// <summary>
        /// Constant used to represent the Value - "DataType.BLOCK_FB"
        /// </summary>
        public const string BLOCK_FB = "BLOCK_FB";

        /// <summary>
        /// Constant used to represent the Value - "DataType.BLOCK_DB"
        /// </summary>
        public const string BLOCK_DB = "BLOCK_DB";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_TIMER"
        /// </summary>
        public const string IEC_TIMER = "IEC_TIMER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_LTIMER"
        /// </summary>
        public const string IEC_LTIMER = "IEC_LTIMER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_SCOUNTER"
        /// </summary>
        public const string IEC_SCOUNTER = "IEC_SCOUNTER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_USCOUNTER"
        /// </summary>
        public const string IEC_USCOUNTER = "IEC_USCOUNTER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_COUNTER"
        /// </summary>
        public const string IEC_COUNTER = "IEC_COUNTER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_UCOUNTER"
        /// </summary>
        public const string IEC_UCOUNTER = "IEC_UCOUNTER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_DCOUNTER"
        /// </summary>
        public const string IEC_DCOUNTER = "IEC_DCOUNTER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_UDCOUNTER"
        /// </summary>
        public const string IEC_UDCOUNTER = "IEC_UDCOUNTER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_LCOUNTER"
        /// </summary>
        public const string IEC_LCOUNTER = "IEC_LCOUNTER";

        /// <summary>
        /// Constant used to represent the Value - "DataType.IEC_ULCOUNTER"
        /// </summary>
        public const string IEC_ULCOUNTER = "IEC_ULCOUNTER";

        /// <summary>
        /// Constant used to represent the Value - "MemberType.LibraryType"
        /// </summary>
        public const string LibraryType = "LibraryType";
    }
}
