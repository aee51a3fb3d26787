using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.TypeUpdate;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Block Type domain object wrapper class for easier access to the FunctionBlock attributes and association.
    /// </summary>
    class UBlockType
    {
        /// <summary>
        /// The constructor rejects any domain object whose object type id differs from this value.
        /// </summary>
        private const uint FunctionBlockObjectTypeId = 7;

        private readonly IDomainObject m_FunctionBlock;

        #region Public methods / properties

        public IEnumerable<IDomainObject> IOVariables
        {
            get
            {
                // Goes from the function block to its interface object, then enumerates that
                // interface's entries.
                return m_FunctionBlock.GetLinkedObject(DomainObjectIds.FunctionBlock.Relations.IOVarDeclaration).EnumerateLinkedObjects(
                    DomainObjectIds.IOVarDeclaration.Relations.IOVariables);
            }
        }

        /// <summary>
        /// Returns the chart container of this block type
        /// </summary>
        public UChartContainer UChartContainer
        {
            get
            {
                // The function block's grandparent is wrapped as the chart container.
                return new UChartContainer(m_FunctionBlock.GetParent().GetParent());
            }
        }

        /// <summary>
        /// Maximum number of generic pins with [0 .. m] range defined on the FB interface.
        /// </summary>
        public UInt32 NumberofMaximalGenericPins
        {
            get
            {
                var genPin = GenericPin;
                if (genPin != null)
                {
                    // The high bound is read as int; a negative value makes Convert.ToUInt32 throw
                    // OverflowException.
                    return Convert.ToUInt32((int)genPin.GetAttribute(DomainObjectIds.IOVariable.Attributes.MaxInstanceCount));
                }
                // Zero when the interface has no generic pin.
                return 0;
            }
        }

        public IDomainObject GenericPin
        {
            get
            {
                foreach (IDomainObject ioVar in IOVariables)
                {
                    var sectionType = (SectionType)ioVar.GetAttribute(DomainObjectIds.IOVariable.Attributes.SectionType);
                    int ioLow = (int)ioVar.GetAttribute(DomainObjectIds.IOVariable.Attributes.MinInstanceCount);
                    int ioHigh = (int)ioVar.GetAttribute(DomainObjectIds.IOVariable.Attributes.MaxInstanceCount);
                    // A generic pin is an input whose low and high bounds are both non-zero; only
                    // the first such entry is returned. Null when none exists.
                    bool isGenericVar = sectionType == SectionType.VarInput && ioLow != 0 && ioHigh != 0;
                    if (isGenericVar)
                    {
                        return ioVar;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Reports if the block type is instantiated somewhere in the project.
        /// </summary>
        public bool IsInstanciated
        {
            get
            {
                // True when at least one instance links to this type.
                return (DomainObjectTools.GetLinkedObjectCount(m_FunctionBlock, DomainObjectIds.FunctionBlock.Relations.InstanceVariables) > 0);
            }
        }

        /// <summary>
        /// Reports whether the block type is a DCB block type of type instance.
        /// </summary>
        public bool IsDcbStudioBlockType
        {
            get
            {
                return DcbBlockInstanceObject != null;
            }
        }

        /// <summary>
        /// The core object referencing the dcb block instance.
        /// Use null for setter to break the link between the blocktype and the instance.
        /// </summary>
        public ICoreObject DcbBlockInstanceObject
        {
            get
            {
                // Throws InvalidCastException if the wrapped domain object is not an
                // ILinkableObject.
                return ((ILinkableObject)this.DomainObject).ExternalCoreObject;
            }
            set
            {
                ((ILinkableObject)this.DomainObject).ExternalCoreObject = value;
            }
        }

        /// <summary>
        /// Returns the dcb library block version object, in fact the object that the block instance (if available) references.
        /// </summary>
        public ICoreObject DcbBlockVersionObject
        {
            get
            {
                var dcbBlockInstanceObject = DcbBlockInstanceObject;
                if (dcbBlockInstanceObject != null)
                {
                    // The version is returned only when exactly one IsInstanceOf link exists; zero
                    // or several links give null. The list is disposed on leaving the block.
                    using (var blockVersionObjects = dcbBlockInstanceObject.GetLinkedObjects(DcbBlockInstanceObjectData.IsInstanceOf))
                    {
                        if (blockVersionObjects.Count == 1)
                        {
                            return blockVersionObjects[0];
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the library where this blocktype comes from.
        /// </summary>
        public ULibrary ULibrary
        {
            get
            {
                if (IsDcbStudioBlockType)
                {
                    var dCBBlockVersionObject = DcbBlockVersionObject;
                    if (dCBBlockVersionObject == null)
                    {
                        // A DCB studio block type whose version object cannot be resolved has no
                        // library.
                        return null;
                    }
                    return new ULibrary(LibraryHelpers.GetDcbLibraryVersionObject(dCBBlockVersionObject));
                }

                //instructionLibrary
                DccOaApplicationDescriptor libDescr = UChartContainer.DcbTypeCatalog.StandardLibrary.OaDescriptor;
                // The comparison ignores case. It also accepts the standard library name without a
                // leading "tp", e.g. a descriptor name "tpxyz" matches block library names "tpxyz"
                // and "xyz". Any other library name gives null.
                string descrLibName = libDescr.LibraryName.ToLowerInvariant();
                string lowerName = LibraryName.ToLowerInvariant();
                if (lowerName.Equals(descrLibName) ||
                    lowerName.Equals(StripTpFromName(descrLibName)))
                {
                    return new ULibrary(libDescr);
                }
                else
                {
                    return null;
                }
            }
        }

        public string VersionString
        {
            get
            {
                return m_FunctionBlock.GetAttribute(DomainObjectIds.FunctionBlock.Attributes.Version) as string;
            }
        }

        /// <summary>
        /// The prefix check ignores case and removes the first two characters, e.g. "TPabc" becomes
        /// "abc".
        /// </summary>
        private string StripTpFromName(string libraryName)
        {
            if (libraryName.ToLowerInvariant().StartsWith("tp"))
                return libraryName.Substring(2);
            else
                return libraryName;
        }

        /// <summary>
        /// The IDomainObject that this Wrapper based on.
        /// </summary>
        public IDomainObject DomainObject { get { return m_FunctionBlock; } }

        /// <summary>
        /// Name of the block type
        /// </summary>
        public string Name { get { return m_FunctionBlock.Name; } }

        /// <summary>
        /// The library where this block type comes from.
        /// </summary>
        [Obsolete("UBlockType.LibraryGuid is a deprecated attribute, used only in V15.1", true)]
        public Guid LibraryGuid
        {
            get
            {
                var libraryGuid = (Guid)m_FunctionBlock.GetCustomAttributeSet(DomainObjectIds.FunctionBlock.AttributeSets.TargetAttributes).GetAttribute(SinamicsTargetAttributes.s_FunctionBlockLibraryGuid);
                // Always throws after reading the stored value. The Obsolete error flag also turns
                // any compiled use into a build error.
                throw new NotSupportedException(string.Format("Deprecated attribute {0}, used only in V15.1", libraryGuid));
            }
        }

        /// <summary>
        /// The library where this block type comes from.
        /// </summary>
        public string LibraryName { get { return (string)m_FunctionBlock.GetCustomAttributeSet(DomainObjectIds.FunctionBlock.AttributeSets.TargetAttributes).GetAttribute(SinamicsTargetAttributes.s_FunctionBlockLibraryName); } }


        /// <summary>
        /// For the V16 LLD_EXT blocktypes the Xml saved within the property
        /// </summary>
        public string Xml { get { return (string)m_FunctionBlock.GetCustomAttributeSet(DomainObjectIds.FunctionBlock.AttributeSets.TargetAttributes).GetAttribute(SinamicsTargetAttributes.s_FunctionBlockTypeXml); } }

        /// <summary>
        /// In case of a custom library the size of retain memory in byte allocated for this block type (instance); otherwise null
        /// </summary>
        public UInt16? RetainMemorySize { get { return (UInt16?)m_FunctionBlock.GetCustomAttributeSet(DomainObjectIds.FunctionBlock.AttributeSets.TargetAttributes).GetAttribute(SinamicsTargetAttributes.s_FunctionBlockRetainMemorySize); } }

        /// <summary>
        /// Is this block type using NVRam?
        /// </summary>
        public Boolean UsesNVRam
        {
            // True whenever the retain size attribute is set, even when its value is 0.
            get { return RetainMemorySize.HasValue; }
        }

        /// <summary>
        /// The Comment attribute
        /// </summary>
        public string Comment
        {
            get
            {
                var library = this.ULibrary;
                // When no library type is found this is null, and the concatenation below treats
                // it as empty.
                var dcbLibType = this.UChartContainer.DcbTypeCatalog.GetDcbLibType(Name, this.DcbBlockVersionObject)?.Comment.ToString();
                // since Version 16.0
                // we should list this type with the library where it is defined or include it in the comment
                var libraryAsComment = string.Empty;
                // Only non-standard libraries append their display name on a new line, e.g. "type
                // comment" + newline + "library display name".
                if (library != null && !library.OaDescriptor.IsStandardLibrary)
                    libraryAsComment = Environment.NewLine + library.OaDescriptor.DisplayName;
                return dcbLibType + libraryAsComment;
            }
        }

        /// <summary>
        /// Block type Name
        /// </summary>
        public string Type { get { return this.Name; } }

        /// <summary>
        /// Obtain type id from custom attributes set
        /// </summary>
        public UInt32 BlockTypeId
        {
            get
            {
                // Convert.ToUInt32 turns a missing (null) attribute into 0 and throws on negative
                // or too large values.
                return Convert.ToUInt32(m_FunctionBlock.GetCustomAttributeSet(
                         DomainObjectIds.FunctionBlock.AttributeSets.TargetAttributes).GetAttribute(SinamicsTargetAttributes.s_FunctionBlockTypeId));
            }
        }

        /// <summary>
        /// An enumerable of block instances with this block type
        /// </summary>
        public IEnumerable<UBlock> BlockInstances
        {
            get
            {
                // Lazy iterator: each enumeration queries the links again and yields new wrappers.
                foreach (var blockInstance in DomainObjectTools.EnumerateLinkedObjects(m_FunctionBlock, DomainObjectIds.FunctionBlock.Relations.InstanceVariables))
                {
                    yield return new UBlock(blockInstance);
                }
            }
        }

        /// <summary>
        /// Returns true if block type is online insertable (only relevant in LLD).
        /// </summary>
        public bool IsOnlineInsertable { get { return (bool)m_FunctionBlock.GetCustomAttributeSet(DomainObjectIds.FunctionBlock.AttributeSets.TargetAttributes).GetAttribute(SinamicsTargetAttributes.s_FunctionBlockIsOnlineInsertable); } }

        #endregion

        #region Constructors
        /// <summary>
        /// Wrapper constructor
        /// </summary>
        /// <param name="blockType">IDomainObject from which this class is constructed</param>
        public UBlockType(IDomainObject blockType)
        {
            // Null and any non-FunctionBlock object both raise ArgumentException.
            if (blockType == null
                || blockType.GetObjectType().Id != FunctionBlockObjectTypeId)
            {
                throw new ArgumentException("IDomainObject must be FunctionBlock!");
            }
            m_FunctionBlock = blockType;
        }

        #endregion

        #region static methods

        /// <summary>
        /// Gets the UBlockType with a specific block name.
        /// If it is not already present in the project it is created.
        /// </summary>
        /// <param name="workingContext">Current working context</param>
        /// <param name="blockTypeName">Block type</param>
        /// <param name="oaDescriptor">The OaDescriptor used to search the library</param>
        /// <returns>Result of the operation</returns>
        public static IEsResult GetOrCreate(IWorkingContext workingContext, UChartContainer chartContainer, string blockTypeName, DccOaApplicationDescriptor oaDescriptor, out UBlockType resolvedBlockType)
        {
            // A type with this name that already exists in the container is returned as is. Its
            // library is not compared with oaDescriptor.
            resolvedBlockType = chartContainer.GetBlockTypeOfName(blockTypeName);
            if (resolvedBlockType == null)
            {
                var driveType = chartContainer.DriveObject;

                DcbLibType blockTypeData;
                LibraryBlockType libraryBlockType;
                // For standard library we have to use the standard library catalog directly
                if (oaDescriptor.IsStandardLibrary)
                {
                    // Standard library types are looked up without a version object.
                    blockTypeData = chartContainer.DcbTypeCatalog.GetDcbLibType(blockTypeName, null);
                    libraryBlockType = LibraryBlockType.ConstructStandardLibraryBlockType(blockTypeData);
                }
                else
                {
                    // Extension library lookups need the drive object and also return the block
                    // version object used for linking.
                    blockTypeData = chartContainer.DcbTypeCatalog.GetDcbLibTypeOfExtensionLibrary(blockTypeName, oaDescriptor, driveType.CoreObject, out var blockVersionObject);
                    libraryBlockType = LibraryBlockType.ConstructExtensionLibraryBlockType(blockTypeData, blockVersionObject);
                }

                // A missing library type is reported with the block type name only.
                if (blockTypeData == null)
                {
                    return new SinamicsResult(SinamicsResultCode.Error_BlockTypeCreation, blockTypeName);
                }
                return CreateFromLibraryType(libraryBlockType, chartContainer, out resolvedBlockType);
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Tries to get hand over and additional create block type for the given name.
        /// </summary>
        /// <param name="blockTypeName">The block type name for which we are looking.</param>
        /// <param name="chartContainer">The <see cref="UChartContainer"/> in which the block type (known or not) would be/is in.</param>
        /// <param name="blockType">The found or created <see cref="UBlockType"/>.</param>
        /// <param name="specifiedLibraryName">Optional: The name of the library in which block type should come from - if it is not present in this library but found somewhere else it would result in an error.</param>
        /// <returns>Result of the operation.</returns>
        public static IEsResult GetOrCreate(string blockTypeName, UChartContainer chartContainer, out UBlockType blockType, string specifiedLibraryName = null)
        {
            blockType = chartContainer.GetBlockTypeOfName(blockTypeName);

            if (blockType != null)
            {
                // The library name must match exactly, case included. A type found under another
                // library with the same name is an error, not a reason to create a new one.
                if (specifiedLibraryName != null &&
                    !blockType.LibraryName.Equals(specifiedLibraryName))
                {
                    return new SinamicsResult(
                        SinamicsResultCode.Error_StudioLibBlockWithSameNameNotSupported);
                }

                // An existing type whose library cannot be resolved is reported with its library
                // name, version and block name.
                if (blockType.ULibrary == null)
                {
                    return new SinamicsResult(SinamicsResultCode.Error_LibraryIsMissingForBlockType,
                                blockType.LibraryName,
                                blockType.VersionString,
                                blockTypeName);
                }

                return SinamicsResult.Ok;
            }
            else
            {
                var libraryBlockType = chartContainer.DcbTypeCatalog.GetLibraryBlockType(blockTypeName, specifiedLibraryName);

                if (libraryBlockType == null)
                {
                    return CreateBlockTypeNotFoundResult(blockTypeName, specifiedLibraryName);
                }

                // we have to check if the found library type is really usable in the docs org unit
                // if not there we have to search around that
                IEsResult checkResult;
                // The check may fail and still return a library version object in which the type
                // is supported; the branch below uses that object to recover.
                checkResult = OrgUnitResolver.IsTypeUsableOnDeviceWithoutTypeUpdate(libraryBlockType, chartContainer.DriveObject.UDevice, out var libraryVersionObject);

                // currently the only reason to inspect the library version object is to find a version where the type is supported but not the one that is used by all block types
                if (libraryVersionObject != null)
                {
                    // If that version defines a type with exactly this name and its library loads, its
                    // library type replaces the first match and the failed check is overridden to Ok. Otherwise
                    // the original check result stands.
                    var dcbTypeVersionObject =
                        libraryVersionObject.GetDefinedDcbTypeVerObjects()?.FirstOrDefault(dcb => dcb.DcbTypeName.Equals(blockTypeName));

                    var versionLibraryBlockType = dcbTypeVersionObject == null ? null :
                            ExtensionDcbLibraryProvider.Instance.GetDcbLibType(dcbTypeVersionObject);

                    if (versionLibraryBlockType != null)
                    {
                        libraryBlockType = versionLibraryBlockType;

                        checkResult = SinamicsResult.Ok;
                    }
                }

                // Reached with a failure only when no other library version could supply the type.
                if (!checkResult.IsOK)
                {
                    return checkResult;
                }

                return CreateFromLibraryType(libraryBlockType, chartContainer, out blockType);
            }
        }

        private static IEsResult CreateFromLibraryType(LibraryBlockType libraryBlockType, UChartContainer chartContainer, out UBlockType newBlockType)
        {
            // The function block is created under the container's declarations from the library
            // parameters. On failure the out value is null and the creation result is passed on.
            ICreationResult dcbTypeCreationResult = chartContainer.Declarations.CreateChild(libraryBlockType.BlockTypeData.Params);

            if (!dcbTypeCreationResult.IsOK)
            {
                newBlockType = null;
                return dcbTypeCreationResult;
            }
            else
            {
                newBlockType = new UBlockType(dcbTypeCreationResult.Object);
            }

            var blockVersionObject = libraryBlockType.BlockVersionObject;
            // Without a version object no DCB instance link is made here.
            if (blockVersionObject != null)
            {
                newBlockType.CreateAndLinkToInstanceOfVersionObject(blockVersionObject.CoreObject, chartContainer.DriveObject.UDevice.MainNonProgramableTarget);
            }

            return SinamicsResult.Ok;
        }

        /// <summary>
        /// Creates a new block instance object in the DCB block container of the main target and
        /// links it IsInstanceOf to the given version object. Only then does it attach it as this
        /// type's external object, so DcbBlockVersionObject finds the version link. Each call
        /// creates a fresh instance and replaces the current link.
        /// </summary>
        internal void CreateAndLinkToInstanceOfVersionObject(
            ICoreObject dcbBlockVersionObject,
            UMainNonProgramableTarget mainNonProgramableTarget)
        {
            var blockInstanceContainer = mainNonProgramableTarget.GetOrCreateDcbBlockContainer();

            var blockInstanceObject = DcbBlockInstanceObjectData.CreateInstance(
                mainNonProgramableTarget.CoreObject.Context, blockInstanceContainer);

            blockInstanceObject.AddLink(DcbLibraryVersionObjectData.IsInstanceOf, dcbBlockVersionObject);
            DcbBlockInstanceObject = blockInstanceObject;
        }

        #endregion

        #region Private static methods
        /// <summary>
        /// With a library name, an Openness result carries both names. Otherwise a Sinamics result
        /// carries only the block name.
        /// </summary>
        private static IEsResult CreateBlockTypeNotFoundResult(string blockTypeName, string specifiedLibraryName = null)
        {
            if (specifiedLibraryName != null)
            {
                return new OpennessResult(
                    OpennessResultCode.BlockCreation_Error_MissingBlockType,
                    blockTypeName,
                    specifiedLibraryName);
            }

            return new SinamicsResult(SinamicsResultCode.Import_Error_BlockTypeNotFound, blockTypeName);
        }

        #endregion

        /// <summary>
        /// Membership is case-sensitive. A pair of types is restricted only when both names are in
        /// this set.
        /// </summary>
        private static HashSet<string> s_NamesOfBlockTypesWithMutuallyRestrictedRelativeOrder = new HashSet<string>()
                {
                    "WRP",
                    "WRP_D",
                    "WRP_I",
                    "WRP_UI",
                    "WRP_US",
                    "RDP",
                    "RDP_D",
                    "RDP_I",
                    "RDP_UI",
                    "RDP_US"
                };

        /// <summary>
        /// Updates the block type information.
        /// This will only update the block type info,
        /// the block instance parameters are not updated.
        /// </summary>
        /// <returns>Whether the update operation was carried out successfully.</returns>
        public bool UpdateType(OrganizationUnitParams orgUnitParams, IWorkingContext workingContext, DcbLibrary dcbLibrary = null)
        {
            // The library is resolved from this type when none is given; an unresolvable library
            // makes the update fail.
            if (dcbLibrary == null)
            {
                dcbLibrary = GetDcbLibrary();
                if (dcbLibrary == null)
                    return false;
            }

            var updateService = workingContext.LoadFunctionChartsFrame().TypeUpdateService;

            // Comparison or update failures are reported only as false; the detailed result is
            // dropped.
            IEsResult<IObjectDifference> comparisonRes = updateService.CompareForUpdate(m_FunctionBlock, orgUnitParams);
            if (!comparisonRes.IsOK)
                return false;

            IEsResult checkUpdateRes = updateService.StartUpdateProcedure().Update(m_FunctionBlock, comparisonRes.ReturnValue);

            if (!checkUpdateRes.IsOK)
                return false;

            // Pins of every instance are refreshed from the library after the type update. The
            // loop stops at the first failing pin, and instances processed before it stay updated.
            foreach (UBlock uBlock in BlockInstances)
            {
                foreach (UBlockPin uBlockPin in uBlock.UPins)
                {
                    if (!uBlockPin.UpdatePinBasedOnLibraryInfo(workingContext, dcbLibrary).IsOK)
                        return false;
                }
            }
            return true;
        }

        internal DcbLibrary GetDcbLibrary()
        {
            // Null when this type's library cannot be resolved.
            DccOaApplicationDescriptor oaDescr = ULibrary?.OaDescriptor;
            if (oaDescr == null)
                return null;

            return LibraryHelpers.GetLibraryByOaDescriptor(UChartContainer, oaDescr);
        }

        internal bool RelativeOrderIsRestricted(UBlockType withOtherType)
        {
            ArgumentForSQ.VerifyNotNull(withOtherType, nameof(withOtherType));

            return s_NamesOfBlockTypesWithMutuallyRestrictedRelativeOrder.Contains(Name) &&
                    s_NamesOfBlockTypesWithMutuallyRestrictedRelativeOrder.Contains(withOtherType.Name);
        }

        /// <summary>
        /// True for any type in the set, regardless of the other block.
        /// </summary>
        internal bool RelativeOrderIsRestricted() => s_NamesOfBlockTypesWithMutuallyRestrictedRelativeOrder.Contains(Name);

        public override bool Equals(object otherObj)
        {
            UBlockType other = otherObj as UBlockType;
            // Equality depends only on the wrapped function block, so two wrappers of the same
            // block are equal.
            return other != null && other.m_FunctionBlock.Equals(m_FunctionBlock);
        }

        public override int GetHashCode()
        {
            // Only the wrapped block affects the hash, which keeps it consistent with Equals. The
            // addition wraps on overflow in the default unchecked context.
            var hashCode = -1992684082;
            hashCode = hashCode + EqualityComparer<IDomainObject>.Default.GetHashCode(m_FunctionBlock);
            return hashCode;
        }
    }
}
