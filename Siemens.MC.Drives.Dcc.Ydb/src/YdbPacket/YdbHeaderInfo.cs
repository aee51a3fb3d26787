using System;

namespace Siemens.MC.Drives.Dcc.Ydb.YdbPacket
{
    /// <summary>
    /// Codes are explicit and not in declaration order. Only the numeric value counts, so
    /// reordering members changes nothing, while editing a number does.
    /// </summary>
    enum YdbDestinationType
    {
        Nowhere = 0,
        
        CompDcc = 15,
        
        CompUpp = 4,

        CompToConfigure = 1,

        CompOvs = 5,
    }

    /// <summary>
    /// Connection state of a ydb header.
    /// </summary>
    internal enum YdbHeaderConnectionStateType
    {
        /// <summary>
        /// Only 0 and 2 are defined; 1 has no name here.
        /// </summary>
        Asynchron = 0,

        Exclusive = 2,
    }

    /// <summary>
    /// YdbHeader is a final class containing all information needed for writing a YdbHeader in a Ydbfile.
    /// </summary>
    internal static class YdbHeaderInfo
    {
        /// <summary>
        /// Default Little Endian format.
        /// </summary>
        public const byte s_BigEndian = 0x00;
        /// <summary>
        /// The default is little-endian, matching the WriteLittleEndian calls used when building
        /// blocks, pins and version stamps.
        /// </summary>
        public const byte s_LittleEndian = 0x01;
        public const byte s_DefaultEndian = s_LittleEndian;

        /// <summary>
        /// Starting Double byte.
        /// </summary>
        public const ushort s_HeaderStart = 0x7070;

        /// <summary>
        /// Default code.
        /// </summary>
        public const Byte s_DefaultSyntaxId = 1;

        /// <summary>
        /// Default type is [block end].
        /// </summary>
        public const Byte s_BlockType = 0xF0;

        /// <summary>
        /// Default Source.
        /// </summary>
        public const ushort s_DefaultSource = 1;

        /// <summary>
        /// 16 bytes are used for the Header.
        /// </summary>
        public const uint s_HeaderLength = 16;
    }
    
    /// <summary>
    /// YdbSubType specifies one specific YdbHeader.
    /// </summary>
    internal enum YdbSubType
    {
        /// <summary>
        /// Values are explicit and sparse. The creation, connection and activate subtypes are 0x91,
        /// 0x92 and 0x98, inside the range that starts at RemainingSpecificHeader 0x90.
        /// </summary>
        NoHeader = 0x00,

        /// <summary>
        /// Non remaining specific header id.
        /// </summary>
        NonRemainingSpecificHeader = 0x10,

        /// <summary>
        /// Id for the inquire to config header.
        /// </summary>
        InquireToConfig = 0x11,

        /// <summary>
        /// Id for the upload to msg header
        /// </summary>
        UploadToMsg = 0x12,

        /// <summary>
        /// CfhRequest header
        /// </summary>
        CfhRequest = 0x13,

        /// <summary>
        /// OARequest header
        /// </summary>
        OARequest = 0x14,

        /// <summary>
        /// CmhCmdTrace.
        /// </summary>
        CmhCmdTrace = 0x17,

        /// <summary>
        /// CmhTrace.
        /// </summary>
        CmhTrace = 0x17,

        /// <summary>
        /// CmhControlPanel.
        /// </summary>
        CmhControlPanel = 0x16,

        /// <summary>
        /// SystemHeader 0x80 sits between the lower subtypes and RemainingSpecificHeader at 0x90.
        /// </summary>
        SystemHeader = 0x80,

        /// <summary>
        /// a yd contains multiple yds, the upload must be interested, since it influences the content of items, 
        /// a specific header required
        /// </summary>
        RemainingSpecificHeader = 0x90,

        /// <summary>
        /// The ydb builds up the housekeeping area.
        /// </summary>
        ToCreation = 0x91,

        /// <summary>
        /// The ydb builds up the expert list.
        /// </summary>
        ToConnection = 0x92,

        /// <summary>
        /// The ydb builds up the header elements. (Type)
        /// </summary>
        ToHeader = 0x93,

        /// <summary>
        /// The ydb builds up the UnitList.(Type)
        /// </summary>
        ToUnits = 0x94,

        /// <summary>
        /// The ydb builds up the information for resetting the control units parameters.
        /// </summary>
        ToDefaults = 0x95,

        /// <summary>
        /// The ydb builds up the Dcc alarms.
        /// </summary>
        ToAlarms = 0x96,

        /// <summary>
        /// The ydb builds up no configuration process which checks the activatable state of the control unit 
        /// </summary>
        ToConfig = 0x97,

        /// <summary>
        /// The ydb builds up all activate part of this combined ydb.
        /// </summary>
        ToActivate = 0x98,

        /// <summary>
        /// The ydb builds up the messages. (Type)
        /// </summary>
        ToMessage = 0x99,

        /// <summary>
        /// The ydb builds up the message file.  (Type)
        /// </summary>
        ToSD = 0x9A,

        /// <summary>
        /// the ydb builds up the machine config.
        /// </summary>
        ToMachineConfig = 0x9B,

        /// <summary>
        /// the ydb contains groups information.
        /// </summary>
        CfoGroups = 0xA0,

        /// <summary>
        /// the ydb contains info which belongs to the attributes of a tech obj
        /// </summary>
        TechObjAttributes = 0xBE,

        /// <summary>
        /// the ydb contains info for example the behaviour attribute this is interpreted by OA
        /// </summary>
        UnitAttributes = 0xBF,

        /// <summary>
        /// the ydb contains version infos of package types needed for all following ydb headers
        /// </summary>
        EsVersion = 0xC8,

        /// <summary>
        /// the ydb contains package types additional infos needed for all following ydb headers
        /// </summary>
        EsInfo = 0xC9,

        /// <summary>
        /// the ydb contains package types needed for all following ydb headers
        /// </summary>
        EsLibrary = 0xCA, /* ES-data like package types */

        /// <summary>
        /// EsVersion through EsLibraryBu fill 0xC8 to 0xCE without gaps, so a new member cannot go
        /// in between without renumbering.
        /// </summary>
        EsLibraryDirectory = 0xCB,

        /// <summary>
        /// the ydb contains bu package types additional infos needed for all following ydb headers
        /// </summary>
        EsInfoBu = 0xCC,

        EsLibraryBuDirectory = 0xCD,

        /// <summary>
        /// the ydb contains bu package types needed for all following ydb headers
        /// </summary>
        EsLibraryBu = 0xCE, /* ES-data like package types for PT9 */
    }
    /// <summary>
    /// Flag values are needed in the ydbheaders.
    /// </summary>
    [Flags]
    internal enum FlagValue
    {
        /// <summary>
        /// Each member is one bit, so handle types combine with |. Types 1 and 3 together give
        /// 0x05.
        /// </summary>
        ActivateHandleType1 = 0x01,
        ActivateHandleType2 = 0x02,
        ActivateHandleType3 = 0x04,
        ActivateHandleType4 = 0x08,
        ActivateHandleType5 = 0x10,
        ActivateHandleType6 = 0x20,
    }
    /// <summary>
    /// ServiceRequestType.
    /// </summary>
    internal enum ServiceRequestType
    {
        /// <summary>
        /// Request numbers are explicit and sparse: 18 to 34 run without gaps, then 36 and 43
        /// follow.
        /// </summary>
        LoadPackageTypes = 18,
        AnnounceRootPlan = 19,
        CreateCfo = 20,
        DestroyCfo = 21,
        ConfigCfo = 22,
        CreateExecGroup = 23,
        DestroyExecGroup = 24,
        ConnectCfoPin = 25,
        ConnectCfoPinParameter = 26,
        ConnectCfoPinExecGroup = 27,
        DisconnectCfoPin = 28,
        DisconnectCfoPinParameter = 29,
        DisconnectExecGroup = 30,
        AnnounceDeltaServices = 31,
        LoadRootPlanInfo = 32,
        GetDccYdbInfo = 33,
        Activate = 34,
        ConfigCfoExecution = 36,
        ConfigCfoName = 43,
    };

    
    /// <summary>
    /// YdbFileType.
    /// </summary>
    internal enum YdbFileType
    {
        /// <summary>
        /// Activate is 0, while InstStruct, Groups, Create and Connect take 1 to 4. That is the
        /// order IYdbHandler declares its Create methods in, apart from Activate, which comes last
        /// there.
        /// </summary>
        Activate = 0,
        InstStruct = 1,
        Groups = 2,
        Create = 3,
        Connect = 4,
    }

    /// <summary>
    /// YdbHeaderId.
    /// </summary>
    internal enum DataIdType
    {
         /// <summary>
         /// Ids keep the low byte 0 and count the high byte up from 0x01, leaving 0x0C, 0x0D, 0x12
         /// to 0x14 and 0x16 unused. SummaryHeaderId 0xFFFE does not follow this pattern.
         /// </summary>
         XxxYdbDataIdReserved = 0X00,
         
         /// <summary>
         /// Header with the package types used for the plan creation.
         /// </summary>
         LoadPackageTypes = 0x100,

         /// <summary>
         /// Header announcing the root plan.
         /// </summary>
         AnnounceRootPlan = 0x200,

         /// <summary>
         /// Header requesting the creation of a package instance.
         /// </summary>
         CreateCfo = 0x300,

         /// <summary>
         /// Header requesting the destruction of a package instance.
         /// </summary>
         DestroyCfo = 0x400,

         /// <summary>
         /// Header with the configuration of a package instance.
         /// </summary>
         ConfigCfo = 0x500,

         /// <summary>
         /// Header requesting the creation of a runtime group.
         /// </summary>
         CreateExecGroup = 0x600,

         /// <summary>
         /// Header requesting the destruction of a runtime group.
         /// </summary>
         DestroyExecGroup = 0x700,

         /// <summary>
         /// Header requesting connections between package instances.
         /// </summary>
         ConnectCfoPin = 0x800,

         /// <summary>
         /// Header requesting parameter connections of package instances.
         /// </summary>
         ConnectCfoPinParameter = 0x900,

         /// <summary>
         /// Header requesting the removal of connections between package instances.
         /// </summary>
         DisconnectCfoPin = 0xA00,

         /// <summary>
         /// Header requesting the removal of parameter connections of package instances.
         /// </summary>
         DisconnectCfoPinParameter = 0xB00,

         /// <summary>
         /// Header announcing the added and removed package types and instances.
         /// </summary>
         AnnounceDeltaServices = 0xE00,

         /// <summary>
         /// Header with all the package types of the root plan.
         /// </summary>
         LoadRootPlanInfo = 0xF00,

         /// <summary>
         /// Header with the DCC ydb information.
         /// </summary>
         GetDccYdbInfo = 0x1000,
         
         /// <summary>
         /// Header.
         /// </summary>
         Activate = 0x1100,

         /// <summary>
         /// Header.
         /// </summary>
         ConfigCfoExecution = 0x1500,

         /// <summary>
         /// Header.
         /// </summary>
         ConfigCfoName = 0x1700,

         /// <summary>
         /// Resides as last entry in summary header.
         /// </summary>
         SummaryHeaderId = 0xFFFE

    }
}
