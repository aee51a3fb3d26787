/*
 * Holds the MicroObject metamodel: packages, object types indexed by ID and by full name, and host
 * types keyed by core type ID, all built from XML definition files. Loading follows a fixed order.
 * AddRootTypes creates the two built-in root types. LoadFile then reads each file and hands every
 * Package element to PackageInfo.Load, and those loaders register their results through
 * AddPackage, AddObjectType and AddHostType. Cross-references are queued as delegates on one
 * shared LoadContext and run by its Finish after all files are read; only then does FinishTypes
 * let each type complete itself. LoadContext also carries the current reader, name and number
 * validation, and string and value sharing for the whole load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Collections;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.MicroFrame.CoreModel;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using SimpleXmlReader = Siemens.Automation.MicroFrame.Util.SimpleXmlReader;

using MetaTypeId = Siemens.Automation.ObjectFrame.Meta.TypeId;
using Action = System.Action;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// The metamodel of MicroObjects, loaded from XML definition files.
    /// </summary>
    internal sealed class MetaInfo : IMicroMetaInfo
    {
        /// <summary>
        /// Upper limit for the simple names checked by ParseName. Qualified names checked by
        /// ParseQualifiedName may be up to MaxQualifiedNameLength characters.
        /// </summary>
        public const int MaxNameLength = 64;
        public const int MaxQualifiedNameLength = 256;

        /// <summary>
        /// Inclusive range that relation loading passes to ParseInteger for IDs, so 0 or 65536 is
        /// rejected with a reader error.
        /// </summary>
        public const int MinElementId = 1;
        public const int MaxElementId = 65535;

        public const string RootTypeNamespace = "Siemens.Automation.MicroFrame";
        public const string MicroRootTypeName = "MicroObject";
        public const string CoreRootTypeName = "CoreObject";

        public const string ParentRelationName = "Parent";

        /// <summary>
        /// Both root type IDs are negative. ParseInteger with MinElementId and ParseHexInteger
        /// reject anything below 1, so no ID parsed by them can equal these.
        /// </summary>
        public const int MicroRootTypeId = -1;
        public const int CoreRootTypeId = -2;

        /// <summary>
        /// Every relation built by RelationInfo.MakeParentRelation gets this ID together with the
        /// name ParentRelationName.
        /// </summary>
        public const int ParentRelationId = -1;


        public const string MicroModelURI = "http://www.siemens.com/Automation/2014/01/MicroFrame/Model";
        public const string XmlSchemaURI = "http://www.w3.org/2001/XMLSchema";
        public const string PlatformURI = "http://www.siemens.com/Automation/2004/03/pebase";

        /// <summary>
        /// Used twice: as the subdirectory searched under the platform meta directory, and as the
        /// required root element name of every definition file.
        /// </summary>
        public const string MetaDirName = "MicroModel";


        private MicroContext m_Context;

        private IMetaInfo m_CoreMeta;
        /// <summary>
        /// Attribute sets looked up once in the core metamodel by the full type names of
        /// IAttributes and IRelations.
        /// </summary>
        private IAttributeSetInfo m_AttributeDataInfo;
        private IAttributeSetInfo m_RelationDataInfo;
        /// <summary>
        /// Registries filled while loading. Add on these maps throws ArgumentException for a
        /// repeated key, which the Add* methods below turn into reader errors.
        /// </summary>
        private PEDictionary<string, PackageInfo> m_Packages;
        private PEDictionary<MicroTypeId, TypeInfo> m_ObjectTypesById;
        private PEDictionary<string, TypeInfo> m_ObjectTypesByName;
        private PEDictionary<MetaTypeId, HostTypeInfo> m_HostTypes;


        /// <summary>
        /// Only the two attribute sets are resolved here. The registries stay empty until Load or
        /// the Add* methods fill them.
        /// </summary>
        public MetaInfo(MicroContext context, IMetaInfo coreMeta)
        {
            m_Context = context;
            m_CoreMeta = coreMeta;

            m_AttributeDataInfo = coreMeta.GetAttributeSet(typeof(IAttributes).FullName);
            m_RelationDataInfo = coreMeta.GetAttributeSet(typeof(IRelations).FullName);
            m_Packages = new PEDictionary<string, PackageInfo>();
            m_ObjectTypesById = new PEDictionary<MicroTypeId, TypeInfo>();
            m_ObjectTypesByName = new PEDictionary<string, TypeInfo>();
            m_HostTypes = new PEDictionary<MetaTypeId, HostTypeInfo>();
        }


        public override string ToString()
        {
            return "MicroMetaInfo";
        }


        // Helpers

        public MicroContext Context
        {
            get { return m_Context; }
        }


        public IMetaInfo CoreMeta
        {
            get { return m_CoreMeta; }
        }


        public ICollection<PackageInfo> Packages
        {
            get { return m_Packages.Values; }
        }


        public IAttributeSetInfo AttributeDataInfo
        {
            get { return m_AttributeDataInfo; }
        }


        public IAttributeSetInfo RelationDataInfo
        {
            get { return m_RelationDataInfo; }
        }


        public PackageInfo GetPackage(string fullName)
        {
            return Tools.GetValue(m_Packages, fullName);
        }


        public TypeInfo GetObjectType(MicroTypeId id)
        {
            return Tools.GetValue(m_ObjectTypesById, id);
        }


        public TypeInfo GetObjectType(string fullName)
        {
            return Tools.GetValue(m_ObjectTypesByName, fullName);
        }


        public HostTypeInfo GetHostType(MetaTypeId hostTypeId)
        {
            return Tools.GetValue(m_HostTypes, hostTypeId);
        }


        /// <summary>
        /// Unlike GetObjectType, a null lookup result is treated as an error here and reported as
        /// ArgumentException naming the ID.
        /// </summary>
        public TypeInfo ResolveObjectTypeId(MicroTypeId id)
        {
            TypeInfo t = Tools.GetValue(m_ObjectTypesById, id);
            if (t == null)
                throw new ArgumentException(string.Format("Unknown MicroObject type ID '{0}'", id));

            return t;
        }


        /// <summary>
        /// Reads every *.xml file from the MicroModel subdirectory of the platform meta directory
        /// through the packaging service. AddRootTypes runs before any file, and binders later look
        /// up the root type IDs through GetObjectType.
        /// </summary>
        public void Load()
        {
            AddRootTypes();

            LoadContext context = new LoadContext();

            string platformDir = PlatformEnvironment.MetaDirectory;
            string modelDir = Path.Combine(platformDir, MetaDirName);
            // Each file stream is disposed after its file is loaded; the packaging service is
            // disposed after the loop. The same LoadContext spans all files, so binders from every
            // file run together in Finish.
            using (IPackagingService ps = PackagingAccess.Open(modelDir))
            {
                foreach (string fileName in ps.GetFiles("*.xml"))
                {
                    using (Stream stream = ps.OpenStream(fileName))
                        LoadFile(context, stream, fileName);
                }
            }

            // Establish and check explicit references
            context.Finish();

            // Implicit relations of new types can only be created after all referenced types are loaded
            FinishTypes();
        }


        /// <summary>
        /// Same sequence as Load(), but the files are opened directly from the file system in the
        /// order given. If a file cannot be opened, FileStream throws and no later file is read.
        /// </summary>
        public void Load(IEnumerable<string> fileNames)
        {
            AddRootTypes();

            LoadContext context = new LoadContext();

            foreach (string fileName in fileNames)
            {
                using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    LoadFile(context, stream, fileName);
            }

            // Establish and check explicit references
            context.Finish();

            // Implicit relations of new types can only be created after all referenced types are loaded
            FinishTypes();
        }


        /// <summary>
        /// Calls Finish on each type registered by ID. It has to follow LoadContext.Finish, because
        /// implicit relations need every referenced type already bound.
        /// </summary>
        public void FinishTypes()
        {
            foreach (TypeInfo type in m_ObjectTypesById.Values)
                type.Finish();
        }


        /// <summary>
        /// Builds the MicroObject root, whose Parent relation targets itself and has no core
        /// relation. It also builds the CoreObject root as a HostTypeInfo wrapping the core
        /// CoreObject type, whose Parent relation is tied to the core Parent relation. Neither
        /// belongs to a package, and both use RootTypeNamespace.
        /// </summary>
        private void AddRootTypes()
        {
            TypeInfo[] emptyTypes = new TypeInfo[0];

            IObjectTypeInfo coreObjectType = m_CoreMeta.GetObjectType(CoreObject.TypeId);
            IRelationInfo coreObjectParentRelation = m_CoreMeta.GetRelation(CoreObject.Parent);

            TypeInfo rootType = new TypeInfo(this, null, RootTypeNamespace);
            rootType.MakeRootType(MicroRootTypeName, new MicroTypeId(MicroRootTypeId), emptyTypes);
            RelationInfo rootParentRelation = new RelationInfo(rootType);
            rootParentRelation.MakeParentRelation(rootType, null);

            TypeInfo coreRootType = new HostTypeInfo(this, null, RootTypeNamespace, false, coreObjectType);
            coreRootType.MakeRootType(CoreRootTypeName, new MicroTypeId(CoreRootTypeId), emptyTypes);
            RelationInfo coreRootParentRelation = new RelationInfo(coreRootType);
            coreRootParentRelation.MakeParentRelation(coreRootType, coreObjectParentRelation);
        }


        /// <summary>
        /// Needs context.Reader to be set, as LoadFile does, so the error for a repeated package
        /// name points into the file being read.
        /// </summary>
        public void AddPackage(PackageInfo package, LoadContext context)
        {
            try
            {
                m_Packages.Add(package.FullName, package);
            }
            catch (ArgumentException)
            {
                throw context.Reader.NewException(string.Format("Package '{0}' is defined more than once", package.FullName));
            }
        }


        /// <summary>
        /// ID and full name are checked separately so the message says which of the two repeats.
        /// </summary>
        public void AddObjectType(TypeInfo objectType, LoadContext context)
        {
            try
            {
                m_ObjectTypesById.Add(objectType.Id, objectType);
            }
            catch (ArgumentException)
            {
                throw context.Reader.NewException(string.Format("Type ID '{0}' is defined more than once", objectType.Id));
            }

            try
            {
                m_ObjectTypesByName.Add(objectType.FullName, objectType);
            }
            catch (ArgumentException)
            {
                throw context.Reader.NewException(string.Format("Type '{0}' is defined more than once", objectType.FullName));
            }
        }


        /// <summary>
        /// Keyed by the core type's ID, so a core type can be mapped by at most one host type
        /// definition.
        /// </summary>
        public void AddHostType(IObjectTypeInfo coreTypeInfo, HostTypeInfo hostType, LoadContext context)
        {
            try
            {
                m_HostTypes.Add(coreTypeInfo.Id, hostType);
            }
            catch (ArgumentException)
            {
                throw context.Reader.NewException(string.Format("CoreObject type '{0}' is referenced by multiple type definitions", coreTypeInfo.FullName));
            }
        }


        /// <summary>
        /// Exposes the stored values typed as the public interface through InterfaceCollection.
        /// </summary>
        ICollection<IMicroPackageInfo> IMicroMetaInfo.GetPackages()
        {
            return new InterfaceCollection<IMicroPackageInfo, PackageInfo>(m_Packages.Values);
        }


        ICollection<IMicroTypeInfo> IMicroMetaInfo.GetObjectTypes()
        {
            return new InterfaceCollection<IMicroTypeInfo, TypeInfo>(m_ObjectTypesById.Values);
        }


        IMicroPackageInfo IMicroMetaInfo.GetPackage(string fullName)
        {
            return Tools.GetValue(m_Packages, fullName);
        }


        IMicroTypeInfo IMicroMetaInfo.GetObjectType(MicroTypeId id)
        {
            return Tools.GetValue(m_ObjectTypesById, id);
        }


        IMicroTypeInfo IMicroMetaInfo.GetObjectType(string fullName)
        {
            return Tools.GetValue(m_ObjectTypesByName, fullName);
        }


        IHostTypeInfo IMicroMetaInfo.GetHostType(MetaTypeId hostTypeId)
        {
            return Tools.GetValue(m_HostTypes, hostTypeId);
        }


        /// <summary>
        /// Sets context.Reader for the length of one file, so every parse helper and Add* error
        /// refers to this file. The file must have a MicroModel root element, and every child of it
        /// must be a Package element; any other element throws.
        /// </summary>
        private void LoadFile(LoadContext context, Stream stream, string name)
        {
            using (SimpleXmlReader reader = new SimpleXmlReader(stream, name))
            {
                context.Reader = reader;
                reader.ReadRequiredElement(MetaDirName, false);

                reader.EnterElement();  // <MicroModel>
                while (reader.ReadNextElement())
                {
                    string name0 = reader.Name;
                    if (name0 == "Package")
                    {
                        PackageInfo pi = new PackageInfo(this);
                        pi.Load(context);
                    }
                    else
                        throw reader.NewUnexpectedElementException();
                }
                reader.LeaveElement();  // </MicroModel>

                // Clears the reader so that binders run later by Finish do not use a reader for a
                // file that is already disposed.
                context.Reader = null;
            }
        }


        // Shared Helper Objects

        /// <summary>
        /// The state of loading a Micro metamodel from a set of XML files.
        /// </summary>
        public sealed class LoadContext
        {
            private SimpleXmlReader m_Reader;
            /// <summary>
            /// Multicast delegate that collects deferred binding steps. It is null when nothing is
            /// pending.
            /// </summary>
            private Action m_Binders;
            private Regex m_RegexName;
            private Regex m_RegexQName;
            private PESharedStringTable m_SharedStrings;
            private Dictionary<object, object> m_SharedValues;


            public LoadContext()
            {
                // ASCII identifier: a letter or underscore, then letters, digits or underscores.
                // "_Item2" matches, "2Item" and "Item-2" do not.
                m_RegexName = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$", RegexOptions.CultureInvariant);
                // Dot-separated identifiers. "A.B_c" matches; "A..B", "A." and ".A" do not.
                m_RegexQName = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(?:\.[A-Za-z_][A-Za-z0-9_]*)*$", RegexOptions.CultureInvariant);
                // These numbers are only starting capacities; both tables grow as needed.
                m_SharedStrings = new PESharedStringTable(200);
                m_SharedValues = new Dictionary<object, object>(50);
            }


            /// <summary>
            /// The XML reader for the current file.
            /// </summary>
            public SimpleXmlReader Reader
            {
                get { return m_Reader; }
                set { m_Reader = value; }
            }


            /// <summary>
            /// Adds a action delegate that is executed after creation of all metadata objects
            /// and prior to assigning them to their host objects (<see cref="Finish()"/>).
            /// </summary>
            public void Bind(Action binder)
            {
                // Delegate combination keeps registration order, so binders run in the order they
                // were added.
                m_Binders += binder;
            }


            /// <summary>
            /// Executes all registered action delegates.
            /// </summary>
            public void Finish()
            {
                // Each round takes a snapshot of the pending delegates and clears the field before
                // invoking them. A binder that calls Bind, as RelationInfo does for inverse
                // checks, therefore queues a new round that runs after the whole current round has
                // finished. The loop ends when a round registers nothing. An exception from one
                // binder stops the rest of that multicast invocation.
                while (m_Binders != null)
                {
                    var binders = m_Binders;
                    m_Binders = null;
                    binders();
                }
            }


            /// <summary>
            /// Replaces a string by a shared instance with the same content.
            /// </summary>
            public string ShareString(string text)
            {
                return m_SharedStrings.ShareString(text);
            }


            /// <summary>
            /// Replaces an object (value) by a shared instance that is equal using <see cref="object.Equals(object)"/>.
            /// If no equal value has been created yet, the current instance is stored and returned.
            /// </summary>
            public object ShareValue(object value)
            {
                // Null is returned as is, because Dictionary does not accept a null key.
                if (value == null)
                    return null;

                object instance;
                // Lookup uses Equals and GetHashCode. The first instance seen is stored as both
                // key and value, and every later equal value is replaced by that first instance.
                if (m_SharedValues.TryGetValue(value, out instance))
                    return instance;

                m_SharedValues.Add(value, value);
                return value;
            }


            /// <summary>
            /// Checks whether a name is qualified and returns the qualified version.
            /// </summary>
            public static string QualifyName(string name, string namespc)
            {
                // Null yields null. The name is not validated here.
                if (name == null)
                    return null;

                // A dot after the first character counts as already qualified. "Device" with
                // namespace "A.B" gives "A.B.Device", and "X.Y" is returned unchanged. ".X" has
                // its dot at position 0, so it is prefixed and gives "A.B..X".
                int pos = name.IndexOf('.');
                if (pos > 0)
                    return name;

                return namespc + "." + name;
            }


            /// <summary>
            /// Parses and checks a micro object model identifier.
            /// Shares the result.
            /// </summary>
            /// <param name="text">The name to be checked.</param>
            /// <param name="description">Error message prefix.</param>
            /// <returns>The shared string.</returns>
            public string ParseName(string text, string description)
            {
                // Null, more than 64 characters, or a failed pattern all throw. The message starts
                // with the description, for example "name: Syntax error or too long".
                if (text != null && text.Length <= MaxNameLength && m_RegexName.IsMatch(text))
                    return ShareString(text);
                else
                    throw m_Reader.NewException(string.Format("{0}: Syntax error or too long", description));
            }


            /// <summary>
            /// Parses and checks a qualified micro object model identifier.
            /// </summary>
            /// <param name="text">The name to be checked.</param>
            /// <param name="description">Error message prefix.</param>
            /// <returns>The shared string.</returns>
            public string ParseQualifiedName(string text, string description)
            {
                if (text != null && text.Length <= MaxQualifiedNameLength && m_RegexQName.IsMatch(text))
                    return ShareString(text);
                else
                    throw m_Reader.NewException(string.Format("{0}: Syntax error or too long", description));
            }


            /// <summary>
            /// Checks a boolean value.
            /// </summary>
            /// <param name="text">The Text to be checked.</param>
            /// <param name="description">Error message prefix.</param>
            /// <param name="defaultValue">The value returned for <c>null</c>.</param>
            /// <returns>The boolean value.</returns>
            public bool ParseBoolean(string text, string description, bool defaultValue)
            {
                // Only the exact strings "0", "false", "1" and "true" are accepted, so "True" or
                // "yes" throws.
                if (text == null)
                    return defaultValue;

                switch (text)
                {
                    case "0":
                    case "false":
                        return false;
                    case "1":
                    case "true":
                        return true;
                    default:
                        throw m_Reader.NewException(string.Format("{0}: Boolean value expected", description));
                }
            }


            /// <summary>
            /// Checks a decimal integer value.
            /// </summary>
            /// <param name="text">The Text to be checked.</param>
            /// <param name="min">The minimum value.</param>
            /// <param name="max">The maximum value.</param>
            /// <param name="description">Error message prefix.</param>
            /// <returns>The numeric value.</returns>
            public int ParseInteger(string text, int min, int max, string description)
            {
                int value;
                // NumberStyles.None allows no sign, whitespace or separators, so "-1", "+5" and "
                // 5" fail, as do null and values beyond int. With min 1 and max 65535, "70000"
                // parses but is out of range and throws.
                if (!int.TryParse(text, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out value)
                    || value < min || value > max)
                    throw m_Reader.NewException(string.Format("{0}: Integer value {1}..{2} expected", description, min, max));

                return value;
            }


            /// <summary>
            /// Checks a hex integer value.
            /// </summary>
            /// <param name="text">The Text to be checked.</param>
            /// <param name="description">Error message prefix.</param>
            /// <returns>The numeric value.</returns>
            public int ParseHexInteger(string text, string description)
            {
                int value;
                // Requires a lowercase "0x" prefix, and the rest is parsed as hex. "0x10" gives
                // 16. "0x0" is rejected by value <= 0. A value with the high bit set, such as
                // "0xFFFFFFFF", parses as -1 and is rejected too, which keeps the result within
                // 1..0x7FFFFFFF.
                if (text == null || !text.StartsWith("0x", StringComparison.Ordinal)
                    || !int.TryParse(text.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out value)
                    || value <= 0)
                    throw m_Reader.NewException(string.Format("{0}: Hexadecimal value 0x00000001..0x7FFFFFFF expected", description));

                return value;
            }
        }
    }
}
