namespace Siemens.Welrator.Testsuite.Common.SplInjection
{
    /// <summary>
    /// Provides the constant values for SplInjection
    /// and so avoids duplicate string constants in the code
    /// </summary>
    public class SplObjectAttributes
    {
        /// <summary>
        /// The target name attribute
        /// </summary>
        public const string TargetName = "TargetName";
        /// <summary>
        /// The Name attribute which is used for block headers
        /// </summary>
        public const string Name = "Name";
        /// <summary>
        /// The attribute Plc name of the block.
        /// </summary>
        public const string PlcName = "PlcName";

        /// <summary>
        /// The attribute that names the software unit of a block.
        /// </summary>
        public const string Unit = "Unit";

        /// <summary>
        /// CodeBlockData
        /// </summary>
        public const string CodeBlockData = "Siemens.Welrator.Lang.Model.Blocks.CodeBlockData";
        /// <summary>
        /// PLC Datatype
        /// </summary>
        public const string UserTypeData = "Siemens.Welrator.Lang.Model.Blocks.UserTypeData";

        /// <summary>
        /// DataBlocksData
        /// </summary>
        public const string DataBlockData = "Siemens.Welrator.Lang.Model.Blocks.DataBlockData";

        /// <summary>
        /// technological object block data 
        /// </summary>
        public const string EAMTZTagTableData = "Siemens.Automation.DomainModel.EAMTZTagTableData";

        /// <summary>
        /// SystemBlocksFolder
        /// </summary>
        public const string SYSTEM_BLOCKS_FOLDER_NAME = "SystemBlocksFolder";

        /// <summary>
        /// Constants for IDB of FB
        /// </summary>
        public const string InstanceDBofFB = "IDBofFB";

        /// <summary>
        /// Constant used to stores the Global DataBlock
        /// </summary>
        public const string GlobalDB = "SharedDB";

        /// <summary>
        /// Constant used to stores the Ipo OB name in motion control,
        /// as of now Ipo OB can not be added via SPL.
        /// </summary>
        public const string OB_MC_Interpolator = "OB.SMC.Ipo";

        /// <summary>
        /// Constant used to stores the Servo OB name in motion control,
        /// as of now Servo OB can not be added via SPL.
        /// </summary>
        public const string OB_MC_Servo = "OB.SMC.Servo";

        /// <summary>
        /// Constant used to store Unit.
        /// </summary>
        public const string UnitElement = "Unit";

        /// <summary>
        /// Constant used to store DataBlock.
        /// </summary>
        public const string DBBlock = "DB";

        /// <summary>
        /// Constant used to store OrganisationBlock.
        /// </summary>
        public const string OBBlock = "OB";

        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string projectName = "Siemens.Automation.DomainModel.ProjectData";
        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string deviceName = "PE.Siemens.Welrator.HwConfiguration.Model.S7ControllerTargetDataImplementation";
        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string onlineService = "Siemens.Automation.DomainServices.OnlineService";
        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string deviceGroupFolder = "Siemens.Automation.DomainModel.FolderData.DeviceGroupFolder";
        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string tagName = "Siemens.Automation.DomainServices.IBLTag.Name";
        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string tagTableName = "Siemens.Automation.DomainServices.IBLTagTable.Name";
        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string coreAttributeName = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";

        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string folderData = "PE.Siemens.Automation.DomainModel.FolderDataImplementation";

        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string unitData = "PE.Siemens.Welrator.Lang.Model.ProgUnit.UnitDataImplementation";

        /// <summary>
        /// Constant for PLC DataType,involves in creating PLC DataType within A PLC DataType.
        /// </summary>
        public const string PLCDataType = "UDT";

        /// <summary>
        /// Constant for GetTypeNameMethod Parameter
        /// </summary>
        public const string ProjectData =
            "PE.Siemens.Automation.DomainModel.ProjectDataImplementation";
        /// <summary>
        /// Represents the constants for Domain Context related properties.
        /// </summary>
        public const string PrimaryDomainContext =
            "Siemens.Welrator.HwConfiguration.Basics.Browsing.PrimaryDomainContext";

        /// <summary>
        /// Represents the constants for Domain Context related properties.
        /// </summary>
        public const string DomainContextDevice =
            "Siemens.Welrator.HwConfiguration.DomainContext.Device.";

        /// <summary>
        /// Represents the constants for Domain Context related properties.
        /// </summary>
        public const string DomainContextPrimary =
            "Siemens.Welrator.HwConfiguration.DomainContext.Primary.";

        /// <summary>
        /// Represents the constants for Domain Context related properties.
        /// </summary>
        public const string DeviceDCToPrimaryDC =
            "Siemens.Welrator.HwConfiguration.DomainContext.DeviceDCToPrimaryDC";

        /// <summary>
        /// Represents the constants for TypeNames.
        /// </summary>
        public const string S7ControllerTargetData =
            "S7ControllerTargetDataImplementation";

        /// <summary>
        /// DeviceLevelBrowsables
        /// </summary>
        public const string DeviceLevelBrowsables =
            "Siemens.Welrator.HwConfiguration.Basics.Browsing.ToDeviceLevelBrowsables";

        /// <summary>
        /// BaseFeatureAnyDCParent
        /// </summary>
        public const string BaseFeatureAnyDCParent =
            "Siemens.Welrator.HwConfiguration.DomainContext.Relation.BaseFeature.AnyDCParent";

        /// <summary>
        /// Constant for the Scope Selector contained in the Common Style SecurityRules module
        /// </summary>
        public const string DeviceItemsRelation = "TestsuiteDeviceItems";

        /// <summary>
        /// PrimaryDCRelation
        /// </summary>
        public const string PrimaryDCRelation = "PrimaryDomainContext";

        /// <summary>
        /// PROFINET interface_1
        /// </summary>
        public const string ProfinetInterface1 = "PROFINET interface_1";
    }
}
