/*
 * Holds the fixed names and numbers the automation-interface code shares. These cover command
 * identifiers, command argument keys, attribute names for parts and connections, and settings for
 * temporary export/import files. All members are C# constants, so each value is copied into the
 * code that uses it at build time, and a change here takes effect only where that code is rebuilt.
 * PEBrowser writes PEAddressName into a reference's address type and compares against it when
 * reading one back. The integer PEAddress does not appear in the shown code.
 */
using System;
using Siemens.Automation.Basics;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// Contains only constants and no instance state; the class is public and not static, so it can
    /// be instantiated, though nothing here needs an instance.
    /// </summary>
    public class AIBaseConstants
    {
        // Address type for the PE-Browser.
        public const int PEAddress = 18;

        /// <summary>
        /// Address name for the PE-Browser.
        /// </summary>
        public const string PEAddressName = "PE_ADDR";

        public const long DelegateAddressBase = 8070450532247928832;

        /// <summary>
        /// Command names called for the different AI commands.
        /// </summary>
        public const string Multicommand = "AutomationInterface.ImportMultiCommand";

        /// <summary>
        /// Each command identifier shares the AutomationInterface. prefix with Multicommand and
        /// AIExportImport; the whole string is the key, so changing the text breaks any lookup that
        /// still uses the old value.
        /// </summary>
        public const string SetAttributesCommand = "AutomationInterface.SetAttributes";
        public const string CreateObjectCommand = "AutomationInterface.CreateObject";
        public const string DeleteObjectCommand = "AutomationInterface.DeleteObject";
        public const string DeleteAssignmentsCommand = "AutomationInterface.DeleteAssignments";
        public const string SetAsInsertPositionCommand = "AutomationInterface.SetAsInsertPosition";
        public const string SetTaskCommand = "AutomationInterface.SetTask";
        public const string RemoveTaskCommand = "AutomationInterface.RemoveTask";
        public const string SetInstanceCountCommand = "AutomationInterface.SetInstanceCount";
        public const string UpdateFolderPathCommand = "AutomationInterface.UpdateFolderPath";
        public const string CommandCompleteExport = "AutomationInterface.CompleteExport";
        public const string CommandSelectiveExport = "AutomationInterface.SelectiveExport";
        public const string CommandImport = "AutomationInterface.Import";
        public const string CommandDisplay = "AutomationInterface.Display";

        /// <summary>
        /// Name for the AI XML export/import commands.
        /// </summary>
        public const string AIExportImport = "AutomationInterface.AIExportImport";

        /// <summary>
        /// Name for des arguments of commands.
        /// </summary>
        public const string SetTaskModeArgument = "TaskMode";

        /// <summary>
        /// MainTaskArgument and SuppressMainTaskArgument hold the same text as RelationMainTask and
        /// AttributeSuppressMainTask further down, so an argument key and the matching attribute
        /// name compare equal as strings.
        /// </summary>
        public const string MainTaskArgument = "MainTask";
        public const string SuppressMainTaskArgument = "SuppressMainTask";
        public const string AdditionalTaskArgument = "AdditionalTask";
        public const string AssociatedTaskArgument = "AssociatedTask";
        public const string AssignPartnerArgument = "Partner";
        public const string AssignObjectsToDeleteArgument = "ObjectsToDelete";
        public const string SetInstanceCountArgument = "InstanceCount";
        public const string FolderPathArgument = "FolderPath";

        public const string ArrayMemberName = "Array[*]";

        /// <summary>
        /// Argument keys that belong with CreateObjectCommand; the values are short plain words, so
        /// they are only unique within one command's argument set.
        /// </summary>
        public const string CreateObjectArgumentCreator = "Creator";
        public const string CreateObjectArgumentParent = "Parent";
        public const string CreateObjectArgumentEnvironment = "Environment";
        public const string CreateObjectArgumentAdapter = "Adapter";
        public const string CreateObjectArgumentMaster = "Master";
        public const string CreateObjectArgumentTargetPredecessor = "TargetPredecessor";
        public const string CreateObjectArgumentSpecializedTypeName = "SpecializedTypeName";
        public const string CreateObjectArgumentProjectManager = "ProjectManager";
        public const string CreateObjectArgumentProject = "Project";
        public const string CreateObjectArgumentFolderIndex = "FolderIndex";

        /// <summary>
        /// Names for attributes related to commands.
        /// </summary>
        public const string SetDomainAttributesArgument = "DomainAttributes";

        public const string SetTargetAttributesArgument = "TargetAttributes";
        public const string CreateObjectParamsArgument = "ObjectParams";

        /// <summary>
        /// Cadinality of a collection in an AutomationObjekt.
        /// </summary>
        public const string Cardinality = "Cardinality";

        /// <summary>
        /// FolderPath attribute of an AutomationObjekt.
        /// </summary>
        public const string FolderPath = "FolderPath";

        /// <summary>
        /// Name of the adapter where attributes of AutomationObjekts are placed.
        /// </summary>
        public const string RootAdapterName = "RootAdapter";

        /// <summary>
        /// S7 block attribute general.
        /// </summary>
        public const string AttributeInstructionName = "InstructionName";

        public const string AttributeInstructionCategory = "InstructionCategory";

        /// <summary>
        /// Attribute names of a part object.
        /// </summary>
        public const string AttributeLocationX = "LocationX";

        /// <summary>
        /// Location and size of a part use four separate names: the values spell out SizeWidth and
        /// SizeHeight, while the constant names shorten these to W and H.
        /// </summary>
        public const string AttributeLocationY = "LocationY";
        public const string AttributeSizeW = "SizeWidth";
        public const string AttributeSizeH = "SizeHeight";
        public const string AttributePartition = "Partition";

        /// <summary>
        /// Attribute names of a connection object.
        /// </summary>
        public const string AttributeSourceLocationX = "SourceLocationX";

        /// <summary>
        /// Connection attributes repeat the part layout names with a Source or Sink prefix, giving
        /// one location and one size for each end.
        /// </summary>
        public const string AttributeSourceLocationY = "SourceLocationY";
        public const string AttributeSourceSizeW = "SourceSizeWidth";
        public const string AttributeSourceSizeH = "SourceSizeHeight";
        public const string AttributeSinkLocationX = "SinkLocationX";
        public const string AttributeSinkLocationY = "SinkLocationY";
        public const string AttributeSinkSizeW = "SinkSizeWidth";
        public const string AttributeSinkSizeH = "SinkSizeHeight";

        /// <summary>
        /// Other attribute names.
        /// </summary>
        public const string RelationMainTask = "MainTask";

        public const string AttributeSuppressMainTask = "SuppressMainTask";

        /// <summary>
        /// Attribute name of S7 blocks.
        /// </summary>
        public const string BlockIOVariableName = "IOVarDeclaration";

        public const string ArgumentDeleteAtTarget = "DeleteAtTarget";
        public const string ArgumentModel = "DataExchangeModel";
        public const string ArgumentPath = "XmlPath";
        public const string ArgumentFilter = "Filer";
        public const string ArgumentUnattended = "Unattended";
        public const string ArgumentSelectedObjects = "SelectedObjects";
        /// <summary>
        /// TempSubDir begins with a backslash, so appending it to a directory path by plain
        /// concatenation, e.g. C:\Temp\EsImEx_1 followed by TempSubDir, gives C:\Temp\EsImEx_1\Data
        /// without a doubled separator; XmlFileName has no separator, so joining it needs one or
        /// Path.Combine.
        /// </summary>
        public const string TempDirPrefix = "EsImEx_";
        public const string TempSubDir = "\\Data";
        public const string XmlFileName = "Data.xml";
        public const int TextBlockMaxDistance = 20;
    }
}
