using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.HookHandlers
{
    /// <summary>
    /// CreateBusinessLogicObject returns null, so the hook creates no business logic objects and
    /// acts only through OnConvert.
    /// </summary>
    internal class DccConversionHook : AbstractDlcBase, IConvertPhaseHook
    {
        private const string s_ExpandoAttributeSet = "Siemens.MC.Drives.Acx.Model.IPersistentExpandoAttributeSet";
        private const string s_TypeNameAttributeName = "TypeName";
        private const string s_DccOaName = "DCC";
        /// <summary>
        /// Number of leading characters kept from the upper bound of a compatibility range string
        /// before it is trimmed and parsed.
        /// </summary>
        private const int s_OaMaxVersionLength = 8;
        /// <summary>
        /// Type attribute of the device's config object type; its elements are the compatibility
        /// range strings.
        /// </summary>
        private const string s_SinamicsOaCompatibilityArrayAttributeName = "MC_OACompatibilityArr";
        /// <summary>
        /// Stored package versions of the register type; each later one is reached by one
        /// conversion step from the one before.
        /// </summary>
        private readonly Version s_PackageVersionFromV15 = new Version (1, 0, 0, 0);
        private readonly Version s_PackageVersionFromV16 = new Version (1, 0, 0, 1);
        private readonly Version s_PackageVersionFromV17 = new Version (1, 0, 0, 2);

        /// <summary>
        /// Returns true when no later cycles are needed, either because the project has no register
        /// objects or because the conversion ran in this call. Returns false while the hook waits
        /// for the trigger cycle.
        /// </summary>
        public bool OnConvert (IConvertInfo conversionInfo)
        {
            Argument.VerifyNotNull (conversionInfo, "conversionInfo");

            ICorePersistence persistence = Utilities.LoadService<ICorePersistence> (WorkingContext, DlcServiceIds.s_CorePersistence, true);

            // Every conversion step is keyed on this single version, which is read from the
            // register type, not from each object.
            var oldVersion = conversionInfo.GetOldVersion (persistence.Meta.GetObjectType (DccUndoRedoRegister.TypeId));

            bool shouldPerformConversionNow;
            bool interestedInLaterSteps;
            ICoreObjectCollection dccUndoRedoRegisterObjectsCollection;
            InspectConversionState (persistence, conversionInfo, out shouldPerformConversionNow, out interestedInLaterSteps, out dccUndoRedoRegisterObjectsCollection);

            if (shouldPerformConversionNow)
            {
                PerformConversions (persistence, oldVersion, dccUndoRedoRegisterObjectsCollection);
            }

            return !interestedInLaterSteps;
        }

        public IBusinessLogicObject CreateBusinessLogicObject (ICoreObject coreObject, int serviceCookie)
        {
            return null;
        }

        private void PerformConversions (ICorePersistence persistence, Version oldVersion, ICoreObjectCollection dccUndoRedoRegisterObjectsCollection)
        {
            // Local copy that is advanced after each step, so that one call can chain several
            // steps.
            var internalVersion = oldVersion;

            // Redo this action each time, since the Oa may be updated internally before
            UpdateDcbLibReferenceInAcxDccOaPart (dccUndoRedoRegisterObjectsCollection);

            if (internalVersion.Equals (s_PackageVersionFromV15))
            {
                ConvertPackageRevision0ToPackageRevision1 (persistence);
                internalVersion = s_PackageVersionFromV16;
            }

            if (internalVersion.Equals (s_PackageVersionFromV16))
            {
                ConvertPackageRevision1ToPackageRevision2 (persistence);
            }
        }

        /// <summary>
        /// Produces three outcomes: with no register objects, nothing is done and no interest
        /// remains; below cycle 3, the hook waits; otherwise it converts now and stops. The queried
        /// collection is handed back for the library reference update.
        /// </summary>
        private void InspectConversionState (ICorePersistence persistence, IConvertInfo convertInfo, out bool shouldPerformConversionNow, out bool interestedInLaterSteps, out ICoreObjectCollection dccUndoRedoRegisterObjectsCollection)
        {
            // The query covers the register type and every type derived from it.
            var dccUndoRedoRegisterObjectQuery = persistence.CreateQuery (string.Format ("SELECT OBJECTS FROM DERIVED({0})", DccUndoRedoRegister.FullName));
            dccUndoRedoRegisterObjectsCollection = persistence.ProjectContext.GetCoreObjectCollection (dccUndoRedoRegisterObjectQuery, CollectionFlag.None);

            if (dccUndoRedoRegisterObjectsCollection.Count == 0)
            {
                // Does not apply because DCC is not existing in project.
                shouldPerformConversionNow = false;
                interestedInLaterSteps = false;
                return;
            }

            // This cycle or any later one triggers the conversion. A lower value keeps the hook
            // interested without converting.
            const int ConversionHookCycleMaximum = 3;
            // The collection is non-empty here, and only the first register object's passed hook
            // cycle is checked.
            var cycle = convertInfo.GetAlreadyPassedHookCycle (dccUndoRedoRegisterObjectsCollection[0]);
            if (cycle < ConversionHookCycleMaximum)
            {
                // Check again in a later hook cycle.
                shouldPerformConversionNow = false;
                interestedInLaterSteps = true;
                return;
            }

            shouldPerformConversionNow = true;
            interestedInLaterSteps = false;
        }

        private void ConvertPackageRevision0ToPackageRevision1 (ICorePersistence persistence)
        {
            ConvertFunctionBlocksToV16 (persistence);
        }

        private void ConvertPackageRevision1ToPackageRevision2 (ICorePersistence persistence)
        {
            ConvertFunctionBlocksToV17 (persistence);
            AssignTextblockIds (persistence);
        }

        /// <summary>
        /// Groups the text blocks of all root DCC charts by root chart and numbers each group from
        /// 0 in enumeration order. Example: a chart with three text blocks gets 0, 1 and 2, and the
        /// next chart starts again at 0. The counter stops at 65535, so in a chart with more blocks
        /// than that, every remaining block gets 65535.
        /// </summary>
        private static void AssignTextblockIds (ICorePersistence persistence)
        {
            var groupedGlobalTextBlocks = QueryDccTextBlocksFromPersistence (persistence).GroupBy (textBlock => textBlock.RootUChart);
            foreach (var chartTextBlocksEnum in groupedGlobalTextBlocks)
            {
                // Ids are unique per chart
                // Assigning the textblock ids in the order, they have been most likely been assigned as well.
                // These ids did not exist before
                ushort id = 0;
                foreach (var block in chartTextBlocksEnum)
                {
                    // UTextBlock is a struct over the text block's domain object: the copy writes
                    // the id to the same object.
                    var textBlock = block;
                    textBlock.Id = id;
                    if (id < ushort.MaxValue)
                    {
                        id++;
                    }
                }
            }
        }

        /// <summary>
        /// For each register object, follows the link to its drive object and scans the drive
        /// object's parts. The first part whose TypeName contains "/DCC/" has its application id
        /// replaced by the latest compatible installed library id.
        /// </summary>
        private void UpdateDcbLibReferenceInAcxDccOaPart (ICoreObjectCollection dccUndoRedoRegisterObjectsCollection)
        {
            foreach (ICoreObject dccUndoRedoRegisterObject in dccUndoRedoRegisterObjectsCollection)
            {
                var driveObject = dccUndoRedoRegisterObject
                    .GetLinkedObject (DccUndoRedoRegister.DccUndoRedoRegister2DriveObject);
                foreach (ICoreObject expandoAsCoreObject in DriveObjectCoreObjHelper.GetDriveObjectParts (driveObject))
                {
                    var attributeSetInfo = expandoAsCoreObject.Context.Meta.GetAttributeSet (s_ExpandoAttributeSet);
                    var expandoAttributes = (IGenericAttributeSet) expandoAsCoreObject.GetAttributeSet (attributeSetInfo, GenericInterfaceMode.Original, GenericAccessMode.ReadWrite);
                    var typeName = expandoAttributes.GetAttribute (s_TypeNameAttributeName) as string;
                    // Comparing with true skips parts whose TypeName is missing or is not a
                    // string.
                    if (typeName?.Contains ($"/{s_DccOaName}/") == true)
                    {
                        // The library is chosen per drive object, because the compatibility ranges
                        // come from that device's config object type.
                        var latestAppIdentifier = GetLatestInstalledCompatibleDcbStandardLibrary (driveObject);
                        var updatedTypeName = UpdateTypeNameToLatest (typeName, latestAppIdentifier);
                        expandoAttributes.SetAttribute (s_TypeNameAttributeName, updatedTypeName);

                        // One DCC Oa part per drive object, so breaking out of the inner loop.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the installed DCC Oa packages whose interface version lies in one of the device's
        /// ranges. It reduces them with WhereMax on that version and returns the result's database
        /// string.
        /// </summary>
        private string GetLatestInstalledCompatibleDcbStandardLibrary (ICoreObject driveObject)
        {
            var installationInfoProvider = new OaInstallationInfoProvider (WorkingContext);
            var allInstalledOas = installationInfoProvider.GetAllInstalledDccOaInfo ();
            var oaCompatibilityStrings = GetOaCompatibilityMetadata (driveObject);

            var latestCompatibleLib =
                allInstalledOas
                .Where (lib => IsLibCompatibleWithDevice (lib, oaCompatibilityStrings))
                .WhereMax (lib => lib.OaInterfaceVersion.To2NdGenVersionFormat ());

            return latestCompatibleLib.ToDatabaseString ();
        }

        /// <summary>
        /// Loads the hardware meta service and reads the config object type name of the drive
        /// object's main non-programmable target data. It returns each element of that type's
        /// compatibility array attribute as a string.
        /// </summary>
        private static IEnumerable<string> GetOaCompatibilityMetadata (ICoreObject driveObject)
        {
            var mainPart = DccDeviceNavigation.GetMainNonProgrammableTargetData (driveObject);
            var requestedCompatibility = ((Siemens.Automation.Basics.IDlc)driveObject.Context).WorkingContext.DlcManager.Load ("Siemens.Welrator.HwConfiguration.Basics.Meta.HwcnMetaService", true) as Siemens.Welrator.HwConfiguration.Basics.Meta.IHwcnMetaService;
            var configObjectTypeName = (mainPart.GetAttributeSet (typeof (Siemens.Welrator.HwConfiguration.Model.IConfigBaseData), false) as Siemens.Welrator.HwConfiguration.Model.IConfigBaseData)?.ConfigObjectTypeName;

            var classInfo = requestedCompatibility.GetConfigObjectTypeInfo (configObjectTypeName, new Automation.Basics.DlcVersion (-1));
            var ownCompatibilityAttribute = classInfo.GetTypeAttribute (s_SinamicsOaCompatibilityArrayAttributeName);
            return ownCompatibilityAttribute.Elements.Cast<object> ().Select (info => info.ToString ());
        }

        /// <summary>
        /// A library is compatible when its version lies in at least one range. Ranges that fail to
        /// parse never match, and an empty list of ranges gives false.
        /// </summary>
        private static bool IsLibCompatibleWithDevice (IDccOaPackageId lib, IEnumerable<string> oaCompatibilityRangeStrings)
        {
            uint libVersion = lib.OaInterfaceVersion.To2NdGenVersionFormat ();
            return oaCompatibilityRangeStrings
                .Select (ParseCompatibilityRangeString)
                .Any (compatibilityRange => IsIncludedInRange (libVersion, compatibilityRange));
        }

        /// <summary>
        /// Both bounds are inclusive, and a null range includes no version.
        /// </summary>
        private static bool IsIncludedInRange (uint libVersion, Tuple<uint, uint> versionMinMax)
        {
            return versionMinMax != null && versionMinMax.Item1 <= libVersion && libVersion <= versionMinMax.Item2;
        }

        /// <summary>
        /// Takes the text after the last '|' (the whole string if there is none) and splits it at
        /// ';'. It cuts the second part to 8 characters and trims it, then parses both parts as
        /// unsigned integers, returning null if either parse fails. Example: "k|10;2000000099"
        /// gives "10" and "20000000", so the range is 10 to 20000000.
        /// </summary>
        private static Tuple<uint, uint> ParseCompatibilityRangeString (string oaCompatibilityRangeString)
        {
            var rangeString = oaCompatibilityRangeString.Split ('|').Last ();
            var minMaxStrings = rangeString.Split (';');
            minMaxStrings[1] = minMaxStrings[1].Substring (0, s_OaMaxVersionLength).Trim ();
            if (uint.TryParse (minMaxStrings[0], out var min) && uint.TryParse (minMaxStrings[1], out var max))
            {
                return new Tuple<uint, uint>(min, max);
            }

            return null;
        }

        /// <summary>
        /// The text before the first '#' is taken as the old application id, and every occurrence
        /// of it is replaced. With no '#', the whole type name becomes the new id.
        /// </summary>
        private string UpdateTypeNameToLatest (string typeName, string latestDcbLibOaAppIdentifier)
        {
            var oldAppId = typeName.Split ('#').First ();
            return typeName.Replace (oldAppId, latestDcbLibOaAppIdentifier);
        }

        /// <summary>
        /// Wraps a function block core object and reads and writes its target attributes through
        /// one cached generic attribute set.
        /// </summary>
        private class UCoreFunctionBlock
        {
            private readonly ICoreObject m_FunctionBlock;
            private IGenericAttributeSet m_TargetAttributeSetCache;

            public UCoreFunctionBlock (ICoreObject functionBlock)
            {
                m_FunctionBlock = functionBlock;
            }

            public ushort? RetainMemorySize
            {
                get { return TargetAttributes.GetAttribute ("RetainMemorySize") as ushort?; }
                set
                {
                    // A null value leaves the stored attribute untouched, so a block whose catalog
                    // gives no size stays without one.
                    if (value.HasValue)
                    {
                        TargetAttributes.SetAttribute ("RetainMemorySize", value.Value);
                    }
                }
            }

            public bool IsOnlineInsertable
            {
                get { return (bool) TargetAttributes.GetAttribute ("IsOnlineInsertable"); }
                set
                {
                    TargetAttributes.SetAttribute ("IsOnlineInsertable", value);
                }
            }

            public string? Name
            {
                get
                {
                    // Null when the core attribute set is not available.
                    return (m_FunctionBlock.GetAttributeSet (typeof (ICoreAttributes)) as ICoreAttributes)?.Name;
                }
            }

            // Detect if this Function Block is a legacy DCC block (not a DCC Oa!)
            public bool IsDcc => TargetAttributes.GetAttribute ("DccBlockTypeXml") != null;

            /// <summary>
            /// The linked external object, looked up with subclass properties included.
            /// GetCatalogType uses it to choose between the extension library and the standard
            /// library.
            /// </summary>
            public ICoreObject? DcbBlockInstanceObject => m_FunctionBlock
                .GetLinkedObject ("Siemens.Welrator.FunctionCharts.PublicCoreModel.LinkableObjectData.ExternalObject", GetLinkedObjectsFlags.IncludeSubClassProperties);

            /// <summary>
            /// Fetched on first use and reused for all later reads and writes through this wrapper.
            /// </summary>
            private IGenericAttributeSet TargetAttributes
            {
                get
                {
                    if (m_TargetAttributeSetCache == null)
                    {
                        var meta = m_FunctionBlock.Context.Meta.GetAttributeSet ("Siemens.Welrator.FunctionCharts.CoreModel.ITargetAttributes");
                        m_TargetAttributeSetCache = (IGenericAttributeSet) m_FunctionBlock.GetAttributeSet (
                            meta,
                            GenericInterfaceMode.Original,
                            GenericAccessMode.ReadWrite);
                    }

                    return m_TargetAttributeSetCache;
                }
            }
        }

        private static void ConvertFunctionBlocksToV16 (ICorePersistence corePersistence)
        {
            /* BACKGROUND INFORMATION
               Since DCC is implemented as a function block type in AX, the base type saves persistent data like
               RetainMemorySize already. But this data was available only in code since the DCC introduction, and was not
               persisted (too bad). In order to make that data persistent, we need to update the function block type.
               Additionally, the need for an additional DCC extension persistency to passthru this information was removed.

               Though it might seem a good idea too remove all deprecated attributes in the model (like the DccExtensionPersistency),
               the conversion requires to keep this stuff, and remove the unused parts only in another version (1.0.0.2) which comes
               later (which might also require some real conversions).
            */
            LibraryHelpers.LoadAllStudioLibsWithCacheUpdate (corePersistence);
            var allDccBlocks = QueryDccFunctionBlocksFromPersistence (corePersistence);
            foreach (var functionBlock in allDccBlocks)
            {
                // Only blocks without a stored size get one from their catalog type; existing
                // values are kept.
                if (functionBlock.RetainMemorySize == null)
                {
                    var newRetainMemorySize = RecoverRetainMemorySizeFromCatalog (functionBlock);
                    functionBlock.RetainMemorySize = newRetainMemorySize;
                }
            }
        }

        /// <summary>
        /// Unlike the V16 step, the flag is overwritten on every DCC block. It becomes true only
        /// when the catalog type exists and is online-insertable, and false otherwise.
        /// </summary>
        private static void ConvertFunctionBlocksToV17 (ICorePersistence corePersistence)
        {
            LibraryHelpers.LoadAllStudioLibsWithCacheUpdate (corePersistence);
            var allDccBlocks = QueryDccFunctionBlocksFromPersistence (corePersistence);
            foreach (var functionBlock in allDccBlocks)
            {
                var isOnlineInsertable = RecoverIsOnlineInsertableFromCatalog (functionBlock);
                functionBlock.IsOnlineInsertable = isOnlineInsertable;
            }
        }

        /// <summary>
        /// Wraps every object derived from the function block data type and keeps only those with a
        /// DCC block type XML attribute.
        /// </summary>
        private static ICollection<UCoreFunctionBlock> QueryDccFunctionBlocksFromPersistence (ICorePersistence corePersistence)
        {
            var persistentDccBlockObjectQuery = corePersistence
                .CreateQuery ("SELECT OBJECTS FROM DERIVED(Siemens.Welrator.FunctionCharts.CoreModel.FunctionBlockData2)");
            var rawCollection = corePersistence.ProjectContext.GetCoreObjectCollection (persistentDccBlockObjectQuery, CollectionFlag.None);
            var rawDccFunctionBlocks = rawCollection.Cast<ICoreObject> ()
                .Select (fbo => new UCoreFunctionBlock (fbo))
                .Where (fbo => fbo.IsDcc);  // Filter for blocks which are of "DccBlockType"
            return new List<UCoreFunctionBlock> (rawDccFunctionBlocks);  // First execute query to avoid side effects after changing elements.
        }

        /// <summary>
        /// The query runs here, but the charts are mapped to domain objects only when the caller
        /// enumerates the result.
        /// </summary>
        private static IEnumerable<UTextBlock> QueryDccTextBlocksFromPersistence (ICorePersistence corePersistence)
        {
            var persistentDccRootChartQuery = corePersistence
                .CreateQuery ("SELECT OBJECTS FROM DERIVED(Siemens.Welrator.FunctionCharts.CoreModel.CfcData)");
            var rawCollection = corePersistence.ProjectContext.GetCoreObjectCollection (persistentDccRootChartQuery, CollectionFlag.None);

            var allGlobalTextBlocks = rawCollection.Cast<ICoreObject> ()
                    .SelectMany (cfc => GetTextBlocksOfDccRootChart (cfc));
            return allGlobalTextBlocks;
        }

        /// <summary>
        /// A chart object adds its text blocks only if it maps to a domain object that is a chart,
        /// a root chart and a DCC chart; otherwise it adds none.
        /// </summary>
        private static IEnumerable<UTextBlock> GetTextBlocksOfDccRootChart (ICoreObject cfc)
        {
            var domain = cfc.MapToDomainObject ();

            if (domain is null || !UChart.IsChart (domain))
            {
                return Enumerable.Empty<UTextBlock> ();
            }
            var uChart = new UChart (domain);
            if (!uChart.IsRootChart || !uChart.IsDcc)
            {
                return Enumerable.Empty<UTextBlock> ();
            }
            return uChart.AllUTextBlocks;
        }

        /// <summary>
        /// Null when no catalog type is found, which leaves the block's size unset.
        /// </summary>
        private static ushort? RecoverRetainMemorySizeFromCatalog (UCoreFunctionBlock functionBlock)
        {
            var dcbType = GetCatalogType (functionBlock);
            return dcbType?.RetainMemorySize;
        }

        private static bool RecoverIsOnlineInsertableFromCatalog (UCoreFunctionBlock functionBlock)
        {
            var dcbType = GetCatalogType (functionBlock);
            return dcbType?.IsOnlineInsertable == true;
        }

        /// <summary>
        /// A block with a linked external object is looked up in the extension library named by the
        /// Oa descriptor of its library version object, and gets null when that version object is
        /// missing. A block without a link is looked up in the standard library. In both cases the
        /// type is found by the block's name, and a missing library gives null.
        /// </summary>
        private static DcbType GetCatalogType (UCoreFunctionBlock functionBlock)
        {
            var dcbBlockInstance = functionBlock.DcbBlockInstanceObject;
            DcbLibrary library;
            if (dcbBlockInstance != null)
            {
                var lib = LibraryHelpers.GetDcbLibraryVersionObject (dcbBlockInstance);
                if (lib == null)
                {
                    return null;
                }
                var dccLib = new ULibrary (lib);
                library = ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor (dcbBlockInstance, dccLib.OaDescriptor);
            }
            else
            {
                library = StandardLibraryLoader.LoadStandardLibrary ().Library;
            }

            return library?.GetDcbType (functionBlock.Name);
        }
    }
}
