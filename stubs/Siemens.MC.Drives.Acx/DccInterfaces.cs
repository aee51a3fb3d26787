// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces (parameters, descriptions, data types, services the DCC parts use).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces
{
    /// <summary>Number, index or bit of a drive parameter.</summary>
    public interface IDccParameterIdentifier
    {
        ushort ParameterNumber { get; }
    }

    /// <summary>Identifies a drive parameter: number, array index or bit, and header kind.</summary>
    public struct DccParameterIdentifier : IDccParameterIdentifier, IEquatable<DccParameterIdentifier>
    {
        public enum HeaderType
        {
            None,
            NoHeader,
            No_Header,
            Standard,
            ArrayHeader,
            BitfieldHeader,
            HDR,
            B,
            DCC,
            Local,
            ExtendedConstant,
            ParameterNumberfileIndex,
            PreferBase,
        }

        private readonly bool m_HasIndex;
        private readonly bool m_HasBitNumber;

        public DccParameterIdentifier(int parameterNumber)
            : this(parameterNumber, HeaderType.None)
        {
        }

        public DccParameterIdentifier(int parameterNumber, HeaderType headerType)
        {
            ParameterNumber = checked((ushort)parameterNumber);
            ParameterIndex = 0;
            BitNumber = 0;
            Header = headerType;
            m_HasIndex = false;
            m_HasBitNumber = false;
        }

        public DccParameterIdentifier(ushort parameterNumber, ushort parameterIndex)
            : this(parameterNumber, parameterIndex, HeaderType.None)
        {
        }

        public DccParameterIdentifier(ushort parameterNumber, ushort parameterIndex, HeaderType headerType)
        {
            ParameterNumber = parameterNumber;
            ParameterIndex = parameterIndex;
            BitNumber = 0;
            Header = headerType;
            m_HasIndex = true;
            m_HasBitNumber = false;
        }

        public DccParameterIdentifier(ushort parameterNumber, byte bitNumber)
        {
            ParameterNumber = parameterNumber;
            ParameterIndex = 0;
            BitNumber = bitNumber;
            Header = HeaderType.None;
            m_HasIndex = false;
            m_HasBitNumber = true;
        }

        public ushort ParameterNumber { get; }

        public ushort ParameterIndex { get; }

        public byte BitNumber { get; }

        public HeaderType Header { get; }

        /// <summary>The header kind, as the export writes it.</summary>
        public HeaderType Level => Header;

        public bool HasIndex => m_HasIndex;

        public bool HasBitNumber => m_HasBitNumber;

        public bool IsBit => m_HasBitNumber;

        public bool IsArrayHeader => Header == HeaderType.ArrayHeader;

        public bool IsBitfieldHeader => Header == HeaderType.BitfieldHeader;

        public bool IsHeader => IsArrayHeader || IsBitfieldHeader || Header == HeaderType.HDR || Header == HeaderType.B;

        public bool Equals(DccParameterIdentifier other)
        {
            return ParameterNumber == other.ParameterNumber && ParameterIndex == other.ParameterIndex && BitNumber == other.BitNumber
                && Header == other.Header && m_HasIndex == other.m_HasIndex && m_HasBitNumber == other.m_HasBitNumber;
        }

        public override bool Equals(object obj)
        {
            return obj is DccParameterIdentifier other && Equals(other);
        }

        public override int GetHashCode()
        {
            return (ParameterNumber << 16) ^ (ParameterIndex << 4) ^ (BitNumber << 1) ^ (int)Header;
        }

        public static bool operator ==(DccParameterIdentifier left, DccParameterIdentifier right) => left.Equals(right);

        public static bool operator !=(DccParameterIdentifier left, DccParameterIdentifier right) => !left.Equals(right);

        public override string ToString()
        {
            string text = "p" + ParameterNumber.ToString(CultureInfo.InvariantCulture);
            if (m_HasIndex)
            {
                text += "[" + ParameterIndex.ToString(CultureInfo.InvariantCulture) + "]";
            }

            if (m_HasBitNumber)
            {
                text += "." + BitNumber.ToString(CultureInfo.InvariantCulture);
            }

            return text;
        }
    }

    /// <summary>Description of a drive parameter.</summary>
    public interface IDccParameterDescription : IDccParameterIdentifier
    {
        DccParameterIdentifier DccParameterIdentifier { get; }

        string Name { get; }

        string ParameterDescription { get; }

        acxdatatype AcxType { get; }

        object DefaultValue { get; }

        object Minimum { get; }

        object Maximum { get; }

        bool IsBicoSink { get; }

        bool IsBicoSource { get; }

        string UnitDescription { get; }

        bool TRACEABLE { get; }

        bool CONNECTABLE_INT_AS_FLOAT { get; }

        Dictionary<int, string> EnumValueStrings { get; }
    }

    /// <summary>A drive parameter with its value.</summary>
    public interface IDccParameter
    {
        DccParameterIdentifier DccParameterIdentifier { get; }

        IDccParameterDescription DccParameterDescription { get; }

        object Value { get; }

        object DefaultValue { get; }

        bool IsFlagSet(DccParameterInstanceFlags flag);
    }

    [Flags]
    public enum DccParameterInstanceFlags
    {
        None = 0,
        ReadError = 1,
    }

    /// <summary>Data types of drive parameters.</summary>
    public enum acxdatatype
    {
        UNDEF,
        ACX_DATA_UNKNOWN,
        ACX_DATA_BOOL,
        ACX_DATA_SINT,
        ACX_DATA_INT,
        ACX_DATA_DINT,
        ACX_DATA_USINT,
        ACX_DATA_UINT,
        ACX_DATA_UDINT,
        ACX_DATA_REAL,
        ACX_INT,
        ACX_REAL,
        ACX_DCC_BOOL = ACX_DATA_BOOL,
        ACX_DCC_INT16 = ACX_DATA_INT,
        ACX_DCC_INT32 = ACX_DATA_DINT,
        ACX_DCC_UINT16 = ACX_DATA_UINT,
        ACX_DCC_UINT32 = ACX_DATA_UDINT,
        ACX_DCC_DOUBLE = ACX_DATA_REAL,
        ACX_DCC_WORD32A,
        ACX_DCC_CONNECTOR,
        boolean,
        text,
        u16,
    }

    /// <summary>Display formats of drive parameters.</summary>
    public enum acxdisplaytype
    {
        ACX_DEC,
        ACX_DISPLAY_DEC,
        ACX_DISPLAY_HEX,
    }

    /// <summary>Which signals a BICO sink accepts.</summary>
    public enum BicoInputType
    {
        Unknown,
        None,
        NotABico,
        Bool,
        Integer,
        Analog,
        Connector,
        OnlyCtrlWordBitsStatusWordBits,
    }

    /// <summary>Which signals a parameter offers as a BICO source.</summary>
    public enum BicoOutputFlags
    {
        None,
        No,
        NoOutput,
    }

    /// <summary>How a parameter change is announced.</summary>
    public enum NotificationMode
    {
        Default,
        Immediate,
        NotifyAll,
        Silent,
        SilentMode,
        NoNotification,
        IgnoreNotification,
    }

    /// <summary>Why the parameter structure of a drive object changed.</summary>
    public enum DccAcxChangedReason
    {
        New,
        ParameterCreated,
        ParameterDeleted,
        ParameterDataType,
        ParameterDefaultValue,
    }

    /// <summary>Node identifications of the control units the charts may run on.</summary>
    public enum NodeIdentification : ushort
    {
        CU310_2DP = 73,
        CU310_2PN = 74,
        // the code names no number for these three
        CU310_2DP_PN = 3,
        CU310_2DP_PN2_2 = 4,
        PAC_Chart = 5,
    }

    public enum TraceablePinProviderErrorLevel
    {
        Ok,
        InvalidChartServicePackage,
        ChartInstanceDoesNotMatch,
    }

    /// <summary>Firmware or format version: major.minor.service pack.hotfix.</summary>
    public struct DccVersion : IComparable<DccVersion>, IEquatable<DccVersion>
    {
        public DccVersion(int major, int minor, int servicePack, int hotfix)
        {
            Major = major;
            Minor = minor;
            ServicePack = servicePack;
            Hotfix = hotfix;
        }

        public int Major { get; }

        public int Minor { get; }

        public int ServicePack { get; }

        public int Hotfix { get; }

        public int CompareTo(DccVersion other)
        {
            int result = Major.CompareTo(other.Major);
            if (result == 0)
            {
                result = Minor.CompareTo(other.Minor);
            }

            if (result == 0)
            {
                result = ServicePack.CompareTo(other.ServicePack);
            }

            return result == 0 ? Hotfix.CompareTo(other.Hotfix) : result;
        }

        public bool Equals(DccVersion other) => CompareTo(other) == 0;

        public override bool Equals(object obj) => obj is DccVersion other && Equals(other);

        public override int GetHashCode() => (Major << 24) ^ (Minor << 16) ^ (ServicePack << 8) ^ Hotfix;

        public static bool operator ==(DccVersion left, DccVersion right) => left.Equals(right);

        public static bool operator !=(DccVersion left, DccVersion right) => !left.Equals(right);

        public static bool operator <(DccVersion left, DccVersion right) => left.CompareTo(right) < 0;

        public static bool operator >(DccVersion left, DccVersion right) => left.CompareTo(right) > 0;

        public static bool operator <=(DccVersion left, DccVersion right) => left.CompareTo(right) <= 0;

        public static bool operator >=(DccVersion left, DccVersion right) => left.CompareTo(right) >= 0;

        public override string ToString() => $"{Major}.{Minor}.{ServicePack}.{Hotfix}";
    }

    /// <summary>Objects attached weakly to keys (e.g. per drive object); the value lives as long as its key.</summary>
    public class DccConditionalWeakTableHelper<TKey, TValue>
        where TKey : class
        where TValue : class
    {
        private readonly ConditionalWeakTable<TKey, TValue> m_Table = new ConditionalWeakTable<TKey, TValue>();

        /// <summary>The value of the key; a new one is built (and then prepared, if asked) when the key has none.</summary>
        public TValue GetOrCreateObject(TKey key, Func<TValue> buildFunc, Action<TValue> prepareFunc = null)
        {
            lock (m_Table)
            {
                if (!m_Table.TryGetValue(key, out TValue value))
                {
                    value = buildFunc();
                    m_Table.Add(key, value);
                    prepareFunc?.Invoke(value);
                }

                return value;
            }
        }

        public bool TryGetObject(TKey key, out TValue value)
        {
            lock (m_Table)
            {
                return m_Table.TryGetValue(key, out value);
            }
        }

        public bool Remove(TKey key)
        {
            lock (m_Table)
            {
                return m_Table.Remove(key);
            }
        }
    }

    /// <summary>Array parameters: per index a text and a default value.</summary>
    public class DccArrayParamProperties
    {
        private readonly IList<string> m_Texts;
        private readonly IList<object> m_DefaultValues;

        public DccArrayParamProperties(IList<string> indexTexts, IList<object> indexDefaultValues)
        {
            m_Texts = indexTexts ?? new List<string>();
            m_DefaultValues = indexDefaultValues ?? new List<object>();
        }

        public int StaticArraySize => Math.Max(m_Texts.Count, m_DefaultValues.Count);

        public string GetIndexText(int index) => index < m_Texts.Count ? m_Texts[index] : null;

        public object GetIndexDefaultValue(int index) => index < m_DefaultValues.Count ? m_DefaultValues[index] : null;
    }

    /// <summary>Description of a DCC parameter (the chart's own parameter, in the drive's terms).</summary>
    public class DccParameterDescriptionHolder : IDccParameterDescription
    {
        public DccParameterDescriptionHolder(ushort parameterNumber, string parameterText, acxdatatype dataType, acxdisplaytype displayType, sbyte decimalPlaces,
            bool isInput, BicoInputType bicoInputType, BicoOutputFlags bicoOutputFlags, object defaultValue, object minValue, object maxValue, uint? usedBitsMask)
        {
            ParameterNumber = parameterNumber;
            ParameterText = parameterText;
            DataType = dataType;
            DisplayType = displayType;
            DecimalPlaces = decimalPlaces;
            IsInput = isInput;
            BicoInputType = bicoInputType;
            BicoOutputFlags = bicoOutputFlags;
            DefaultValue = defaultValue;
            MinValue = minValue;
            MaxValue = maxValue;
            UsedBitsMask = usedBitsMask;
        }

        public ushort ParameterNumber { get; }

        public string ParameterText { get; set; }

        public acxdatatype DataType { get; }

        public acxdisplaytype DisplayType { get; }

        public sbyte DecimalPlaces { get; }

        public bool IsInput { get; }

        public BicoInputType BicoInputType { get; }

        public BicoOutputFlags BicoOutputFlags { get; }

        public object DefaultValue { get; set; }

        public object MinValue { get; }

        public object MaxValue { get; }

        public uint? UsedBitsMask { get; }

        public string UnitText { get; set; }

        public bool Tracable { get; set; }

        public byte DriveAccessLevel { get; set; }

        public DccArrayParamProperties ArrayProperties { get; set; }

        public Dictionary<int, string> EnumValuesAndTexts { get; set; }

        DccParameterIdentifier IDccParameterDescription.DccParameterIdentifier => new DccParameterIdentifier(ParameterNumber);

        string IDccParameterDescription.Name => ParameterText;

        string IDccParameterDescription.ParameterDescription => ParameterText;

        acxdatatype IDccParameterDescription.AcxType => DataType;

        object IDccParameterDescription.Minimum => MinValue;

        object IDccParameterDescription.Maximum => MaxValue;

        bool IDccParameterDescription.IsBicoSink => IsInput && BicoInputType != BicoInputType.None && BicoInputType != BicoInputType.NotABico && BicoInputType != BicoInputType.Unknown;

        bool IDccParameterDescription.IsBicoSource => !IsInput && BicoOutputFlags != BicoOutputFlags.No && BicoOutputFlags != BicoOutputFlags.NoOutput;

        string IDccParameterDescription.UnitDescription => UnitText;

        bool IDccParameterDescription.TRACEABLE => Tracable;

        bool IDccParameterDescription.CONNECTABLE_INT_AS_FLOAT => false;

        Dictionary<int, string> IDccParameterDescription.EnumValueStrings => EnumValuesAndTexts;
    }

    /// <summary>Creates parameter descriptions in the drive's terms.</summary>
    public class ParameterDescriptionFactory
    {
        public DccParameterDescriptionHolder CreateDccParameterDescriptionHolder(ushort parameterNumber, string description, acxdatatype acxDataType,
            acxdisplaytype acxDisplayType, sbyte acxDecimalPlaces, bool isBico, bool isInput, object defaultValue, object minValue, object maxValue,
            uint? usedBitsMask, string unitDescription)
        {
            BicoInputType inputType = isBico && isInput ? BicoInputTypeOf(acxDataType) : BicoInputType.None;
            BicoOutputFlags outputFlags = isBico && !isInput ? BicoOutputFlags.None : BicoOutputFlags.No;
            return new DccParameterDescriptionHolder(parameterNumber, description, acxDataType, acxDisplayType, acxDecimalPlaces, isInput, inputType, outputFlags,
                defaultValue, minValue, maxValue, usedBitsMask)
            {
                UnitText = unitDescription,
            };
        }

        public DccParameterDescriptionHolder CreateDccParameterDescriptionHolder(ushort parameterNumber, string description, acxdatatype acxDataType,
            acxdisplaytype acxDisplayType, sbyte acxDecimalPlaces, bool isInput, BicoInputType bicoInputType, BicoOutputFlags bicoOutputFlags,
            object defaultValue, object minValue, object maxValue, uint? usedBitsMask = null, Dictionary<int, string> enumValuesAndTexts = null)
        {
            return new DccParameterDescriptionHolder(parameterNumber, description, acxDataType, acxDisplayType, acxDecimalPlaces, isInput, bicoInputType, bicoOutputFlags,
                defaultValue, minValue, maxValue, usedBitsMask)
            {
                EnumValuesAndTexts = enumValuesAndTexts,
            };
        }

        private static BicoInputType BicoInputTypeOf(acxdatatype dataType)
        {
            switch (dataType)
            {
                case acxdatatype.ACX_DATA_BOOL:
                case acxdatatype.boolean:
                    return BicoInputType.Bool;
                case acxdatatype.ACX_DATA_REAL:
                case acxdatatype.ACX_REAL:
                    return BicoInputType.Analog;
                default:
                    return BicoInputType.Integer;
            }
        }
    }

    /// <summary>A DCC parameter description with the value to set.</summary>
    public class DccParameterHolder
    {
        public DccParameterHolder(DccParameterDescriptionHolder description, object value)
        {
            Description = description ?? throw new ArgumentNullException(nameof(description));
            Value = value;
        }

        public DccParameterHolder(DccParameterDescriptionHolder description, ushort index, object value)
            : this(description, value)
        {
            Index = index;
            IsIndexed = true;
        }

        public DccParameterDescriptionHolder Description { get; }

        public ushort ParameterNumber => Description.ParameterNumber;

        public bool IsIndexed { get; }

        public ushort Index { get; }

        public object Value { get; }
    }

    /// <summary>Selects parameters by identifier.</summary>
    public class DccParameterFilter
    {
        public DccParameterFilter(DccParameterIdentifier parameterIdentifier)
            : this(new[] { parameterIdentifier })
        {
        }

        public DccParameterFilter(IEnumerable<DccParameterIdentifier> parameterIdentifiers)
        {
            ParameterIdentifiers = (parameterIdentifiers ?? Enumerable.Empty<DccParameterIdentifier>()).ToList();
        }

        public IList<DccParameterIdentifier> ParameterIdentifiers { get; }

        public virtual bool Matches(IDccParameterDescription description)
        {
            return description != null && ParameterIdentifiers.Any(id => id.ParameterNumber == description.ParameterNumber);
        }
    }

    /// <summary>Selects the parameters from a start identifier up to a number that a predicate accepts.</summary>
    public class DccParameterPredicateFilter : DccParameterFilter
    {
        public DccParameterPredicateFilter(DccParameterIdentifier first, ushort lastParameterNumber, Func<IDccParameterDescription, bool> predicate)
            : base(first)
        {
            First = first;
            LastParameterNumber = lastParameterNumber;
            Predicate = predicate ?? (_ => true);
        }

        public DccParameterIdentifier First { get; }

        public ushort LastParameterNumber { get; }

        public Func<IDccParameterDescription, bool> Predicate { get; }

        public override bool Matches(IDccParameterDescription description)
        {
            return description != null && description.ParameterNumber >= First.ParameterNumber && description.ParameterNumber <= LastParameterNumber
                && Predicate(description);
        }
    }

    /// <summary>Reads a drive object's parameters.</summary>
    public interface IDccParameterJobProvider
    {
        DccSyncJob<IEnumerable<IDccParameter>> GetParametersSync(DccParameterFilter filter);

        DccSyncJob<object> RefreshOnlineParameterValuesSync(DccParameterFilter filter);
    }

    /// <summary>Resolves the host's services of a drive object.</summary>
    public interface IDriveObjectServiceResolver
    {
        T GetDriveObjectAs<T>(ICoreObject driveObject);
    }

    /// <summary>
    /// The host's table of drive-object services: a service registered for a drive object is what
    /// GetDriveObjectAs hands back for it.
    /// </summary>
    public class DriveObjectServiceResolver : IDriveObjectServiceResolver
    {
        private readonly ConditionalWeakTable<ICoreObject, List<object>> m_Services = new ConditionalWeakTable<ICoreObject, List<object>>();

        public void Register(ICoreObject driveObject, object service)
        {
            if (driveObject == null)
            {
                throw new ArgumentNullException(nameof(driveObject));
            }

            List<object> services = m_Services.GetOrCreateValue(driveObject);
            lock (services)
            {
                services.Add(service ?? throw new ArgumentNullException(nameof(service)));
            }
        }

        public T GetDriveObjectAs<T>(ICoreObject driveObject)
        {
            if (driveObject == null || !m_Services.TryGetValue(driveObject, out List<object> services))
            {
                return default(T);
            }

            lock (services)
            {
                return services.OfType<T>().FirstOrDefault();
            }
        }
    }

    /// <summary>DLC service ids of the host's DCC basis services.</summary>
    public static class DccBasisDlcServiceIds
    {
        public const string s_DccSdrServiceAccessorDlc = "Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccSdrServiceAccessor";

        public const string s_ParameterManagerFactory = "Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccParameterManagerFactory";

        public const string s_DccParameterReader = "Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccParameterReader";

        public const string s_DccPinReader = "Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccPinReader";
    }

    /// <summary>Navigation in the host's hardware model: device, rack, drive object, control unit target.</summary>
    public static class DccDeviceNavigation
    {
        public static ICoreObject GetDevice(ICoreObject coreObject, IWorkingContext workingContext = null)
        {
            return AcxObjectModel.FindUp(coreObject, AcxObjectKind.Device);
        }

        // the drive object's rack: the drive object itself (RackCoreObjHelper)
        public static ICoreObject GetRack(ICoreObject coreObject) => AcxObjectModel.FindUp(coreObject, AcxObjectKind.DriveObject) ?? AcxObjectModel.FindUp(coreObject, AcxObjectKind.MainNonProgrammableTarget);

        public static ICoreObject GetDriveObject(this ICoreObject coreObject, IWorkingContext workingContext = null)
        {
            ICoreObject driveObject = GetRack(coreObject);
            return driveObject ?? AcxObjectModel.Children(coreObject).FirstOrDefault(child => AcxObjectModel.KindOf(child) == AcxObjectKind.DriveObject);
        }

        public static ICoreObject GetMainNonProgrammableTargetData(ICoreObject coreObject)
        {
            ICoreObject target = AcxObjectModel.FindUp(coreObject, AcxObjectKind.MainNonProgrammableTarget);
            if (target != null)
            {
                return target;
            }

            return AcxObjectModel.Descendants(GetDevice(coreObject)).FirstOrDefault(child => AcxObjectModel.KindOf(child) == AcxObjectKind.MainNonProgrammableTarget);
        }

        public static List<ICoreObject> GetAllDriveObjects(ICoreObject coreObject)
        {
            return AcxObjectModel.Descendants(GetDevice(coreObject) ?? coreObject).Where(Utilities.CoreObjectHelpers.DriveObjectCoreObjHelper.IsDriveObject).ToList();
        }
    }

    /// <summary>What an object of the host's hardware model is.</summary>
    public enum AcxObjectKind
    {
        Unknown,
        Device,
        ControlUnit,
        MainNonProgrammableTarget,
        DriveObject,
        DriveObjectPart,
    }

    /// <summary>
    /// The host's hardware model in memory: which core object is a device, rack, control unit or drive
    /// object, its parent, number, subtype and whether it is online. The host example registers the objects.
    /// </summary>
    public static class AcxObjectModel
    {
        private sealed class Entry
        {
            internal AcxObjectKind Kind;
            internal ICoreObject Parent;
            internal ushort Number;
            internal string Subtype;
            internal bool IsOnline;
            internal readonly List<ICoreObject> Children = new List<ICoreObject>();
        }

        private static readonly ConditionalWeakTable<ICoreObject, Entry> s_Entries = new ConditionalWeakTable<ICoreObject, Entry>();

        public static void Register(ICoreObject coreObject, AcxObjectKind kind, ICoreObject parent = null, ushort number = 0, string subtype = null, bool isOnline = false)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException(nameof(coreObject));
            }

            lock (s_Entries)
            {
                Entry entry = s_Entries.GetOrCreateValue(coreObject);
                entry.Kind = kind;
                entry.Parent = parent;
                entry.Number = number;
                entry.Subtype = subtype ?? string.Empty;
                entry.IsOnline = isOnline;
                if (parent != null)
                {
                    s_Entries.GetOrCreateValue(parent).Children.Add(coreObject);
                }
            }
        }

        public static AcxObjectKind KindOf(ICoreObject coreObject) => Get(coreObject)?.Kind ?? AcxObjectKind.Unknown;

        public static ICoreObject Parent(ICoreObject coreObject) => Get(coreObject) is Entry entry ? entry.Parent : coreObject?.GetParent();

        public static ushort NumberOf(ICoreObject coreObject) => Get(coreObject)?.Number ?? 0;

        public static string SubtypeOf(ICoreObject coreObject) => Get(coreObject)?.Subtype ?? string.Empty;

        public static bool IsOnline(ICoreObject coreObject) => Get(coreObject)?.IsOnline ?? false;

        public static IEnumerable<ICoreObject> Children(ICoreObject coreObject)
        {
            Entry entry = Get(coreObject);
            lock (s_Entries)
            {
                return entry == null ? new List<ICoreObject>() : entry.Children.ToList();
            }
        }

        public static IEnumerable<ICoreObject> Descendants(ICoreObject coreObject)
        {
            foreach (ICoreObject child in Children(coreObject))
            {
                yield return child;
                foreach (ICoreObject grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>The object itself or its nearest ancestor of that kind.</summary>
        public static ICoreObject FindUp(ICoreObject coreObject, AcxObjectKind kind)
        {
            for (ICoreObject current = coreObject; current != null; current = Parent(current))
            {
                if (KindOf(current) == kind)
                {
                    return current;
                }
            }

            return null;
        }

        private static Entry Get(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                return null;
            }

            lock (s_Entries)
            {
                return s_Entries.TryGetValue(coreObject, out Entry entry) ? entry : null;
            }
        }
    }

    /// <summary>A structure change of a drive object's parameters, with its reason.</summary>
    public class DccAcxReasonedNotification
    {
        public DccAcxReasonedNotification(DccAcxChangedReason reason)
        {
            Reason = reason;
        }

        public DccAcxChangedReason Reason { get; }
    }

    /// <summary>Announces changes of DCC parameters to the host.</summary>
    public interface IDccNotificationPublisher
    {
        void FireStructureChangeNotification(DccAcxChangedReason reason);

        void FirePinStructureChangeNotification();
    }

    /// <summary>Gives the notification publisher of a drive object.</summary>
    public interface IDccNotificationPublisherFactory
    {
        IDccNotificationPublisher GetPublisher(ICoreObject driveObject);
    }

    /// <summary>
    /// Opens the host's protected (encrypted) packages. The host's decryption is not available here:
    /// nothing can be opened, so every package reads as empty and no protected file exists.
    /// </summary>
    public static class DecryptionHelper
    {
        public static void DecryptPackageToDirectory(string packageFilePath, out Dictionary<string, byte[]> itemNameToContent)
        {
            itemNameToContent = new Dictionary<string, byte[]>();
        }

        public static void Decrypt(string relativeFilePath, out Dictionary<string, byte[]> itemNameToContent)
        {
            itemNameToContent = new Dictionary<string, byte[]>();
        }

        public static bool Exists(string relativePath, string fileName, bool searchInUserFolder)
        {
            return false;
        }
    }

    /// <summary>Creates and manages a drive object's DCC parameters.</summary>
    public interface IDccParameterManager
    {
        bool IsParameterAlreadyDefined(ushort parameterNumber);

        ushort GetNextFreeParameterNumber();

        bool CanCreateDccParameter(ushort parameterNumber);

        void CreateDccParameter(string chartName, DccParameterHolder parameter, NotificationMode notificationMode);

        void ActualizeParameter(string chartName, DccParameterHolder parameter, NotificationMode notificationMode);

        bool CanModifyDccParameter(ushort previousParameterNumber, ushort parameterNumber);

        void ModifyDccParameter(string chartName, ushort previousParameterNumber, DccParameterHolder parameter, NotificationMode notificationMode);

        void ModifyDccParameterDescription(string chartName, ushort parameterNumber, DccParameterDescriptionHolder description, NotificationMode notificationMode);

        void DeleteDccParameter(string chartName, ushort parameterNumber, NotificationMode notificationMode);

        bool WriteDccAcxFiles(string directoryPath);

        Dictionary<string, CoreBlob> GetCompilationResult(ICoreObject dccPartCoreObject);

        void StoreCompilationResultData(string chartName, string dataKey, object data);

        void StoreCompilationResultFile(string chartName, string dataKey, CoreBlob data);

        void DeleteCompilationResult(string chartName);

        void ChangeParameterValue(Bico.DccBicoAddress bicoAddress, object value);

        bool ChangeParameterValue(DccParameterIdentifier parameterIdentifier, object value);

        void ChangeArrayParameterValues(ushort parameterNumberArraySize, List<uint> parameterNumberArray);

        object SubscribeForParameterChange(IEnumerable<DccParameterIdentifier> parameterIdentifiers, Action<ICoreObject, IEnumerable<DccParameterIdentifier>> handler);

        void UnsubscribeForParameterChange(object subscription);

        IDccParameterDescription GetParameterDescription(DccParameterIdentifier parameterIdentifier);

        IDccParameter GetParameter(DccParameterIdentifier parameterIdentifier);

        void UpdateParameterText(ushort parameterNumber, string text);
    }

    public interface IDccParameterManagerFactory
    {
        IDccParameterManager CreateDccParameterManager(ICoreObject driveObject);
    }

    /// <summary>Reads a drive object's parameters cyclically while online.</summary>
    public interface IDccParameterReader : IDisposable
    {
        void Start(Action<DccParameterReadResults> callback);

        void Stop();

        void ModifyTracedParameters(IEnumerable<ushort> addedParameterNumbers, IEnumerable<ushort> removedParameterNumbers);

        /// <summary>The same for parameters given with their index and header (array elements, local parameters).</summary>
        void ModifyTracedParameters(IEnumerable<DccParameterIdentifier> addedParameters, IEnumerable<DccParameterIdentifier> removedParameters);
    }

    public interface IDccParameterReaderFactory
    {
        IDccParameterReader CreateDccParameterReader(IWorkingContext workingContext, ICoreObject onlineDriveObject);
    }

    public interface IOnlineDccPinReaderFactory
    {
        IOnlineDccPinReader CreateDccPinReader(IWorkingContext workingContext, ICoreObject onlineTarget);
    }

    /// <summary>Creates, renames and deletes the DCC part of a drive object.</summary>
    public interface IDccChartDoPartManager
    {
        void CreateDccDriveObjectPart(string chartName, Guid chartGuid, byte chartId, NotificationMode notificationMode);

        void DeleteDccDriveObjectPart(string chartName, NotificationMode notificationMode);

        void RenameDccDriveObjectPart(string chartOldName, string chartNewName);

        /// <summary>Renames the part of the chart with the GUID, whatever its current name.</summary>
        void RenameDccDriveObjectPart(Guid chartGuid, string chartNewName);

        bool IsDccChartSupportedOnDriveObject();

        void UpdateChartIdInDccChartPart(Guid chartPartGuid, ushort newChartId);

        DccVersion GetDriveObjectVersion();
    }

    /// <summary>Parameter descriptions of one chart.</summary>
    public interface IDccParameterDescriptionProvider
    {
        SortedDictionary<ushort, DccParameterDescriptionHolder> GetDescriptions();
    }

    public interface IDccParameterDescriptionProviderAccessor
    {
        IDccParameterDescriptionProvider GetProvider(ICoreObject driveObjectComposite, string chartName);
    }

    /// <summary>Hands the chart parameter values the drive reports to the charts.</summary>
    public interface IDccParameterSynchronizer
    {
        bool UpdateParameterValue(IList<DccParameterHolder> updatedParameters, ICoreObject driveObject, string chartName);
    }

    /// <summary>Texts of the DCC parts for the host.</summary>
    public interface IDccTextService
    {
        string GetText(string resourceId);
    }

    /// <summary>Called when the business logic of a drive object is created.</summary>
    public interface IDriveObjectBusinessLogicHookWrapper
    {
        void OnBusinessLogicCreated(ICoreObject driveObject);
    }

    /// <summary>Called when a drive object is renamed.</summary>
    public interface IDriveObjectChangeListener
    {
        void OnDriveObjectRenamed(ICoreObject rackCoreObject);
    }

    /// <summary>The host's component factory of a drive object.</summary>
    public interface ISdrComponentFactory
    {
        ParameterDescriptionFactory CreateParameterDescriptionFactory();
    }

    public interface ISdrComponentFactoryAccessor
    {
        ISdrComponentFactory GetOrCreateFactory(ICoreObject forCoreObject);
    }

    /// <summary>Pins whose values a trace can record.</summary>
    public interface IDccTraceablePinProvider
    {
        bool IsAvailable();

        IList<DccTraceData> GetNextLevel(object payloadObject);

        IList<string> GetPinPath(object pin);

        IDictionary<DccPinAddressData, DccTraceData> LookupPins(IList<DccPinAddressData> pinAddressList);

        bool ValidatePin(string[] pinPath, acxdatatype dataType, bool isBitEnumerated, out TraceablePinProviderErrorLevel errorLevel, out MultiLanguageString errorText);
    }

    public interface IDccTraceablePinProviderFactory
    {
        IDccTraceablePinProvider CreateDccTraceablePinProvider(ICoreObject driveObject);
    }

    /// <summary>Address of a pin: drive object, chart, block, pin.</summary>
    public class DccPinAddressData : IEquatable<DccPinAddressData>
    {
        public DccPinAddressData(ushort driveObjectId, uint chartId, uint blockId, uint pinId)
        {
            DriveObjectId = driveObjectId;
            ChartId = chartId;
            BlockId = blockId;
            PinId = pinId;
        }

        public ushort DriveObjectId { get; }

        public uint ChartId { get; }

        public uint BlockId { get; }

        public uint PinId { get; }

        public bool Equals(DccPinAddressData other)
        {
            return other != null && DriveObjectId == other.DriveObjectId && ChartId == other.ChartId && BlockId == other.BlockId && PinId == other.PinId;
        }

        public override bool Equals(object obj) => Equals(obj as DccPinAddressData);

        public override int GetHashCode() => (DriveObjectId << 24) ^ (int)(ChartId << 16) ^ (int)(BlockId << 8) ^ (int)PinId;
    }

    /// <summary>One entry of the trace's pin tree.</summary>
    public class DccTraceData
    {
        public string Name { get; set; }

        public object Icon { get; set; }

        public object Payload { get; set; }

        public bool IsSignalLevel { get; set; }

        public DccPinAddressData Address { get; set; }

        public acxdatatype DataType { get; set; }

        public bool BitEnumerated { get; set; }
    }

    /// <summary>Identification of an installed OA package (a block library).</summary>
    public interface IDccOaPackageId
    {
        long InternalVersion { get; }

        string OaInterfaceVersion { get; }

        string ToDatabaseString();
    }

    /// <summary>What an OA package's description file says.</summary>
    public interface IDccOaSdInfo
    {
        string ApplSymbol { get; }

        /// <summary>The signature level the package asks for (2: strong, the studio signature is checked).</summary>
        uint Authentication { get; }

        /// <summary>The SINAMICS device type ids the package runs on; empty for all.</summary>
        IList<ushort> SupportedSinamicsTypeIdsList { get; }
    }

    /// <summary>Describes a block library (an OA application).</summary>
    public class DccOaApplicationDescriptor
    {
        public DccOaApplicationDescriptor(string oaName, string libraryName, Guid guid, byte majorVersion, byte minorVersion, byte servicePackVersion,
            byte hotfixVersion, uint interfaceVersion)
        {
            OaName = oaName;
            LibraryName = libraryName;
            DisplayName = libraryName;
            Guid = guid;
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
            ServicePackVersion = servicePackVersion;
            HotfixVersion = hotfixVersion;
            InterfaceVersion = interfaceVersion;
        }

        public DccOaApplicationDescriptor(string oaName, string displayName, Guid guid, byte majorVersion, byte minorVersion, byte servicePackVersion,
            byte hotfixVersion)
            : this(oaName, displayName, guid, majorVersion, minorVersion, servicePackVersion, hotfixVersion, 0)
        {
        }

        public string OaName { get; set; }

        public string LibraryName { get; set; }

        public string DisplayName { get; set; }

        public Guid Guid { get; set; }

        public byte MajorVersion { get; set; }

        public byte MinorVersion { get; set; }

        public byte ServicePackVersion { get; set; }

        public byte HotfixVersion { get; set; }

        public uint InterfaceVersion { get; set; }

        public bool IsStandardLibrary { get; set; }

        public int MinRequiredFwMajorVersion { get; set; }

        public int MinRequiredFwMinorVersion { get; set; }

        public int MinRequiredFwServicePackVersion { get; set; }

        public DccOaFirmwareVersion MinDccOaFirmwareVersion => new DccOaFirmwareVersion(MinRequiredFwMajorVersion, MinRequiredFwMinorVersion, MinRequiredFwServicePackVersion);

        /// <summary>The four version parts packed into one number, a byte each: major.minor.servicepack.hotfix.</summary>
        public uint Version => ((uint)MajorVersion << 24) | ((uint)MinorVersion << 16) | ((uint)ServicePackVersion << 8) | HotfixVersion;

        /// <summary>The version as text, major.minor.servicepack.hotfix.</summary>
        public string VersionText => $"{MajorVersion}.{MinorVersion}.{ServicePackVersion}.{HotfixVersion}";

        /// <summary>Two descriptors describe the same library when its GUID and version are the same.</summary>
        public override bool Equals(object obj) => obj is DccOaApplicationDescriptor other && other.Guid == Guid && other.Version == Version;

        public override int GetHashCode() => Guid.GetHashCode() ^ (int)Version;

        /// <summary>
        /// Reads the descriptor from a package's SD file. The host's reader of that file format is
        /// not available here, so no descriptor can be read (null, as for a missing file).
        /// </summary>
        public static DccOaApplicationDescriptor LoadFromSDAcx(string sdFilePath)
        {
            return null;
        }
    }

    /// <summary>Firmware version a block library needs at least.</summary>
    public class DccOaFirmwareVersion
    {
        public DccOaFirmwareVersion(int majorVersion, int minorVersion, int servicePackVersion)
        {
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
            ServicePackVersion = servicePackVersion;
        }

        public int MajorVersion { get; }

        public int MinorVersion { get; }

        public int ServicePackVersion { get; }
    }

    /// <summary>Block libraries of a drive object.</summary>
    public interface IDcbLibraryInfoProvider
    {
        IDictionary<Guid, DccOaApplicationDescriptor> GetDcbLibrariesInfo(ICoreObject driveObject);

        IDictionary<string, string> PrepareDcbLibrariesForDownload(ICoreObject driveObject, IList<Guid> libraryGuids, string destinationDirectory);
    }

    /// <summary>Adds the block libraries to a download.</summary>
    public interface IDcbLibraryDownloadExtender
    {
        IDictionary<string, string> ExtendDcbLibDownload(ICoreObject driveObject, string destinationDirectory, IList<IDccOaSdInfo> oasThatWillBeDeleted,
            IDictionary<string, string> allDcbLibThatWillBeDownloaded);
    }

    /// <summary>Result of a CCI command sent to the drive.</summary>
    public class DccCCICommandResult
    {
        public DccCCICommandResult(bool succeeded, IEnumerable<uint> responseArguments)
        {
            Succeeded = succeeded;
            ResponseArguments = (responseArguments ?? Enumerable.Empty<uint>()).ToList();
        }

        public bool Succeeded { get; }

        public IEnumerable<uint> ResponseArguments { get; }
    }

    /// <summary>Command channel (CCI) to the drive.</summary>
    public interface IDccCciChannel
    {
        DccSyncJob<DccCCICommandResult> SendCommandSyncJob(uint opcode, IList<uint> arguments);

        IEnumerable<uint> StringToCCIArgument(string text);

        string CCIArgumentToString(IEnumerable<uint> arguments);
    }

    /// <summary>Outcome of a file transfer with the drive.</summary>
    public class DccOnlineError
    {
        public DccOnlineError(bool succeeded, string message = null)
        {
            Succeeded = succeeded;
            Message = message ?? string.Empty;
        }

        public bool Succeeded { get; }

        public string Message { get; }
    }

    /// <summary>File transfer channel to the drive.</summary>
    public interface IDccMcConnectionChannel
    {
        System.Threading.Tasks.Task<DccOnlineError> UploadFileAsync(string localFilePath, string deviceFilePath);

        System.Threading.Tasks.Task<DccOnlineError> DownloadFileAsync(string localFilePath, string deviceFilePath);
    }

    /// <summary>Online channels and OA information of a control unit.</summary>
    public interface IDccUploadOaInfos
    {
        IDccCciChannel GetCciChannel(ICoreObject mainNonProgrammableTarget);

        IDccMcConnectionChannel GeMcConnectionChannel(ICoreObject mainNonProgrammableTarget);

        /// <summary>Asks the drive where its OA application information lies.</summary>
        bool GetOaAppInfoPath(IDccCciChannel cciChannel, out string oaAppInfoPath);

        /// <summary>Uploads the OA application information and gives the highest version of each OA.</summary>
        bool UploadOaInfo(IDccMcConnectionChannel connectionChannel, string oaAppInfoPath, bool includeAllVersions,
            out List<DccOaApplicationDescriptor> highestOaInfos, out string errorMessage);
    }

    /// <summary>Gives access to the host's drive services (also as a service provider: 048 asks it through BasicsExtensions.GetService).</summary>
    public interface IDccSdrServiceAccessor : IServiceProvider
    {
        T GetService<T>()
            where T : class;
    }

    /// <summary>The drive's device description.</summary>
    public interface IDccDeviceDescription
    {
        string GetMddAttribute(ICoreObject mainNonProgrammableTarget, string attributeName);
    }

    /// <summary>Data of one upload run.</summary>
    public class DccUploadProcessContextData
    {
        public DccUploadProcessContextData(DccUploadLoadData loadData)
        {
            LoadData = loadData ?? throw new ArgumentNullException(nameof(loadData));
        }

        public DccUploadLoadData LoadData { get; }
    }

    /// <summary>What the business logic of an upload keeps, by key.</summary>
    public class DccUploadLoadData
    {
        public Dictionary<string, object> BusinessLogicData { get; } = new Dictionary<string, object>();
    }

    /// <summary>Upload of the charts from a control unit.</summary>
    public interface IDccUploader
    {
        void InitCheckBeforeUpload(DccUploadProcessContextData contextData, ICoreObject controlUnit);

        void CheckBeforeUpload(int id, ICoreObject controlUnit);

        void DisposeCheckBeforeUpload(ICoreObject controlUnit);

        void InitUpload(DccUploadProcessContextData contextData, ICoreObject controlUnit);

        bool CanCalculateTotalUploadSize(int id, ICoreObject controlUnit);

        long CalculateTotalUploadSize(int id, ICoreObject controlUnit);

        bool Upload(int id, ICoreObject controlUnit);

        bool Upload(int id, UploadExtensionStep uploadExtensionStep, ICoreObject controlUnit);

        bool PostUploadAction(int id, ICoreObject controlUnit);

        void DisposeUpload(ICoreObject controlUnit);
    }
}

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces
{
    /// <summary>Version texts of OA packages.</summary>
    public static class OaVersionExtensions
    {
        /// <summary>
        /// The second-generation number of a version text: two decimal digits per part, for example
        /// "5.1.0.2" (or "V5.1.0.2") gives 05010002. Missing parts count as 0; a text that is no
        /// version gives 0.
        /// </summary>
        public static uint To2NdGenVersionFormat(this string version)
        {
            uint result = 0;
            string[] parts = (version ?? string.Empty).TrimStart('V', 'v').Split('.');
            for (int i = 0; i < 4; i++)
            {
                uint part = 0;
                if (i < parts.Length && !uint.TryParse(parts[i], out part))
                {
                    return 0;
                }

                result = result * 100 + part;
            }

            return result;
        }
    }
}
