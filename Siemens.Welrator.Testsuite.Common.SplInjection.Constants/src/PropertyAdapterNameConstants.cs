using System;
using System.Linq;

namespace Siemens.Welrator.Testsuite.Common.SplInjection
{
    /// <summary>
    /// Constants for property adapters to be used with SPL
    /// </summary>
    public class PropertyAdapterNameConstants
    {
        /// <summary>
        /// Gets the name of the multi instance capability property adapter
        /// </summary>
        public const string MULTI_INSTANCE_CAPABILITY = "PlcLanguages.BlockLogic.CodeBlock.IExpandoInformationData.MultiinstanceCapability";

        /// <summary>
        /// Gets the name of the DB accessible from OPC UA property adapter
        /// </summary>
        public const string DB_ACCESSIBLE_FROM_OPCUA = "PlcLanguages.BlockLogic.PlusDataBlock.IExpandoInformationData.DBAccessibleFromOPCUA";

        /// <summary>
        /// Gets the name of the automatically set ENO in SCL
        /// </summary>
        public const string SET_FLAG_AUTOMATICALLY = "PlcLanguages.BlockLogic.SCLProperties.SetFlagAutomatically";

        /// <summary>
        /// Gets the name of the automatically set in Graph
        /// </summary>
        public const string SET_FLAG_AUTOMATICALLY_GRAPH_PLUS = "PlcLanguages.BlockLogic.GraphProperties.SetEnoOkFlagAutomatically";

        /// <summary>
        /// Gets the name of the Handle Errors Within Block property
        /// </summary>
        public const string HANDLE_ERRORS_WITHIN_BLOCK = "PlcLanguages.BlockLogic.PlusCodeBlock.IExpandoInformationData.BlockLocalErrorHandling";

        /// <summary>
        /// Gets the name of the "Optimized block access" property
        /// </summary>
        public const string OPTIMIZED_BLOCK_ACCESS = "PlcLanguages.BlockLogic.Block.IGeneralBlockSourceData.OnlySymbolicAccess";

        /// <summary>
        /// Gets the name of the "Enable tag readback" property
        /// </summary>
        public const string ENABLE_TAG_READBACK = "PlcLanguages.BlockLogic.Block.EnableVariableReadback";

        /// <summary>
        /// Gets the name of the "RENUMBERING" property
        /// </summary>
        public const string RENUMBERING = "PlcLanguages.BlockLogic.Block.Renumbering";
        
        /// <summary>
        /// Gets the name of the "IEC Check" property
        /// </summary>
        public const string IEC_CHECK = "PlcLanguages.BlockLogic.CodeBlock.IecCheck";

        /// <summary>
        /// Gets the name of the PLCDataTypes "DataBlock write protected in the development environment ... property
        /// Note: Property label has three dots at the end
        /// </summary>
        public const string DATABLOCK_WRITE_PROTECTED = "PlcLanguages.BlockLogic.DataBlock.IExpandoInformationData.IsWriteProtectedInAS";

        /// <summary>
        /// Gets the name of the PLCDataTypes "Only stored in load memory" property
        /// </summary>
        public const string ONLY_STORE_IN_LOADMEMORY = "PlcLanguages.BlockLogic.DataBlock.IExpandoInformationData.Unlinked";


        /// <summary>
        /// Constant for the Title property of code block with the version 60 and above
        /// </summary>
        public const string BLOCKTITLE = "PlcLanguages.BlockLogic.Block.Title";

        /// <summary>
        /// Constant for the Comment property of code block with the version 60 and above
        /// </summary>
        public const string BLOCKCOMMENT = "PlcLanguages.BlockLogic.Block.Comment";

        /// <summary>
        /// Constant for the Comment property of PlcDataType with the version 60 and above
        /// </summary>
        public const string DATATYPECOMMENT = "PlcLanguages.BlockLogic.PLCDatatype.Comment";

        /// <summary>
        /// Constant for the Title property of PlcDataType with the version 60 and above
        /// </summary>
        public const string DATATYPETITLE = "PlcLanguages.BlockLogic.PLCDatatype.Title";

        /// <summary>
        /// Constant for the Version property of code block with the version 60 and above
        /// </summary>
        public const string VERSION = "PlcLanguages.BlockLogic.Block.IPlcHeaderData.HeaderVersion";

        /// <summary>
        /// Constant for the Family property of code block with the version 60 and above
        /// </summary>
        public const string FAMILY = "PlcLanguages.BlockLogic.Block.IPlcHeaderData.HeaderFamily";

        /// <summary>
        /// Constant for the Author property of code block with the version 60 and above
        /// </summary>
        public const string AUTHOR = "PlcLanguages.BlockLogic.Block.IPlcHeaderData.HeaderAuthor";

        /// <summary>
        /// Constant for the User Defined ID property of code block with the version 60 and above
        /// </summary>
        public const string USER_DEFINED_ID = "PlcLanguages.BlockLogic.Block.IPlcHeaderData.HeaderName";

        /// <summary>
        /// Constant for the BlockInterfaceService 'Name' Property
        /// </summary>
        public const string BlockInterfaceServiceName = "PlcLanguages.BlockInterfaceService.Name";
        /// <summary>
        /// Constant for the BlockInterfaceService 'HmiAcessible' Property
        /// </summary>
        public const string HmiAccessible = "PlcLanguages.BlockInterfaceService.HmiAccessible";
        /// <summary>
        /// Constant for the BlockInterfaceService 'HmiVisible' Property
        /// </summary>
        public const string HmiVisible = "PlcLanguages.BlockInterfaceService.HmiVisible";
        /// <summary>
        /// Constant for the BlockInterfaceService 'HmiWritable' Property
        /// </summary>
        public const string HmiWritable = "PlcLanguages.BlockInterfaceService.HmiWritable";
        
        /// <summary>
        /// Constant for the Comment property of Variable in the BlockInterfaceService
        /// </summary>
        public const string InterfaceComment = "PlcLanguages.BlockInterfaceService.Comment";

        /// <summary>
        ///  constant for "Siemens.Welrator.HwConfiguration.Model.IDeviceItemData.InvariantTypeName"
        /// </summary>
        public const string DeviceItemName = "Siemens.Welrator.HwConfiguration.Model.IDeviceItemData.InvariantTypeName";

    }
}
