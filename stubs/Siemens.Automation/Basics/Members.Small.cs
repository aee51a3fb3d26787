// Stand-in for the engineering platform's smaller Siemens.Automation.Basics.* namespaces (outside host): members the parts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Siemens.Automation.Basics.Extensions
{
    public static partial class BasicsExtensions
    {
        public static T GetService<T>(this object serviceProvider) where T : class
        {
            var provider = serviceProvider as IServiceProvider;
            return provider == null ? null : provider.GetService(typeof(T)) as T;
        }

        public static T As<T>(this object value) where T : class { return value as T; }

        public static object[] ToObjectArray(this System.Collections.IEnumerable items)
        {
            return items == null ? new object[0] : items.Cast<object>().ToArray();
        }

        public static void ForEach<T>(this IEnumerable<T> items, params Action<T>[] actions)
        {
            foreach (T item in items.ToList())
            {
                foreach (Action<T> action in actions)
                {
                    action(item);
                }
            }
        }

        public static bool IsNullOrEmpty(this string value) { return string.IsNullOrEmpty(value); }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items) { return items == null || !items.Any(); }

        public static bool TryGetService<T>(this object serviceProvider, out T service) where T : class
        {
            service = (serviceProvider as IServiceProvider)?.GetService(typeof(T)) as T;
            return service != null;
        }
    }
}

namespace Siemens.Automation.Basics.Collections
{
    public partial class NaturalOrderStringComparer : IComparer<string>, System.Collections.IComparer
    {
        private static readonly Regex s_Parts = new Regex(@"\d+|\D+");
        private readonly CultureInfo m_Culture;

        public NaturalOrderStringComparer(CultureInfo culture) { m_Culture = culture ?? CultureInfo.CurrentCulture; }

        public int Compare(object x, object y) { return Compare(x as string, y as string); }

        public int Compare(string x, string y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }
            var left = s_Parts.Matches(x);
            var right = s_Parts.Matches(y);
            for (int i = 0; i < left.Count && i < right.Count; i++)
            {
                string a = left[i].Value, b = right[i].Value;
                int result;
                if (char.IsDigit(a[0]) && char.IsDigit(b[0]))
                {
                    string ta = a.TrimStart('0'), tb = b.TrimStart('0');
                    result = ta.Length != tb.Length ? ta.Length.CompareTo(tb.Length) : string.CompareOrdinal(ta, tb);
                }
                else
                {
                    result = string.Compare(a, b, true, m_Culture);
                }
                if (result != 0)
                {
                    return result;
                }
            }
            return left.Count.CompareTo(right.Count);
        }
    }
}

namespace Siemens.Automation.Basics.Collections.Generic
{
    public partial class PEArray<T>
    {
        public PEArray() { }
        public PEArray(int capacity) : base(capacity) { }
    }

    public partial class PEList<T>
    {
        public PEList() { }
        public PEList(int capacity) : base(capacity) { }
        public PEList(IEnumerable<T> items) : base(items) { }
    }

    public partial class PEDictionary<T1, T2>
    {
        public PEDictionary() { }
        public PEDictionary(int capacity) : base(capacity) { }
        public PEDictionary(IDictionary<T1, T2> dictionary) : base(dictionary) { }
        public int BucketCount { get { return Count; } }
    }

    public partial class PEHashSet<T>
    {
        public T[] ToArray() { return this.ToArray<T>(); }
    }

    public partial class PECache<T1, T2>
    {
        private readonly int m_Capacity;
        private readonly LinkedList<T1> m_Order = new LinkedList<T1>();
        public PECache(int capacity) { m_Capacity = Math.Max(1, capacity); }
        public T2 TryCache(T1 key, Func<T2> create)
        {
            T2 value;
            if (!TryGetValue(key, out value))
            {
                value = create();
                this[key] = value;
                m_Order.AddLast(key);
                while (m_Order.Count > m_Capacity)
                {
                    Remove(m_Order.First.Value);
                    m_Order.RemoveFirst();
                }
            }
            return value;
        }
    }

    public partial class PELeastRecentlyUsedCache<T1, T2>
    {
        public PELeastRecentlyUsedCache(int capacity) : base(capacity) { Capacity = capacity; }
        public int Capacity { get; private set; }
    }

    public partial class PESharedStringTable
    {
        private readonly Dictionary<string, string> m_Strings;
        public PESharedStringTable(int capacity) { m_Strings = new Dictionary<string, string>(capacity, StringComparer.Ordinal); }
        public string ShareString(string text)
        {
            if (text == null)
            {
                return null;
            }
            string shared;
            if (!m_Strings.TryGetValue(text, out shared))
            {
                m_Strings[text] = shared = text;
            }
            return shared;
        }
    }
}

namespace Siemens.Automation.Basics.Xml
{
    public static partial class SecureXmlReaderSettings
    {
        public static XmlReaderSettings CreateXmlReaderSettings()
        {
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        }
    }

    public static partial class SecureXmlReader
    {
        public static XmlReader Create(Stream stream, XmlReaderSettings settings) { return XmlReader.Create(stream, settings ?? SecureXmlReaderSettings.CreateXmlReaderSettings()); }
        public static XmlReader Create(string fileName, XmlReaderSettings settings) { return XmlReader.Create(fileName, settings ?? SecureXmlReaderSettings.CreateXmlReaderSettings()); }
        public static XmlReader Create(Stream stream) { return Create(stream, null); }
        public static XmlReader Create(TextReader reader) { return XmlReader.Create(reader, SecureXmlReaderSettings.CreateXmlReaderSettings()); }
    }

    public static partial class SecureXDocument
    {
        public static XDocument Load(Stream stream)
        {
            using (var reader = SecureXmlReader.Create(stream, null))
            {
                return XDocument.Load(reader);
            }
        }
        public static XDocument Load(XmlReader reader) { return XDocument.Load(reader); }
        public static XDocument Load(string fileName)
        {
            using (var reader = SecureXmlReader.Create(fileName, null))
            {
                return XDocument.Load(reader);
            }
        }
    }

    public partial class SecureXmlDocument : XmlDocument
    {
        public SecureXmlDocument() { XmlResolver = null; }
        public override void Load(Stream inStream)
        {
            using (var reader = SecureXmlReader.Create(inStream, null))
            {
                base.Load(reader);
            }
        }
    }
}

namespace Siemens.Automation.Basics.Goto
{
    public partial class StandardLocationNavigatorData
    {
        public string CommandId { get; set; }
        public System.Collections.IEnumerable CommandObjects { get; set; }
        public NameObjectCollection CommandArguments { get; set; }
        public MultilingualText LocationText { get; set; }
    }

    public static partial class StandardLocationNavigator
    {
        public static Siemens.Automation.CommonServices.ILocationNavigator Create(StandardLocationNavigatorData data)
        {
            return new Navigator(data);
        }

        private sealed class Navigator : Siemens.Automation.CommonServices.ILocationNavigator
        {
            private const string CommandProcessorDlcId = "Siemens.Automation.CommonServices.CommandProcessor";

            public Navigator(StandardLocationNavigatorData data) { Data = data; }
            public StandardLocationNavigatorData Data { get; private set; }
            public MultiLanguageString LocationText { get { return (MultiLanguageString)Data.LocationText; } }
            public event EventHandler Changed;

            public bool CanGoto(IWorkingContext workingContext)
            {
                return Data.CommandId != null && workingContext != null && workingContext.DlcManager.Load(CommandProcessorDlcId) != null;
            }

            public void Goto(IWorkingContext workingContext, Siemens.Automation.CommonServices.IMessageCell message)
            {
                var processor = workingContext.DlcManager.Load(CommandProcessorDlcId) as Siemens.Automation.CommonServices.ICommandProcessor;
                if (processor == null || Data.CommandId == null)
                {
                    return;
                }
                var objects = Data.CommandObjects == null ? new System.Collections.ArrayList() : new System.Collections.ArrayList(Data.CommandObjects.Cast<object>().ToList());
                processor.Execute(processor.CreateCommand(Data.CommandId, objects, Data.CommandArguments));
            }
        }
    }
}

namespace Siemens.Automation.Basics.IdleDelayService
{
    public partial interface IIdleDelayService
    {
        void Invoke(Action action);
        void Invoke(Action action, int delay);
    }
}

namespace Siemens.Automation.Basics.Synchronizer
{
    public partial interface ISynchronizer : System.ComponentModel.ISynchronizeInvoke
    {
        bool IsOperational { get; }
        System.Threading.Thread MainThread { get; }
        bool WaitForRun(int timeout);
    }
}

namespace Siemens.Automation.Basics.PackagingService
{
    public partial interface IPackagingService
    {
        bool Exists(string fileName);
        string[] GetFiles();
        string[] GetFiles(string searchPattern);
        PlatformStream OpenStream(string fileName);
    }
}

namespace Siemens.Automation.Basics.Licensing
{
    public partial interface ILicenseManager
    {
        int GrantLicense(CultureInfo culture, string moduleId, string version, string p1, string p2, string p3, string p4, LicenseGrantModes mode, ref byte restrictions);
        void FreeLicense(CultureInfo culture, string moduleId, string version, ref byte restrictions);
        void ShowLicenseFeedback(string productName, int result);
        void ShowMissingLicenseFeedback(string productName);
    }

    public static partial class LicenseManagerExtensions
    {
        public static int GrantLicense(this ILicenseManager manager, CultureInfo culture, string moduleId, string version, string p1, string p2, string p3, string p4, LicenseGrantModes mode, out byte restrictions)
        {
            restrictions = 0;
            return manager.GrantLicense(culture, moduleId, version, p1, p2, p3, p4, mode, ref restrictions);
        }
    }
}

namespace Siemens.Automation.Basics.FormattedText.Model
{
    public partial class FormattedText
    {
        private readonly List<string> m_Parts = new List<string>();
        public IList<string> Parts { get { return m_Parts; } }
        public void Clear() { m_Parts.Clear(); }

        public string WriteXml()
        {
            return new XElement("FormattedText", m_Parts.Select(p => new XElement("Text", p))).ToString();
        }

        public void ReadXml(string xml)
        {
            XElement root = XElement.Parse(xml);
            m_Parts.Clear();
            m_Parts.AddRange(root.Elements("Text").Select(e => e.Value));
        }
    }
}
