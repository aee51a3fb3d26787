/*
 * Describes one target system read from an XML description. ReadXml parses the target name, the
 * abstract flag and the child elements into fields, and returns a LoadInfo holding what can only
 * be used once the base target is known. ApplyBaseMeta then links the base target and inherits its
 * extension service ids, its features minus the suppressed ones, its loadable object type and its
 * online service id. String, image and file lookups try this target first, then walk the base
 * chain, and only at the root fall back to the shared resources. IsResponsible matches a target
 * object's type and subtype against the Scope entries, and an abstract target has no Scope
 * entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.CommonServices.ApplicationEnvironment;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.SystemServices;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// ReadXml must run before any other member is used. Until then m_Name and
    /// m_ExtensionFactoryDlcIds are null, so GetHashCode and ApplyBaseMeta would throw.
    /// </summary>
    internal sealed class TargetMeta : ITargetMeta
    {
        #region Constants

        // Localized strings
        public const string NameTargetSystem = "NameTargetSystem";
        // Variable names in Add/Insert
        public const string NameNewProgramCfc = "NameNewProgramCfc";
        public const string NameNewProgramSfc = "NameNewProgramSfc";
        public const string NameNewExternalVariable = "NameNewExternalVariable";
        public const string NameNewInput = "NameNewInput";
        public const string NameNewInOut = "NameNewInOut";
        public const string NameNewOutput = "NameNewOutput";
        public const string NameNewResult = "NameNewResult";
        public const string NameNewCfcPartition = "NameNewCfcPartition";
        // Program versions in Add/Insert
        public const string VersionNewProgramCfc = "VersionNewProgramCfc";
        // Image resources
        public const string IconCatalogFolder = "IconCatalogFolder";
        public const string IconFunction = "IconFunction";
        public const string IconFunctionBlock = "IconFunctionBlock";
        public const string IconProgramCfc = "IconProgramCfc";
        public const string IconProgramSfc = "IconProgramSfc";
        public const string IconExternalVariable = "IconExternalVariable";
        public const string IconIOVariable = "IconIOVariable";
        public const string IconIOVariableEn = "IconIOVariableEn";
        public const string IconVariableMember = "IconVariableMember";
        public const string IconTaskInterrupt = "IconTaskInterrupt";
        public const string IconTaskInterval = "IconTaskInterval";
        public const string IconSymbolicReference = "IconSymbolicReference";

        #endregion

        #region Construction

        /// <summary>
        /// Only the index is set here; every other field is filled by ReadXml, ApplyBaseMeta or
        /// ApplyConfiguration.
        /// </summary>
        public TargetMeta(int index)
        {
            m_Index = index;
        }

        /// <summary>
        /// Returned by ReadXml to the caller. SuppressedFeatures is consumed by ApplyBaseMeta once
        /// the base target has been resolved.
        /// </summary>
        public sealed class LoadInfo
        {
            public String BaseName;
            public TargetFeatures SuppressedFeatures;
            public String Configurator;
        }

        /// <summary>
        /// Three-state value of a Feature's "supported" attribute, where Base means the setting is
        /// neither added nor removed here.
        /// </summary>
        private enum BaseBoolean
        {
            Base,
            False,
            True
        }

        /// <summary>
        /// One distinct bit per element that may appear at most once, so CheckDuplicate can track
        /// the elements already seen in a single value. Extension has no bit because it may repeat.
        /// </summary>
        [Flags]
        private enum XmlElements
        {
            Base = 1,
            Scope = 2,
            PackageContainer = 4,
            Factory = 8,
            Features = 16,
            LoadService = 32,
            OnlineService = 64,
            Resources = 128,
            MetaConfigurator = 256
        }

        #endregion

        #region Operations

        /// <summary>
        /// Two instances are equal when their names match; index, base and all other settings are
        /// ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as TargetMeta;
            return other != null && other.m_Name == m_Name;
        }

        public override int GetHashCode()
        {
            return m_Name.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("TargetMeta({0})", m_Name);
        }

        /// <summary>
        /// Parses the current element and its children, checks them and fills this instance's
        /// fields. Throws a reader exception on the first invalid name, value, element or
        /// duplicate.
        /// </summary>
        public LoadInfo ReadXml(SimpleXmlReader reader, IWorkingContext workingContext)
        {
            // Attribute "name"
            m_Name = reader.GetRequiredAttribute("name");
            // A 33-character name, or an empty one, is rejected here.
            if (m_Name.Length < 1 || m_Name.Length > 32)
            {
                throw reader.NewException("Name length must be in the range 1..32");
            }
            // The name also becomes the default directory name and part of SettingsPath, so quote
            // marks, path separators, dots and wildcard characters are refused.
            if (DomainHelper.ContainsControlChars(m_Name, false) || m_Name.IndexOfAny(new char[] { '\'', '"', '.', '/', '\\', ':', '*', '?' }) >= 0)
            {
                throw reader.NewException("Name must not contain control characters or any of the following characters: ' \" . / \\ : * ?");
            }

            // No elements have been seen yet; each once-only element adds its bit through
            // CheckDuplicate.
            XmlElements readElements = 0;
            LoadInfo loadInfo = new LoadInfo();

            // Attribute "abstract" (false)
            string abstractAttributeString = reader.GetAttribute("abstract");
            // A missing attribute makes ParseValue return -1, which ParseBoolean turns into false,
            // so targets are concrete by default.
            bool isAbstract = ParseBoolean(reader, abstractAttributeString);

            // Created fresh here so that Extension elements, and later ApplyBaseMeta, have a set
            // to add to.
            m_ExtensionFactoryDlcIds = new HashSet<string>();
            // The directory defaults to the target name until ApplyConfiguration replaces it.
            m_DirectoryName = m_Name;

            reader.EnterElement();
            while (reader.ReadNextElement())
            {
                switch (reader.Name)
                {
                case "Base":
                    CheckDuplicate(reader, ref readElements, XmlElements.Base);
                    loadInfo.BaseName = reader.GetRequiredAttribute("name");
                    break;

                case "Scope":
                    CheckDuplicate(reader, ref readElements, XmlElements.Scope);
                    NotValidIfAbstract(reader, isAbstract, "Scope");
                    // Scope type names are resolved against the installed object types of the
                    // loaded CoreFrame service.
                    ReadScope(reader, Tools.LoadDlc<ICoreFrame>(workingContext, "Siemens.Automation.ObjectFrame.CoreFrame").InstalledMeta);
                    break;

                case "PackageContainer":
                    CheckDuplicate(reader, ref readElements, XmlElements.PackageContainer);
                    NotValidIfAbstract(reader, isAbstract, "PackageContainer");
                    ReadPackageContainer(reader, Tools.LoadDlc<IPackageContainerService>(workingContext, "Siemens.Automation.CommonServices.ReleaseManagement.PackageContainerService"));
                    break;

                case "Factory":
                    CheckDuplicate(reader, ref readElements, XmlElements.Factory);
                    NotValidIfAbstract(reader, isAbstract, "Factory");
                    ReadFactory(reader);
                    break;

                // Extension is not checked for duplicates; every occurrence adds its service id,
                // and repeated ids collapse in the set.
                case "Extension":
                    ReadExtension(reader);
                    break;

                case "Features":
                    CheckDuplicate(reader, ref readElements, XmlElements.Features);
                    // Features marked supported are added to m_Features directly. Only the set of
                    // removed features is kept, so that it can mask the base target's features
                    // later.
                    loadInfo.SuppressedFeatures = ReadFeatures(reader);
                    break;

                case "LoadService":
                    CheckDuplicate(reader, ref readElements, XmlElements.LoadService);
                    ReadLoadService(reader);
                    break;

                case "OnlineService":
                    CheckDuplicate(reader, ref readElements, XmlElements.OnlineService);
                    ReadOnlineService(reader);
                    break;

                case "Resources":
                    CheckDuplicate(reader, ref readElements, XmlElements.Resources);
                    ReadResources(reader);
                    break;

                case "MetaConfigurator":
                    CheckDuplicate(reader, ref readElements, XmlElements.MetaConfigurator);
                    loadInfo.Configurator = reader.GetRequiredAttribute("serviceId");
                    break;

                // Any element name not listed above aborts loading.
                default:
                    throw reader.NewUnexpectedElementException();
                }
            }
            reader.LeaveElement();

            // Scope is required for concrete targets and rejected for abstract ones, so after a
            // successful read IsAbstract matches the abstract attribute.
            if (!isAbstract && m_Scope == null)
            {
                throw reader.NewMissingRequiredElementException("Scope");
            }

            return loadInfo;
        }

        /// <summary>
        /// Example: readElements holds Base|Scope (3). Adding Features (16) passes and leaves 19; a
        /// second Scope then finds 19 &amp; 2 non-zero and throws.
        /// </summary>
        static void CheckDuplicate(SimpleXmlReader reader, ref XmlElements readElements, XmlElements newElement)
        {
            if ((readElements & newElement) != 0)
            {
                throw reader.NewDuplicateElementException();
            }
            readElements |= newElement;
        }

        /// <summary>
        /// Throws for an element that is only allowed on concrete targets when the target is
        /// abstract.
        /// </summary>
        static void NotValidIfAbstract(SimpleXmlReader reader, bool isAbstract, string elementName)
        {
            if (isAbstract)
            {
                throw reader.NewException(string.Format("Element '{0}' is not valid for abstract systems", elementName));
            }
        }

        /// <summary>
        /// Both this instance and baseMeta must already have been read, because this reads and
        /// merges their fields.
        /// </summary>
        public void ApplyBaseMeta(TargetMeta baseMeta, LoadInfo loadInfo)
        {
            m_BaseMeta = baseMeta;

            m_ExtensionFactoryDlcIds.UnionWith(m_BaseMeta.m_ExtensionFactoryDlcIds);
            // Example: the base has A|B|C, this target suppressed B and enabled D itself, so the
            // result is D|A|C.
            m_Features |= m_BaseMeta.m_Features & ~loadInfo.SuppressedFeatures;
            // The loadable object type and the online service id are inherited only when this
            // target's XML left them unset. The factory id, package container and resources are
            // not copied; resources and files reach the base through m_BaseMeta at lookup time.
            if (m_LoadableObjectType == null)
            {
                m_LoadableObjectType = m_BaseMeta.m_LoadableObjectType;
            }
            if (m_OnlineServiceDlcId == null)
            {
                m_OnlineServiceDlcId = m_BaseMeta.m_OnlineServiceDlcId;
            }
        }

        /// <summary>
        /// Snapshot of the two values that ApplyConfiguration can replace.
        /// </summary>
        public TargetMetaConfiguration GetConfiguration()
        {
            return new TargetMetaConfiguration
            {
                Features = m_Features,
                DirectoryName = m_DirectoryName
            };
        }

        /// <summary>
        /// Replaces the merged feature set completely, including any inherited bits. An empty
        /// directory name is refused because Directory combines it into a path.
        /// </summary>
        public void ApplyConfiguration(TargetMetaConfiguration configuration)
        {
            if (string.IsNullOrEmpty(configuration.DirectoryName))
            {
                throw new FunctionChartException(string.Format("Target system '{0}': TargetMetaConfiguration.DirectoryName must not be empty", m_Name));
            }

            m_Features = configuration.Features;
            m_DirectoryName = configuration.DirectoryName;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every child element must be a Target; at least one is required, and the entries are kept
        /// in document order for IsResponsible.
        /// </summary>
        private void ReadScope(SimpleXmlReader reader, IMetaInfo coreMeta)
        {
            m_Scope = new List<ScopeEntry>();
            reader.EnterElement();
            while (reader.ReadNextElement())
            {
                if (reader.Name == "Target")
                {
                    string typeName = reader.GetRequiredAttribute("type");
                    IObjectTypeInfo typeInfo = coreMeta.GetObjectType(typeName);
                    // An unknown type name gives null and fails with the same message as a type
                    // that is not derived from CoreTarget.
                    if (typeInfo == null || !typeInfo.IsTypeOf(coreMeta.GetObjectType(CoreTarget.TypeId)))
                    {
                        throw reader.NewException(string.Format("Target type '{0}' must be derived from 'Siemens.Automation.ObjectFrame.CoreTarget'",
                                                                typeName));
                    }

                    // Optional. A null or empty subtype makes the entry match any subtype.
                    string subtype = reader.GetAttribute("subtype");

                    string includeDerivedString = reader.GetAttribute("includeDerived");
                    // A missing attribute gives false, which means the entry matches only the
                    // exact type.
                    bool includeDerived = ParseBoolean(reader, includeDerivedString);
                    
                    m_Scope.Add(new ScopeEntry(typeInfo, subtype, includeDerived));
                }
                else
                {
                    throw reader.NewUnexpectedElementException();
                }
            }
            reader.LeaveElement();
            if (m_Scope.Count == 0)
            {
                throw reader.NewMissingRequiredElementException("Target");
            }
        }

        /// <summary>
        /// With a version attribute, that exact container must exist; without one, the
        /// highest-versioned container with that name is chosen.
        /// </summary>
        private void ReadPackageContainer(SimpleXmlReader reader, IPackageContainerService packageContainerService)
        {
            IPackageContainer container;

            string packageContainerName = reader.GetRequiredAttribute("ref");

            string versionString = reader.GetAttribute("version");
            if (versionString != null)
            {
                // Null here means the version text could not be parsed at all.
                PackageVersion packageVersion = TryGetPackageVersion(versionString);
                if (packageVersion == null)
                {
                    throw reader.NewException(string.Format("Invalid PackageContainer version '{0}'", versionString));
                }

                if (!packageContainerService.PackageContainerExists(packageContainerName, packageVersion))
                {
                    throw reader.NewException(string.Format("PackageContainer '{0}' version '{1}' is not defined",
                                                             packageContainerName,
                                                             versionString));
                }

                container = packageContainerService.GetPackageContainer(packageContainerName, packageVersion);
            }
            else
            {
                container = null;
                // Example: candidates with versions 1.0, 2.0 and 1.5 give 2.0. The first candidate
                // is always taken, and on equal versions the earlier one is kept.
                ICollection<IPackageContainer> containers = packageContainerService.GetPackageContainers(packageContainerName);
                foreach (IPackageContainer candidate in containers)
                {
                    if (container == null || candidate.Version > container.Version)
                    {
                        container = candidate;
                    }
                }

                // No container with that name exists at all.
                if (container == null)
                {
                    throw reader.NewException(string.Format("PackageContainer '{0}' is not defined", packageContainerName));
                }
            }

            m_PackageContainer = container;
        }

        /// <summary>
        /// Turns the three listed parse exceptions into null. Any other exception from the
        /// constructor still propagates.
        /// </summary>
        private static PackageVersion TryGetPackageVersion(string versionString)
        {
            try
            {
                return new PackageVersion(versionString);
            }
            catch (ArgumentException)
            {
            }
            catch (OverflowException)
            {
            }
            catch (FormatException)
            {
            }
            return null;
        }

        private void ReadFactory(SimpleXmlReader reader)
        {
            // Attribute "serviceId"
            m_FactoryDlcId = reader.GetRequiredAttribute("serviceId");

            // Attribute "instanceScope" (project = singleton instance per project)
            string instanceScopeString = reader.GetAttribute("instanceScope");
            // "project" gives index 0 (false) and "target" gives 1 (true). A missing attribute
            // gives -1, also false, while any other text throws.
            m_CreatePerTarget = ParseValue(reader, instanceScopeString, "project", "target") == 1;
        }

        private void ReadExtension(SimpleXmlReader reader)
        {
            string dlcId = reader.GetRequiredAttribute("serviceId");
            m_ExtensionFactoryDlcIds.Add(dlcId);
        }

        /// <summary>
        /// Adds explicitly supported features to m_Features and returns those explicitly marked
        /// unsupported; features marked "base" change neither set.
        /// </summary>
        private TargetFeatures ReadFeatures(SimpleXmlReader reader)
        {
            TargetFeatures newFeatures = 0;
            TargetFeatures removedFeatures = 0;
            reader.EnterElement();
            while (reader.ReadNextElement())
            {
                if (reader.Name == "Feature")
                {
                    // Attribute "name"
                    string name = reader.GetRequiredAttribute("name");

                    // Attribute "supported"
                    string supportedString = reader.GetRequiredAttribute("supported");

                    TargetFeatures feature;
                    try
                    {
                        // Enum.Parse without ignoreCase is case-sensitive, so the name must be
                        // spelled exactly as the TargetFeatures member.
                        feature = (TargetFeatures) Enum.Parse(typeof (TargetFeatures), name);
                    }
                    catch (ArgumentException)
                    {
                        throw reader.NewException(string.Format("Unknown feature '{0}'", name));
                    }

                    // Rejects a second Feature element whose bits overlap one already read.
                    if ((newFeatures & feature) != 0)
                    {
                        throw reader.NewException(string.Format("Duplicate definition of feature '{0}'", name));
                    }
                    newFeatures |= feature;

                    // The attribute is required, so it is never null here. A value of "base" falls
                    // through, and the feature is then inherited unchanged from the base target.
                    switch (ParseBaseBoolean(reader, supportedString))
                    {
                        case BaseBoolean.False:
                            removedFeatures |= feature;
                            break;

                        case BaseBoolean.True:
                            m_Features |= feature;
                            break;
                    }
                }
                else
                {
                    throw reader.NewUnexpectedElementException();
                }
            }
            reader.LeaveElement();

            return removedFeatures;
        }

        private void ReadLoadService(SimpleXmlReader reader)
        {
            // Attribute loadableObjectType
            m_LoadableObjectType = reader.GetRequiredAttribute("loadableObjectType");
        }

        private void ReadOnlineService(SimpleXmlReader reader)
        {
            // Attribute "serviceId"
            m_OnlineServiceDlcId = reader.GetRequiredAttribute("serviceId");
        }

        /// <summary>
        /// One assembly and namespace apply to every Resource entry. Dictionary.Add throws
        /// ArgumentException when a key repeats.
        /// </summary>
        private void ReadResources(SimpleXmlReader reader)
        {
            m_ResourceAssembly = reader.GetRequiredAttribute("assembly");
            m_ResourceNamespace = reader.GetRequiredAttribute("namespace");
            reader.EnterElement();
            while (reader.ReadNextElement())
            {
                if (reader.Name == "Resource")
                {
                    // Created lazily, so m_Resources stays null when no Resource elements exist;
                    // the lookup methods check for that.
                    if (m_Resources == null)
                    {
                        m_Resources = new Dictionary<string, string>();
                    }

                    string name;
                    string path;
                    name = reader.GetRequiredAttribute("key");
                    path = reader.GetRequiredAttribute("id");
					
					m_Resources.Add(name,path);
                }
                else
                {
                    throw reader.NewUnexpectedElementException();
                }
            }
            reader.LeaveElement();
        }

        /// <summary>
        /// "false" and "0" are indices 0 and 1, "true" and "1" are 2 and 3. An absent value gives
        /// -1 and therefore false.
        /// </summary>
        private static bool ParseBoolean(SimpleXmlReader reader, string value)
        {
            return ParseValue(reader, value, "false", "0", "true", "1") >= 2;
        }

        /// <summary>
        /// Indices 0–1 give False and 2–3 give True. Index 4 ("base") and -1 (absent) both give
        /// Base.
        /// </summary>
        private static BaseBoolean ParseBaseBoolean(SimpleXmlReader reader, string value)
        {
            switch (ParseValue(reader, value, "false", "0", "true", "1", "base"))
            {
            case 0: case 1:
                return BaseBoolean.False;

            case 2: case 3:
                return BaseBoolean.True;

            default:
                return BaseBoolean.Base;
            }
        }

        /// <summary>
        /// Returns the index of the first case-insensitive match, or -1 for null. Any other value
        /// throws, for example "Value must be one of: project target".
        /// </summary>
        private static int ParseValue(SimpleXmlReader reader, string value, params string[] range)
        {
            if (value != null)
            {
                for (int i = 0; i < range.Length; i++)
                {
                    if (value.Equals(range[i], StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }

                StringBuilder message = new StringBuilder("Value must be one of:");
                for (int i = 0; i < range.Length; i++)
                {
                    message.Append(' ');
                    message.Append(range[i]);
                }
                throw reader.NewException(message.ToString());
            }
            return -1;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return m_Name; }
        }

        public int Index
        {
            get { return m_Index; }
        }

        public TargetMeta BaseMeta
        {
            get { return m_BaseMeta; }
        }

        /// <summary>
        /// Derived from Scope because ReadXml allows Scope only on concrete targets and requires it
        /// there.
        /// </summary>
        public bool IsAbstract
        {
            get { return m_Scope == null; }
        }

        ITargetMeta ITargetMeta.BaseMeta
        {
            get { return m_BaseMeta; }
        }

        public string Directory
        {
            // The directory under the target systems root comes from m_DirectoryName, which may
            // differ from the name after ApplyConfiguration.
            get { return Path.Combine(Constants.Paths.TargetSystemsDirectory, m_DirectoryName); }
        }

        public string SettingsPath
        {
            // Uses the target name, not the configurable directory name.
            get { return "FunctionCharts/Editor/Cfc/" + m_Name; }
        }

        public IPackageContainer PackageContainer
        {
            get { return m_PackageContainer; }
        }

        public string FactoryDlcId
        {
            get { return m_FactoryDlcId; }
        }

        public IReadOnlyCollection<string> ExtensionFactoryDlcIds
        {
            // Exposes the live set behind a read-only interface.
            get { return m_ExtensionFactoryDlcIds; }
        }

        public bool CreatePerTarget
        {
            get { return m_CreatePerTarget; }
        }

        public TargetFeatures Features
        {
            get { return m_Features; }
        }

        public string LoadableObjectType
        {
            get { return m_LoadableObjectType; }
        }

        public string OnlineServiceDlcId
        {
            get { return m_OnlineServiceDlcId; }
        }

        #endregion

        #region Implementation of ITargetMeta

        /// <summary>
        /// A null target is never matched. Otherwise the object's type and core subtype are passed
        /// to the overload below.
        /// </summary>
        public bool IsResponsible(ICoreObject target)
        {
            if (target == null)
            {
                return false;
            }

            IObjectTypeInfo targetTypeInfo = target.GetObjectType();
            string targetSubtype = target.GetCoreAttributes().Subtype;
            return IsResponsible(targetTypeInfo, targetSubtype);
        }

        /// <summary>
        /// Returns true on the first Scope entry that matches, and always false for abstract
        /// targets. Example: an entry with subtype "X" and includeDerived true matches a derived
        /// type with subtype "X", but not the same type with subtype "Y".
        /// </summary>
        public bool IsResponsible(IObjectTypeInfo targetTypeInfo, string targetSubtype)
        {
            if (m_Scope != null)
            {
                foreach (ScopeEntry entry in m_Scope)
                {
                    // A non-empty subtype on the entry must equal the target's subtype exactly.
                    if (!string.IsNullOrEmpty(entry.Subtype) && entry.Subtype != targetSubtype)
                    {
                        continue;
                    }

                    bool matches = entry.Derived
                        ? targetTypeInfo.IsTypeOf(entry.TypeInfo)
                        : targetTypeInfo.Id == entry.TypeInfo.Id;
                    if (matches)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a domain type id to an icon key, returning null for unmapped ids. Ids 6 and 10 both
        /// map to the CFC program icon.
        /// </summary>
        public static string GetTypeIconId(int domainTypeId)
        {
            switch (domainTypeId)
            {
                case 2:
                    return IconTaskInterval;

                case 6:
                case 10:
                    return IconProgramCfc;
                
                case 11:
                    return IconProgramSfc;

                case 7:
                    return IconFunctionBlock;

                case 8:
                    return IconFunction;

                case 21:
                    return IconExternalVariable;

                case 23:
                    return IconIOVariable;

                case 27:
                    return IconVariableMember;

                case 46:
                    return IconSymbolicReference;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Static, so the icon is resolved through the ITargetMeta service of the object itself.
        /// Returns null for null or deleted objects, unmapped types, or objects without that
        /// service.
        /// </summary>
        public static ImageResource GetDefaultObjectIcon(IDomainObject obj)
        {
            if (obj == null || obj.IsDeleted)
            {
                return null;
            }

            string iconId = null;
            int domainTypeId = obj.GetObjectType().Id;
            switch (domainTypeId)
            {
                case 2:
                {
                    // The attribute is cast to bool, which selects the interval or the interrupt
                    // icon.
                    if ((bool) obj.GetAttribute(2001))
                    {
                        iconId = IconTaskInterval;
                    }
                    else
                    {
                        iconId = IconTaskInterrupt;
                    }
                    break;
                }
                case 6:
                {
                    // The linked object's type decides between the SFC and the CFC program icon.
                    IDomainObject program = obj.GetLinkedObject(5504);
                    if (program.IsTypeOf(11))
                    {
                        iconId = IconProgramSfc;
                    }
                    else
                    {
                        iconId = IconProgramCfc;
                    }
                    break;
                }
                case 23:
                    // Variables of kind EN get their own icon; every other kind uses the plain I/O
                    // variable icon.
                    if ((VariableKind)obj.GetAttribute(23) == VariableKind.EN)
                    {
                        iconId = IconIOVariableEn;
                    }
                    else
                    {
                        iconId = IconIOVariable;
                    }
                    break;
                default:
                    iconId = GetTypeIconId(domainTypeId);
                    break;
            }

            if (iconId != null)
            {
                ITargetMeta targetMeta = obj.GetService<ITargetMeta>();
                if (targetMeta != null)
                {
                    return targetMeta.GetImageResource(iconId);
                }
            }

            return null;
        }

        /// <summary>
        /// Falls back to the bare target name when no NameTargetSystem string is found.
        /// </summary>
        public MultiLanguageString GetDisplayName()
        {
            MultiLanguageString result = GetStringResource(NameTargetSystem);
            if (result == null)
            {
                result = new MultiLanguageString(m_Name);
            }
            return result;
        }

        /// <summary>
        /// Looks in this target's Resources first, then recurses into the base. Only the root of
        /// the chain consults SharedResources, and a result that fails ForceValidation yields null.
        /// </summary>
        public MultiLanguageString GetStringResource(string key)
        {
            if (key == null)
            {
                return null;
            }

            string path;
            if (m_Resources != null && m_Resources.TryGetValue(key, out path))
            {
                return new MultiLanguageString(path, m_ResourceAssembly, m_ResourceNamespace);
            }

            if (m_BaseMeta != null)
            {
                return m_BaseMeta.GetStringResource(key);
            }

            MultiLanguageString result = SharedResources.GetString(key);
            if (!result.ForceValidation())
            {
                return null;
            }
            return result;
        }

        /// <summary>
        /// Same lookup order as GetStringResource, but returns null when the shared image is not
        /// valid.
        /// </summary>
        public ImageResource GetImageResource(string key)
        {
            if (key == null)
            {
                return null;
            }

            string path;
            if (m_Resources != null && m_Resources.TryGetValue(key, out path))
            {
                return new ImageResource(m_ResourceAssembly, m_ResourceNamespace, path);
            }

            if (m_BaseMeta != null)
            {
                return m_BaseMeta.GetImageResource(key);
            }

            ImageResource ir = SharedResources.GetImage(key);
            if (!ir.IsValid)
            {
                return null;
            }
            return ir;
        }

        /// <summary>
        /// Looks for the file in this target's subdirectory through the packaging service, then
        /// asks the base chain. Returns null if no target in the chain has the file.
        /// </summary>
        public Stream OpenFile(string subDirectory, string file)
        {
            string dir = Path.Combine(Directory, subDirectory);
            if (System.IO.Directory.Exists(dir))
            {
                // The using block disposes the packaging service when the block is left, including
                // the path that returns the stream.
                using (IPackagingService packagingService = PackagingAccess.Open(dir))
                {
                    if (packagingService.Exists(file))
                    {
                        return packagingService.OpenStream(file);
                    }
                }
            }

            if (m_BaseMeta != null)
            {
                return m_BaseMeta.OpenFile(subDirectory, file);
            }
            return null;
        }

        /// <summary>
        /// The file set keeps this instance so that it can search this target and its bases.
        /// </summary>
        public ITargetFileSet GetFileSet(string subDirectory, string filter)
        {
            return new TargetFileSet(this, subDirectory, filter);
        }

        /// <summary>
        /// A settings service already registered in the resolver wins. Otherwise the loaded
        /// settings service is wrapped in an adapter bound to this target.
        /// </summary>
        public ICustomSettingsService GetSettingsService(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            ICustomSettingsService service;
            if (workingContext.DlcResolver.TryGet(out service))
            {
                return service;
            }
            return new SettingsServiceAdapter(this, Tools.LoadSettingsService(workingContext));
        }

        #endregion

        #region Implementation details

        /// <summary>
        /// One parsed Target element of the Scope, never changed after construction.
        /// </summary>
        private sealed class ScopeEntry
        {
            public readonly IObjectTypeInfo TypeInfo;
            public readonly string Subtype;
            public readonly bool Derived;

            public ScopeEntry(IObjectTypeInfo typeInfo, string subtype, bool derived)
            {
                TypeInfo = typeInfo;
                Subtype = subtype;
                Derived = derived;
            }
        }

        /// <summary>
        /// Set once in the constructor and exposed unchanged through Index.
        /// </summary>
        private int m_Index;

        private string m_Name;
        private TargetMeta m_BaseMeta;
        /// <summary>
        /// Null for abstract targets; for concrete targets it holds at least one entry.
        /// </summary>
        private List<ScopeEntry> m_Scope;
        private IPackageContainer m_PackageContainer;
        private string m_FactoryDlcId;
        private HashSet<string> m_ExtensionFactoryDlcIds;
        private bool m_CreatePerTarget;
        /// <summary>
        /// Holds the features enabled by this target, ORed with the unsuppressed base features;
        /// ApplyConfiguration can replace it.
        /// </summary>
        private TargetFeatures m_Features;
        private string m_LoadableObjectType;
        private string m_OnlineServiceDlcId;

        private string m_DirectoryName;

        private string m_ResourceAssembly;
        private string m_ResourceNamespace;
        /// <summary>
        /// Maps resource keys to ids inside m_ResourceAssembly and m_ResourceNamespace, and stays
        /// null when no Resource elements were read.
        /// </summary>
        private Dictionary<string, string> m_Resources;
        
        #endregion
    }
}
