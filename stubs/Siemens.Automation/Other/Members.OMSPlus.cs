// Stand-in for the engineering platform's Siemens.Automation.OMSPlus.Managed (outside host): the client side of the
// controller's object model kept in memory. A session holds the objects downloaded to it by RID; values, variables,
// subscriptions and their notifications are served from those tables. The controller's TIS jobs run on the process
// memory the controller offered while the session was opened (IProcessMemory), which also shows its configuration (I/O
// modules, data blocks); the platform's force table adds force jobs; no controller is contacted otherwise.
// The add-in calls its sessions from several threads at once: the tables are used under one lock (ProxyRoot.Sync), as
// the controller serves one request at a time; callbacks and notifications run outside it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.OMSPlus.Managed
{
    /// <summary>
    /// Downloaded objects and their whole subtrees are entered into the session's RID table, which
    /// Explore, GetObjectFromID and the variable getters read; a downloaded object with RID 0 first
    /// gets a temporary RID from a counter shared by all sessions. A remote variable write stores a
    /// copy, updates every subscription reference on that RID and attribute, then calls each
    /// affected subscription's notification with its count of changed references, outside the lock.
    /// Writing the credit attribute runs each job linked from that object's incomplete links, but
    /// only if the job is enabled and holds a request; TisJob parses the request against the
    /// offered process memory, and its result is stored and published the same way. A force table
    /// only builds a request byte list, and Force hands it to the session as a new enabled job.
    /// Disposing a session empties its table and makes ProxyObjectRoot return null.
    /// </summary>
    public enum ErrorCode { OK = 0, OmErrCFactoryClosedCallParm = -1, OmErrObjectNotFound = -2, OmErrWrongValueType = -3 }

    public enum ObjectStateType { OmsExistent, OmsNonExistent }

    public static class ConnectUtil
    {
        public const int REMANENT_DOMAIN = 1;
    }

    public partial class Error
    {
        public Error() { }
        public Error(ErrorCode code) { Code = code; }
        public ErrorCode Code { get; }
        public bool Failed => Code < 0;
        public bool Succeeded => !Failed;
        internal static Error Ok => new Error();
        internal static Error Of(bool ok, ErrorCode code) => ok ? new Error() : new Error(code);
    }

    public partial class Rid
    {
        public Rid() { }
        public Rid(uint rid) { RID = rid; }
        public uint RID { get; set; }
        public override bool Equals(object obj) => obj is Rid other && other.RID == RID;
        public override int GetHashCode() => RID.GetHashCode();
    }

    public partial class RidNS
    {
        public RidNS(uint rid) { RID = rid; }
        public uint RID { get; }
    }

    public partial class Aid
    {
        public Aid() { }
        public Aid(uint aid) { AID = aid; }
        public uint AID { get; set; }
    }

    public partial class ArrayDimension
    {
        public int LowerBound { get; set; }
        public uint Count { get; set; }
    }

    public sealed class ValTypeInfo
    {
        public ScalarValueType ScalarVT { get; internal set; }
    }

    public partial class Value
    {
        private object m_Data;

        public Value() { }
        public Value(object value) { SetValue(value); }

        public ValTypeInfo ValType { get; } = new ValTypeInfo();

        public Error SetValue(object value)
        {
            m_Data = value;
            if (value is byte[] || value is byte) ValType.ScalarVT = ScalarValueType.OSC_BYTE;
            else if (value is string) ValType.ScalarVT = ScalarValueType.ST;
            return Error.Ok;
        }

        public Error SetEmptyValueScalar(ScalarValueType type)
        {
            m_Data = null;
            ValType.ScalarVT = type;
            return Error.Ok;
        }

        public Error GetValue<T>(ref T value)
        {
            if (m_Data is T data)
            {
                value = data;
                return Error.Ok;
            }
            if (m_Data is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                try
                {
                    value = (T)Convert.ChangeType(m_Data, typeof(T));
                    return Error.Ok;
                }
                catch (Exception ex) when (ex is InvalidCastException || ex is OverflowException || ex is FormatException)
                {
                }
            }
            return new Error(ErrorCode.OmErrWrongValueType);
        }

        public Error GetValue(uint index, ref Value element)
        {
            if (m_Data is Array array && index < array.Length)
            {
                element = new Value(array.GetValue(index));
                return Error.Ok;
            }
            // a structured value: an element by its id
            if (m_Data is IDictionary<uint, object> elements && elements.TryGetValue(index, out var found))
            {
                element = new Value(found);
                return Error.Ok;
            }
            return new Error(ErrorCode.OmErrWrongValueType);
        }

        internal Value Copy()
        {
            var copy = new Value(m_Data);
            copy.ValType.ScalarVT = ValType.ScalarVT;
            return copy;
        }
    }

    public partial class Object
    {
        private static uint s_NextRid = 0x80000000u;
        internal readonly Dictionary<uint, Value> Variables = new Dictionary<uint, Value>();
        internal readonly List<Object> Children = new List<Object>();
        internal readonly List<IncompleteLink> IncompleteLinks = new List<IncompleteLink>();

        public Rid RID { get; internal set; } = new Rid();
        public string Name { get; set; }
        public Object Parent { get; internal set; }
        public Object ClassObject { get; internal set; }

        public Error GetVariable(Aid aid, Value value)
        {
            Value stored;
            lock (ProxyRoot.Sync)
            {
                if (!Variables.TryGetValue(aid.AID, out stored))
                {
                    return new Error(ErrorCode.OmErrObjectNotFound);
                }
            }
            object data = null;
            stored.GetValue(ref data);
            return value.SetValue(data);
        }

        public Error GetVariableSubrange(uint[] aidAndIndex, Value value)
        {
            var element = new Value();
            if (!Variables.TryGetValue(aidAndIndex[0], out var stored) || stored.GetValue(aidAndIndex[1], ref element).Failed)
            {
                return new Error(ErrorCode.OmErrObjectNotFound);
            }
            object data = null;
            element.GetValue(ref data);
            return value.SetValue(data);
        }

        public Error SetMultiVariables(Aid[] aids, Value[] values)
        {
            for (int i = 0; i < aids.Length && i < values.Length; i++)
            {
                Variables[aids[i].AID] = values[i].Copy();
            }
            return Error.Of(aids.Length == values.Length, ErrorCode.OmErrWrongValueType);
        }

        public Error AddIncompleteLinks(IncompleteLink[] links)
        {
            IncompleteLinks.AddRange(links);
            return Error.Ok;
        }

        public Error CreateChildObject(Rid classRid, ref Object child, Rid temporaryRid = null)
        {
            child = child ?? new Object();
            lock (ProxyRoot.Sync) child.RID = temporaryRid ?? new Rid(s_NextRid++);
            child.ClassObject = new Object { RID = classRid };
            child.Parent = this;
            lock (ProxyRoot.Sync) Children.Add(child);
            return Error.Ok;
        }

        public Error CreateChildObject(Rid classRid, ref GuardedObject child)
        {
            Object created = null;
            var error = CreateChildObject(classRid, ref created);
            child = new GuardedObject(created);
            return error;
        }

        internal void CopyFrom(Object source)
        {
            RID = source.RID;
            Name = source.Name;
            Parent = source.Parent;
            ClassObject = source.ClassObject;
            Variables.Clear();
            foreach (var pair in source.Variables) Variables[pair.Key] = pair.Value;
            Children.Clear();
            Children.AddRange(source.Children);
        }

        internal IEnumerable<Object> SelfAndDescendants()
        {
            yield return this;
            foreach (var child in Children.SelectMany(c => c.SelfAndDescendants())) yield return child;
        }
    }

    public partial class GuardedObject
    {
        public GuardedObject() { }
        internal GuardedObject(Object guarded) { ObjectGuarded = guarded; }
        public Object ObjectGuarded { get; internal set; }
        public void ReleaseGuard() { }
    }

    public partial class IncompleteLink
    {
        public Aid AIDLink { get; set; }
        public RidNS[] RIDList { get; set; }
    }

    public partial class Filter
    {
        public Aid AID { get; set; }
        public FilterOperation Operation { get; set; }
        public Value OperationValue { get; } = new Value();
        public void Dispose() { }

        internal bool Matches(Object candidate)
        {
            object expected = null;
            OperationValue.GetValue(ref expected);
            if (Operation == FilterOperation.TYPE)
            {
                return Equals(candidate.ClassObject?.RID, expected);
            }
            object actual = null;
            return candidate.Variables.TryGetValue(AID?.AID ?? 0, out var stored) && stored.GetValue(ref actual).Succeeded && Equals(actual, expected);
        }
    }

    public partial class ServiceCBData
    {
        public ServiceCBData(Error result) { Result = result; }
        public Error Result { get; }
    }

    public partial class Iterator
    {
        private IList<Object> m_Objects = new List<Object>();
        private int m_Position;

        public Object CurrentObject => m_Position < m_Objects.Count ? m_Objects[m_Position] : null;

        public Error InitForEachChildIterator(Object parent)
        {
            m_Objects = parent.Children.ToList();
            m_Position = 0;
            return Error.Ok;
        }

        public void Next() => m_Position++;
    }

    public partial class TypeInfo
    {
        private Object m_Object;

        public Error SetObject(Object typeObject)
        {
            m_Object = typeObject;
            return Error.Ok;
        }

        public IEnumerable<T> GetMembers<T>() => m_Object?.Children.OfType<T>() ?? Enumerable.Empty<T>();
    }

    public partial class Subscription
    {
        internal readonly List<SubscriptionAttributeReference> References = new List<SubscriptionAttributeReference>();
        internal ClientSession.NotificationCBHandler Notification { get; set; }

        public Error SetObject(Object subscriptionObject)
        {
            if (!(subscriptionObject is Subscription source))
            {
                return new Error(ErrorCode.OmErrWrongValueType);
            }
            lock (ProxyRoot.Sync)
            {
                CopyFrom(source);
                References.Clear();
                References.AddRange(source.References);
            }
            Notification = source.Notification;
            return Error.Ok;
        }

        public Error AddAttributeReference(ref uint serial, Rid target, Aid aid, Rid valueBuffer, byte priority)
        {
            References.Add(new SubscriptionAttributeReference(target, aid));
            serial = (uint)References.Count;
            return Error.Ok;
        }

        public SubscriptionReferenceIterator getAttributeReferenceIterator() => new SubscriptionReferenceIterator(References);
    }

    public partial class SubscriptionAttributeReference
    {
        private readonly Rid m_Target;
        private readonly Aid m_Aid;
        private Value m_Value;
        private bool m_Transmitted;

        internal SubscriptionAttributeReference(Rid target, Aid aid)
        {
            m_Target = target;
            m_Aid = aid;
        }

        public int getAccessResult() => m_Value != null ? 1 : 0;
        public Rid getTargetRID() => m_Target;
        public Aid getTargetAID() => m_Aid;
        public bool GetFlagTransmitted() => m_Transmitted;
        public void SetFlagTransmitted(bool transmitted) => m_Transmitted = transmitted;

        public Error getTargetValue(ref Value value)
        {
            if (m_Value == null)
            {
                return new Error(ErrorCode.OmErrObjectNotFound);
            }
            value = m_Value.Copy();
            return Error.Ok;
        }

        internal bool Update(uint rid, uint aid, Value value)
        {
            if (m_Target?.RID != rid || m_Aid?.AID != aid)
            {
                return false;
            }
            m_Value = value.Copy();
            m_Transmitted = true;
            return true;
        }
    }

    public partial class SubscriptionReferenceIterator
    {
        private readonly List<SubscriptionAttributeReference> m_References;
        private int m_Position;

        internal SubscriptionReferenceIterator(IEnumerable<SubscriptionAttributeReference> references)
        {
            m_References = references.ToList();
        }

        public SubscriptionAttributeReference Current => m_Position < m_References.Count ? m_References[m_Position] : null;

        public void Next() => m_Position++;

        public void AdvanceNextTransmitted(bool resetFlag)
        {
            do
            {
                m_Position++;
            }
            while (Current != null && !Current.GetFlagTransmitted());
            if (resetFlag) Current?.SetFlagTransmitted(false);
        }

        public void Cleanup() => m_References.Clear();
    }

    public partial class ProxyRoot
    {
        internal static readonly object Sync = new object();
        internal readonly Dictionary<uint, Object> Objects = new Dictionary<uint, Object>();

        public Error GetObjectFromID(uint rid, ref Object obj)
        {
            lock (Sync)
            {
                if (!Objects.TryGetValue(rid, out var found))
                {
                    return new Error(ErrorCode.OmErrObjectNotFound);
                }
                obj = found;
            }
            return Error.Ok;
        }

        public Error GetObjectFromID(uint rid, ref GuardedObject obj)
        {
            Object found = null;
            var error = GetObjectFromID(rid, ref found);
            obj = new GuardedObject(found);
            return error;
        }

        internal void Add(Object obj)
        {
            lock (Sync) foreach (var o in obj.SelfAndDescendants()) Objects[o.RID.RID] = o;
        }
    }

    public partial class OomClientEngine : ProxyRoot
    {
        public new Error GetObjectFromID(uint rid, out GuardedObject obj)
        {
            obj = null;
            return base.GetObjectFromID(rid, ref obj);
        }
    }

    public partial class ClientSession : IDisposable
    {
        public delegate void NotificationCBHandler(ServiceCBData callbackData, Object subscriptionObject, int changedElements);
        public delegate void DeleteCBHandler(ServiceCBData callbackData, Rid rid);

        private const uint EnableAid = 2687, RequestAid = 2693, CreditAid = 2711;
        private static uint s_NextTemporaryRid = 0x40000000u;
        private readonly OomClientEngine m_Root = new OomClientEngine();
        // The controller this session is connected to: the one that offered its memory while the session was opened.
        private readonly IProcessMemory m_Controller = OfferedController;

        /// <summary>
        /// Set by the controller between its preparing and finishing of a connection (the stand-in's network).
        /// </summary>
        public static IProcessMemory OfferedController { get; set; }

        public ClientSession()
        {
            var sessionObject = new Object { RID = ServerSessionRID, Name = "ServerSession" };
            m_Root.Add(sessionObject);
            // The controller's hardware root (its devices hang below it, on its local connection) and its blocks' root, as
            // its configuration gives them.
            var hardware = new Object { RID = new Rid(2u), Name = "Hardware" };
            var blocks = new Object { RID = new Rid(3u), Name = "Blocks" };
            if (m_Controller is IControllerConfiguration configuration)
            {
                Object local = null, child = null;
                hardware.CreateChildObject(new Rid(2131u), ref local);
                local.Name = "Local";
                foreach (var module in configuration.Modules)
                {
                    local.CreateChildObject(new Rid(2273u), ref child);
                    child.Name = module.Name;
                    child.Variables[2266u] = new Value(module.Laddr);
                    child.Variables[2316u] = new Value(new Dictionary<uint, object> { { 3496u, module.InputBase }, { 3497u, module.InputLength }, { 3498u, module.OutputBase }, { 3499u, module.OutputLength } });
                    if (module.FailSafe)
                    {
                        // a fail-safe module's F-parameters: its type (257) at byte 4
                        var parameters = new byte[12];
                        BitConverter.GetBytes((short)257).CopyTo(parameters, 4);
                        child.Variables[7761u] = new Value(parameters);
                    }
                    child = null;
                }
                foreach (var block in configuration.DataBlocks)
                {
                    blocks.CreateChildObject(new Rid(2574u), ref child);
                    child.Name = "DB" + block.Number;
                    child.Variables[2521u] = new Value(block.Number);
                    // its flags: fail-safe
                    child.Variables[234u] = new Value(block.FailSafe ? 0x40000000u : 0u);
                    child = null;
                }
            }
            m_Root.Add(hardware);
            m_Root.Add(blocks);
        }

        public ProxyRoot ProxyObjectRoot => ObjectState == ObjectStateType.OmsNonExistent ? null : m_Root;
        public Rid ServerSessionRID { get; } = new Rid(0x100u);
        public ObjectStateType ObjectState { get; private set; }

        public Rid GetNextTemporyRID()
        {
            lock (ProxyRoot.Sync) return new Rid(s_NextTemporaryRid++);
        }

        public Error Explore(Rid rid, bool recursive, Object target, ref int serial)
        {
            lock (ProxyRoot.Sync)
            {
                if (!m_Root.Objects.TryGetValue(rid.RID, out var found))
                {
                    return new Error(ErrorCode.OmErrObjectNotFound);
                }
                target.CopyFrom(found);
            }
            return Error.Ok;
        }

        public Error Explore(Rid rid, Aid aids, bool recursive, Filter[] filters, Aid[] attributes, ref Object[] objects, ref int serial)
        {
            Object parent = null;
            return Explore(rid, aids, recursive, filters, attributes, ref objects, ref serial, false, false, false, ref parent);
        }

        public Error Explore(Rid rid, Aid aids, bool recursive, Filter[] filters, Aid[] attributes, ref Object[] objects, ref int count,
            bool withParent, bool withClass, bool withLinks, ref Object parent)
        {
            lock (ProxyRoot.Sync)
            {
                if (!m_Root.Objects.TryGetValue(rid.RID, out var found))
                {
                    return new Error(ErrorCode.OmErrObjectNotFound);
                }
                IEnumerable<Object> candidates = recursive ? found.SelfAndDescendants().Skip(1) : found.Children;
                objects = candidates.Where(o => filters == null || filters.All(f => f.Matches(o))).ToArray();
                count = objects.Length;
                parent = found;
            }
            return Error.Ok;
        }

        public Error CreateSubscription(ref Subscription subscription, SubscriptionRouteMode routeMode, int credits, NotificationCBHandler notification)
        {
            subscription = subscription ?? new Subscription();
            subscription.Notification = notification;
            return Error.Ok;
        }

        public Error ModifySubscription(Rid rid, ref Subscription subscription, bool withReferences)
        {
            Object found = null;
            var error = m_Root.GetObjectFromID(rid.RID, ref found);
            if (error.Succeeded)
            {
                subscription = subscription ?? new Subscription();
                error = subscription.SetObject(found);
            }
            return error;
        }

        public Error BeginSequence(ServiceTransactionType type, Value reference, ref byte transactionNumber, ref int transferOption) => Error.Ok;

        public Error EndSequence(bool rollback, ref int transferOption, ref Object result) => Error.Ok;

        public Error DownloadObject(Object obj, bool withChildren, byte transactionNumber, DownloadObjectCBHandler callback, ref int transferOption)
        {
            Register(obj);
            callback?.Invoke(new ServiceCBData(Error.Ok), obj, new ActivateResponse[0]);
            return Error.Ok;
        }

        public Error DownloadSubscription(Subscription subscription, byte transactionNumber, ref int transferOption)
        {
            Register(subscription);
            return Error.Ok;
        }

        public Error DownloadSubscriptionCB(Subscription subscription, byte transactionNumber, DownloadObjectCBHandler callback)
        {
            Register(subscription);
            callback?.Invoke(new ServiceCBData(Error.Ok), subscription, new ActivateResponse[0]);
            return Error.Ok;
        }

        public Error SetVariableRemote(Rid rid, Aid aid, Value value, int elements, ref int remoteError)
        {
            Object target;
            lock (ProxyRoot.Sync)
            {
                if (!m_Root.Objects.TryGetValue(rid.RID, out target))
                {
                    return new Error(ErrorCode.OmErrObjectNotFound);
                }
                target.Variables[aid.AID] = value.Copy();
            }
            remoteError = 0;
            Publish(rid.RID, aid.AID, value);
            // A credit on a subscription reference lets the enabled jobs it is linked to run once and report their result.
            if (aid.AID == CreditAid)
            {
                foreach (var job in target.IncompleteLinks.Where(l => l.AIDLink?.AID == (uint)TisCollOffsetEnum.TIS_SubsRefTargetRIDs).SelectMany(l => l.RIDList))
                {
                    RunJob(job.RID);
                }
            }
            return Error.Ok;
        }

        private void Publish(uint rid, uint aid, Value value)
        {
            List<KeyValuePair<Subscription, int>> changes;
            lock (ProxyRoot.Sync)
            {
                changes = m_Root.Objects.Values.OfType<Subscription>().Select(s => new KeyValuePair<Subscription, int>(s, s.References.Count(r => r.Update(rid, aid, value)))).ToList();
            }
            foreach (var changed in changes.Where(c => c.Value > 0))
            {
                changed.Key.Notification?.Invoke(new ServiceCBData(Error.Ok), changed.Key, changed.Value);
            }
        }

        private void RunJob(uint rid)
        {
            bool enabled = false;
            byte[] request = null;
            Object job;
            lock (ProxyRoot.Sync)
            {
                if (m_Controller == null || !m_Root.Objects.TryGetValue(rid, out job) || !job.Variables.TryGetValue(EnableAid, out var enable)
                    || enable.GetValue(ref enabled).Failed || !enabled || !job.Variables.TryGetValue(RequestAid, out var requestValue) || requestValue.GetValue(ref request).Failed)
                {
                    return;
                }
            }
            var result = new Value(TisJob.Run(request, m_Controller));
            lock (ProxyRoot.Sync) job.Variables[(uint)AbstractTisJob.Attribute_Ids.Col_MonResult_Aid] = result;
            Publish(rid, (uint)AbstractTisJob.Attribute_Ids.Col_MonResult_Aid, result);
        }

        internal void AddForceJob(byte[] request)
        {
            const uint TisSubsystemRid = 11, TriggerAid = 2694, JobCounterAid = 3627;
            Value counter;
            lock (ProxyRoot.Sync)
            {
                if (!m_Root.Objects.TryGetValue(TisSubsystemRid, out var subsystem))
                {
                    m_Root.Add(subsystem = new Object { RID = new Rid(TisSubsystemRid), Name = "TIS" });
                }
                Object job = null;
                subsystem.CreateChildObject(new Rid(0), ref job, GetNextTemporyRID());
                job.Variables[EnableAid] = new Value(true);
                job.Variables[TriggerAid] = new Value(new byte[] { 0x10, 4 });
                job.Variables[RequestAid] = new Value(request);
                m_Root.Add(job);
                uint count = 0;
                if (subsystem.Variables.TryGetValue(JobCounterAid, out var old)) old.GetValue(ref count);
                subsystem.Variables[JobCounterAid] = counter = new Value(count + 1);
            }
            Publish(TisSubsystemRid, JobCounterAid, counter);
        }

        public Error DeleteObjectRemoteCB(Rid rid, byte transactionNumber, DeleteCBHandler callback) => Delete(rid, callback);

        public Error DeleteSubscriptionCB(Rid rid, DeleteCBHandler callback) => Delete(rid, callback);

        public void Dispose()
        {
            ObjectState = ObjectStateType.OmsNonExistent;
            lock (ProxyRoot.Sync) m_Root.Objects.Clear();
        }

        private void Register(Object obj)
        {
            if (obj.RID.RID == 0)
            {
                obj.RID = GetNextTemporyRID();
            }
            m_Root.Add(obj);
        }

        private Error Delete(Rid rid, DeleteCBHandler callback)
        {
            Error error;
            lock (ProxyRoot.Sync) error = Error.Of(rid != null && m_Root.Objects.Remove(rid.RID), ErrorCode.OmErrObjectNotFound);
            callback?.Invoke(new ServiceCBData(error), rid);
            return error;
        }
    }

    /// <summary>
    /// The platform's force table as the controller gets it: its entries (an input, output or marker bit, byte, word,
    /// double or long word, and the value) make one enabled force job below the controller's TIS subsystem (RID 11: the
    /// job's enable, trigger (a smart event) and request, the force request's header and an item per entry), and the
    /// subsystem's job counter is raised, which the controller reports to the subscriptions on it. The controller keeps no
    /// forced value: no job of the stand-in's runs it.
    /// </summary>
    public class ForceTable
    {
        private static readonly int[] Widths = { 1, 8, 16, 32, 64 };
        private readonly List<byte> m_Request = new List<byte> { 0x40, 0, 0x32, 4 };

        public void Add(ProcessArea area, bool peripheral, long bitOffset, int bitWidth, byte[] value)
        {
            bool bit = bitWidth == 1;
            byte[] offset = BitConverter.GetBytes(bit ? bitOffset : bitOffset / 8).Reverse().SkipWhile(b => b == 0).DefaultIfEmpty().ToArray();
            int areaCode = area == ProcessArea.Input ? (peripheral ? 4 : 1) : area == ProcessArea.Output ? (peripheral ? 5 : 2) : 3;
            m_Request.AddRange(new byte[] { 0x8C, 0, 0x04, (byte)Array.IndexOf(Widths, bitWidth), 0x05, (byte)((bit ? 0x60 : 0x80) | areaCode << 2 | offset.Length - 1) });
            m_Request.AddRange(offset);
            m_Request.AddRange(new byte[] { 0x06, 0x06, (byte)value.Length });
            m_Request.AddRange(value.Reverse());
        }

        public void Force(ClientSession session) => session.AddForceJob(m_Request.ToArray());
    }

    /// <summary>
    /// The controller's configuration as its download gave it, which its object model shows: its I/O modules (name,
    /// logical address, first input and output byte and their counts, fail-safe or not) and its data blocks.
    /// </summary>
    public interface IControllerConfiguration
    {
        IEnumerable<(string Name, ushort Laddr, uint InputBase, ushort InputLength, uint OutputBase, ushort OutputLength, bool FailSafe)> Modules { get; }
        IEnumerable<(ushort Number, bool FailSafe)> DataBlocks { get; }
    }

    /// <summary>
    /// The controller's process memory as its TIS jobs read and write it: an area (a data block by its number), a bit
    /// offset and a width in bits; values in the controller's byte order, a bit as one byte 0 or 1.
    /// </summary>
    public interface IProcessMemory
    {
        byte[] Read(ProcessArea area, ulong number, long bitOffset, int bitWidth);
        void Write(ProcessArea area, ulong number, long bitOffset, int bitWidth, byte[] value);
    }

    public enum ProcessArea { Input, Output, Memory, Timer, Counter, DataBlock }

    /// <summary>
    /// The controller's TIS subsystem running one job: the request's header gives the result buffer's size and the job
    /// type; each item gives result offsets (value, validity), a data address and, to modify it, a value. A monitored
    /// value is put into the result at its offset; a validity stays 0 (valid).
    /// </summary>
    internal static class TisJob
    {
        private static readonly int[] Widths = { 1, 8, 16, 32, 64 };

        internal static byte[] Run(byte[] request, IProcessMemory memory)
        {
            int position = 0;
            var result = new byte[Number(request, ref position, out _, 2)];
            long valueOffset = 0;
            while (position < request.Length)
            {
                byte token = request[position];
                if (token == 0x32)
                {
                    // the job type, or the mark before the inputs that are read at the cycle's start
                    position += 2;
                }
                else if (token == 0x04)
                {
                    int width = Widths[request[position + 1]];
                    position += 3;
                    Address(request, ref position, width, out var area, out ulong number, out long bitOffset);
                    if (position < request.Length && request[position] == 0x06)
                    {
                        position++;
                        long length = Number(request, ref position, out _, 1);
                        memory.Write(area, number, bitOffset, width, request.Skip(position).Take((int)length).ToArray());
                        position += (int)length;
                    }
                    else
                    {
                        memory.Read(area, number, bitOffset, width).CopyTo(result, valueOffset);
                    }
                }
                else
                {
                    long offset = Number(request, ref position, out byte start, 2);
                    valueOffset = start == 0x80 ? offset : valueOffset;
                }
            }
            return result;
        }

        private static void Address(byte[] request, ref int position, int width, out ProcessArea area, out ulong number, out long bitOffset)
        {
            byte start = request[position];
            number = 0;
            if (start == 0x1E || start == 0x1F)
            {
                // a timer or counter by its number: 0 and 1 literally, else length-coded
                position++;
                area = start == 0x1E ? ProcessArea.Timer : ProcessArea.Counter;
                bitOffset = (request[position] <= 1 ? request[position++] : Number(request, ref position, out _, 2)) * 8;
                return;
            }
            if ((start & 0xC0) == 0xC0)
            {
                // a data block: its number (with the block's range in the low 2 bits), then the offset
                position++;
                area = ProcessArea.DataBlock;
                number = (ulong)Bytes(request, ref position, ((start >> 2) & 3) + 1) >> 2;
                bitOffset = Bytes(request, ref position, (start & 3) + 1) * ((start & 0x10) != 0 ? 8 : 1);
                return;
            }
            // inputs, outputs, markers (peripheral inputs and outputs in the same images); a bit address counts bits
            long offset = Number(request, ref position, out byte mode, 2);
            area = new[] { ProcessArea.Input, ProcessArea.Output, ProcessArea.Memory, ProcessArea.Input, ProcessArea.Output }[((mode & 0x1C) >> 2) - 1];
            bitOffset = (mode & 0xE0) == 0x60 ? offset : offset * 8;
        }

        // A start byte whose low bits give the length less one of the big-endian value that follows.
        private static long Number(byte[] buffer, ref int position, out byte start, int lengthBits)
        {
            int mask = (1 << lengthBits) - 1;
            start = (byte)(buffer[position] & ~mask);
            int length = (buffer[position++] & mask) + 1;
            return Bytes(buffer, ref position, length);
        }

        private static long Bytes(byte[] buffer, ref int position, int length)
        {
            long value = buffer.Skip(position).Take(length).Aggregate(0L, (sum, b) => (sum << 8) | b);
            position += length;
            return value;
        }
    }

    public partial interface ILoadConnection
    {
        ClientSession ClientSession { get; }
    }

    public partial interface IDownload
    {
        long CalculateTotalDownloadSize(int id);
        bool CanCalculateTotalDownloadSize(int id);
        void Dispose();
        bool Download(int id);
        void Init(int id, global::Siemens.Automation.CommonServices.ICommand command, global::Siemens.Automation.CommonServices.IMessagePathFactory messagePathFactory,
            ILoadMessageHeadline loadMessageHeadline, ILoadConnection loadConnection, global::Siemens.Automation.Basics.IDomainServiceProcessState domainServiceProcessState,
            ILoadData loadData, ILoadCommonData loadCommonData);
        bool PostDeviceDownload(int id);
        bool PostTargetDownload(int id);
        bool PreDeviceDownload(int id);
        bool PreTargetDownload(int id);
    }

    public struct MemberOffset
    {
        public uint Absolute { get; set; }
        public uint BitAbsolute { get; set; }
        public uint Classic { get; set; }
        public uint BitClassic { get; set; }
        public uint Nena { get; set; }
        public uint BitNena { get; set; }
        public uint Retain { get; set; }
        public uint Volatile { get; set; }
    }

    public partial interface IMember
    {
        string Name { get; }
        bool HmiAccessible { get; }
    }

    public partial interface IDataType { SoftDataType Sdt { get; } }
    public partial interface IScalar : IMember { }
    public partial interface IString : IMember { uint StringLength { get; } }
    public partial interface IStructureRef : IMember { ulong RidOfNestedTypeInfo { get; } }
    public partial interface IArray : IMember { object Padding { get; } }
    public partial interface IArrayOfScalar : IArray { ArrayDimension[] Dimensions { get; } }
    public partial interface IArrayOfString : IArray { uint StringLength { get; } ArrayDimension[] Dimensions { get; } }
    public partial interface IArrayOfStructure : IArray { ulong RidOfNestedTypeInfo { get; } ArrayDimension[] Dimensions { get; } }
    public partial interface IPlainMember : IMember { MemberOffset Offset { get; } bool IsClassic { get; } bool IsRetain { get; } }
    public partial interface IMultiInstanceMember : IMember { MemberOffset Offset { get; } }
    public partial interface IStructMember : IMember { MemberOffset Offset { get; } }
    public partial interface ISimplePadding { uint SizeClassic { get; } uint SizeNena { get; } }
    public partial interface IFunctionBlockPadding { uint SizeClassic { get; } uint SizeVolatile { get; } uint SizeRetain { get; } }
}
