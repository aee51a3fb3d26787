// Stand-in for the engineering platform's common object id service (outside host): an object that supports ids writes
// its segment (and names its parent and its resolver DLC); resolving reads the segments back through the resolver DLC
// registered for that id (in the working context of the parent's project). Other objects get an id from an in-memory
// table of the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Automation.CommonServices.CommonObjectIdService
{
    public partial struct CommonObjectId : IEquatable<CommonObjectId>
    {
        private readonly string m_Value;

        public CommonObjectId(string value) { m_Value = value; }

        public static CommonObjectId EmptyId { get { return default(CommonObjectId); } }

        public bool IsEmpty { get { return string.IsNullOrEmpty(m_Value); } }

        public static CommonObjectId Parse(string value)
        {
            CommonObjectId id = EmptyId;
            if (!TryParse(value, ref id))
            {
                throw new FormatException("'" + value + "' is no common object id.");
            }
            return id;
        }

        public static bool TryParse(string value, ref CommonObjectId id)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            id = new CommonObjectId(value);
            return true;
        }

        public bool Equals(CommonObjectId other) { return string.Equals(m_Value ?? string.Empty, other.m_Value ?? string.Empty, StringComparison.Ordinal); }
        public override bool Equals(object obj) { return obj is CommonObjectId && Equals((CommonObjectId)obj); }
        public override int GetHashCode() { return (m_Value ?? string.Empty).GetHashCode(); }
        public override string ToString() { return m_Value ?? string.Empty; }
        public static bool operator ==(CommonObjectId left, CommonObjectId right) { return left.Equals(right); }
        public static bool operator !=(CommonObjectId left, CommonObjectId right) { return !left.Equals(right); }
    }

    public partial interface ICommonObjectIdService
    {
        CommonObjectId GetCommonObjectId(object commonObject, CommonObjectIdFormat format);
        bool TryGetCommonObjectId(object commonObject, CommonObjectIdFormat format, ref CommonObjectId id);
        object ResolveCommonObjectId(CommonObjectId id);
        bool TryResolveCommonObjectId(CommonObjectId id, out object commonObject);
    }

    /// <summary>Ids are the segments of the object and its parents: "S:resolver:data" (strong) or "F{format}:resolver:data", joined by '|'.</summary>
    public partial class StandardCommonObjectIdService : ICommonObjectIdService
    {
        // one table for the process: an object's id resolves through the service of any working context (the application's too)
        private static readonly ConditionalWeakTable<object, string> m_MemoryIds = new ConditionalWeakTable<object, string>();
        private static readonly Dictionary<string, WeakReference> m_MemoryObjects = new Dictionary<string, WeakReference>();

        public CommonObjectId GetCommonObjectId(object commonObject, CommonObjectIdFormat format)
        {
            if (commonObject == null)
            {
                return CommonObjectId.EmptyId;
            }
            var writer = new CommonObjectIdWriter();
            var strong = commonObject as IStrongCommonObjectIdSupport;
            if (strong != null)
            {
                object parent = strong.WriteId(commonObject, writer);
                return Compose(parent, format, "S", strong.ResolverDlcId, writer);
            }
            var support = commonObject as ICommonObjectIdSupport ?? (commonObject as IServiceProvider)?.GetService(typeof(ICommonObjectIdSupport)) as ICommonObjectIdSupport;
            if (support != null)
            {
                object parent = support.WriteId(commonObject, format, writer);
                return Compose(parent, format, "F" + (int)format, support.ResolverDlcId, writer);
            }
            string id;
            if (!m_MemoryIds.TryGetValue(commonObject, out id))
            {
                id = "M:" + Guid.NewGuid().ToString("N");
                m_MemoryIds.Add(commonObject, id);
                m_MemoryObjects[id] = new WeakReference(commonObject);
            }
            return new CommonObjectId(id);
        }

        public bool TryGetCommonObjectId(object commonObject, CommonObjectIdFormat format, ref CommonObjectId id)
        {
            var result = GetCommonObjectId(commonObject, format);
            if (result.IsEmpty)
            {
                return false;
            }
            id = result;
            return true;
        }

        public object ResolveCommonObjectId(CommonObjectId id)
        {
            object commonObject;
            return TryResolveCommonObjectId(id, out commonObject) ? commonObject : null;
        }

        public bool TryResolveCommonObjectId(CommonObjectId id, out object commonObject)
        {
            commonObject = id.IsEmpty ? null : Resolve(id.ToString());
            return commonObject != null;
        }

        private CommonObjectId Compose(object parent, CommonObjectIdFormat format, string kind, string resolverDlcId, CommonObjectIdWriter writer)
        {
            string segment = kind + ":" + resolverDlcId + ":" + Convert.ToBase64String(writer.ToArray());
            var parentId = parent == null ? CommonObjectId.EmptyId : GetCommonObjectId(parent, format);
            return new CommonObjectId(parentId.IsEmpty ? segment : parentId + "|" + segment);
        }

        private object Resolve(string id)
        {
            WeakReference reference;
            int split = id.LastIndexOf('|');
            if (id.Substring(split + 1).StartsWith("M:", StringComparison.Ordinal))
            {
                return m_MemoryObjects.TryGetValue(id.Substring(split + 1), out reference) ? reference.Target : null;
            }
            object parent = split < 0 ? null : Resolve(id.Substring(0, split));
            string[] parts = id.Substring(split + 1).Split(new[] { ':' }, 3);
            // the segment's resolver of the parent's working context (an object's project), else of the service's
            var workingContext = (parent as IWorkingContextProvider)?.WorkingContext ?? WorkingContext;
            if (parts.Length != 3 || workingContext == null)
            {
                return null;
            }
            var resolver = workingContext.DlcManager.Load(parts[1]);
            var reader = new CommonObjectIdReader(Convert.FromBase64String(parts[2]));
            if (parts[0] == "S")
            {
                return (resolver as IStrongCommonObjectIdResolver)?.Resolve(reader, parent);
            }
            return (resolver as ICommonObjectIdResolver)?.Resolve((CommonObjectIdFormat)int.Parse(parts[0].Substring(1)), reader, parent);
        }
    }
}

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Provider
{
    public partial interface ICommonObjectIdWriter
    {
        void WriteByte(byte value);
        void WriteInt32(int value);
        void WriteString(string value);
    }

    public partial interface ICommonObjectIdReader
    {
        byte ReadByte();
        int ReadInt32();
        string ReadString();
    }

    public partial interface ICommonObjectIdSupport
    {
        string ResolverDlcId { get; }
        object WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer);
    }

    public partial interface ICommonObjectIdResolver
    {
        object Resolve(CommonObjectIdFormat format, ICommonObjectIdReader reader, object parent);
    }

    public partial interface IStrongCommonObjectIdSupport
    {
        string ResolverDlcId { get; }
        object WriteId(object commonObject, ICommonObjectIdWriter writer);
        object WriteRelativeId(object commonObject, ICommonObjectIdWriter writer, object baseObject);
    }

    public partial interface IStrongCommonObjectIdResolver
    {
        object Resolve(ICommonObjectIdReader reader, object parent);
    }

    public partial interface IObjectScopeProvider
    {
        bool IsScopeRoot { get; }
        ObjectScope Scope { get; }
    }

    public partial class CommonObjectIdWriter : ICommonObjectIdWriter
    {
        private readonly MemoryStream m_Stream = new MemoryStream();
        private readonly BinaryWriter m_Writer;

        public CommonObjectIdWriter() { m_Writer = new BinaryWriter(m_Stream, Encoding.UTF8); }

        public void WriteByte(byte value) { m_Writer.Write(value); }
        public void WriteInt32(int value) { m_Writer.Write(value); }
        public void WriteString(string value) { m_Writer.Write(value ?? string.Empty); }

        public byte[] ToArray()
        {
            m_Writer.Flush();
            return m_Stream.ToArray();
        }
    }

    public partial class CommonObjectIdReader : ICommonObjectIdReader
    {
        private readonly BinaryReader m_Reader;

        public CommonObjectIdReader(byte[] data) { m_Reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8); }

        public byte ReadByte() { return m_Reader.ReadByte(); }
        public int ReadInt32() { return m_Reader.ReadInt32(); }
        public string ReadString() { return m_Reader.ReadString(); }
    }
}
