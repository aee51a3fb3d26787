// Stand-in for the advanced PLC simulator API: one simulated controller held in memory (operating state, the tag list of
// the program downloaded to its address with the values written, sync point event); it runs no program logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Siemens.Welrator.Simulation.Runtime
{
    public interface IInstance
    {
        EOperatingState OperatingState { get; }

        EOperatingMode OperatingMode { get; set; }

        string StoragePath { get; }

        void PowerOn(uint timeoutMs);

        void PowerOff(uint timeoutMs);

        void Run(uint timeoutMs);

        void RunToNextSyncPoint();

        void StartProcessing(long timeInNanoseconds);

        void RegisterOnSyncPointReachedEvent();

        void UnregisterOnSyncPointReachedEvent();

        SOnSyncPointReachedResult WaitForOnSyncPointReachedEvent(uint timeoutMs);

        void UpdateTagList(ETagListDetails details, bool isHmiVisibleOnly, string dataBlockFilterList = "");

        void SetIPSuite(uint interfaceId, SIPSuite4 ipSuite, bool isRemanent);

        SDataValue Read(string tag);

        void Write(string tag, SDataValue value);

        string ReadString(string tag);

        void WriteString(string tag, object value);

        string ReadWString(string tag);

        void WriteWString(string tag, object value);

        void CleanupStoragePath();

        void UnregisterInstance();
    }

    /// <summary>In-memory simulated controller: states change as commanded, tags return what was written.</summary>
    internal class Instance : IInstance
    {
        private readonly Dictionary<string, SDataValue> m_Values = new Dictionary<string, SDataValue>();
        private readonly Dictionary<string, string> m_Strings = new Dictionary<string, string>();
        private readonly Dictionary<uint, SIPSuite4> m_IpSuites = new Dictionary<uint, SIPSuite4>();
        private readonly AutoResetEvent m_SyncPointReached = new AutoResetEvent(false);
        private bool m_SyncPointEventRegistered;

        internal Instance(ECPUType cpuType, string name)
        {
            CPUType = cpuType;
            Name = name;
            StoragePath = Path.Combine(Path.GetTempPath(), "Simulation.Runtime", name);
        }

        public string Name { get; }

        public ECPUType CPUType { get; }

        public EOperatingState OperatingState { get; private set; }

        public EOperatingMode OperatingMode { get; set; }

        public string StoragePath { get; }

        /// <summary>
        /// timeoutMs is ignored and the state changes at once, whereas the advanced PLC simulator
        /// API waits up to the timeout and throws if the controller has not started.
        /// </summary>
        public void PowerOn(uint timeoutMs)
        {
            if (OperatingState != EOperatingState.Off && OperatingState != EOperatingState.ShuttingDown)
            {
                throw new SimulationRuntimeException("The instance is already powered on.");
            }

            Directory.CreateDirectory(StoragePath);
            OperatingState = EOperatingState.Stop;
        }

        public void PowerOff(uint timeoutMs)
        {
            OperatingState = EOperatingState.Off;
        }

        public void Run(uint timeoutMs)
        {
            RequirePoweredOn();
            if (OperatingMode == EOperatingMode.Default)
            {
                OperatingState = EOperatingState.Run;
                return;
            }

            // In the synchronised modes the controller stops at the first sync point.
            ReachSyncPoint();
        }

        public void RunToNextSyncPoint()
        {
            RequirePoweredOn();
            ReachSyncPoint();
        }

        /// <summary>
        /// The time argument is ignored, and every call freezes at once, whereas the simulator API
        /// first processes for the given time span before reaching the sync point.
        /// </summary>
        public void StartProcessing(long timeInNanoseconds)
        {
            RequirePoweredOn();
            ReachSyncPoint();
        }

        public void RegisterOnSyncPointReachedEvent()
        {
            m_SyncPointEventRegistered = true;
        }

        public void UnregisterOnSyncPointReachedEvent()
        {
            m_SyncPointEventRegistered = false;
        }

        public SOnSyncPointReachedResult WaitForOnSyncPointReachedEvent(uint timeoutMs)
        {
            bool reached = m_SyncPointEventRegistered && m_SyncPointReached.WaitOne((int)Math.Min(timeoutMs, int.MaxValue));
            return new SOnSyncPointReachedResult(reached ? ERuntimeErrorCode.OK : ERuntimeErrorCode.Timeout);
        }

        /// <summary>
        /// The tag list of the program downloaded to the instance's address (interface 0): the file
        /// &lt;temp&gt;/Simulation.Runtime/Downloads/&lt;address&gt;, a tag a line (DB.member, type, start value), the data
        /// blocks limited to those the filter list names ("DB", ...) when one is given; each tag holds its start value.
        /// </summary>
        public void UpdateTagList(ETagListDetails details, bool isHmiVisibleOnly, string dataBlockFilterList = "")
        {
            RequirePoweredOn();
            // With IOMCT this stub loads every line of the file, data block tags included, whereas
            // that detail level of the simulator API leaves data blocks out. isHmiVisibleOnly is
            // not looked at.
            string program = m_IpSuites.TryGetValue(0, out SIPSuite4 suite) ? Path.Combine(Path.GetTempPath(), "Simulation.Runtime", "Downloads", suite.IPAddress) : null;
            if (program == null || !File.Exists(program))
            {
                throw new SimulationRuntimeException("No program is downloaded to the instance.");
            }

            var blocks = (dataBlockFilterList ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            m_Values.Clear();
            foreach (string[] tag in File.ReadAllLines(program).Select(line => line.Split('\t')))
            {
                if (details == ETagListDetails.IOMCT || blocks.Length == 0 || blocks.Any(block => tag[0].StartsWith(block.Trim('"') + ".", StringComparison.Ordinal)))
                {
                    var value = new SDataValue { Type = s_Types[tag[1]].Key };
                    object boxed = value;
                    FieldInfo field = typeof(SDataValue).GetField(s_Types[tag[1]].Value);
                    field.SetValue(boxed, Convert.ChangeType(string.IsNullOrEmpty(tag[2]) ? "0" : tag[2], field.FieldType, CultureInfo.InvariantCulture));
                    m_Values[tag[0]] = (SDataValue)boxed;
                }
            }
        }

        // The elementary types of a tag: the value's type and the field that holds it.
        private static readonly Dictionary<string, KeyValuePair<EPrimitiveDataType, string>> s_Types = new Dictionary<string, KeyValuePair<EPrimitiveDataType, string>>(StringComparer.OrdinalIgnoreCase)
        {
            ["Bool"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_BOOL, "Bool"),
            ["SInt"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_INT8, "Int8"),
            ["Int"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_INT16, "Int16"),
            ["DInt"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_INT32, "Int32"),
            ["LInt"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_INT64, "Int64"),
            ["USInt"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_UINT8, "UInt8"),
            ["UInt"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_UINT16, "UInt16"),
            ["UDInt"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_UINT32, "UInt32"),
            ["ULInt"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_UINT64, "UInt64"),
            ["Real"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_FLOAT, "Float"),
            ["LReal"] = new KeyValuePair<EPrimitiveDataType, string>(EPrimitiveDataType.EPDT_DOUBLE, "Double"),
        };

        public void SetIPSuite(uint interfaceId, SIPSuite4 ipSuite, bool isRemanent)
        {
            // isRemanent is ignored. Setting the suite only records it for UpdateTagList to find
            // the download file.
            m_IpSuites[interfaceId] = ipSuite ?? throw new ArgumentNullException(nameof(ipSuite));
        }

        public SDataValue Read(string tag)
        {
            if (!m_Values.TryGetValue(tag ?? string.Empty, out SDataValue value))
            {
                throw new SimulationRuntimeException("Unknown tag: " + tag);
            }

            return value;
        }

        public void Write(string tag, SDataValue value)
        {
            Read(tag);
            m_Values[tag] = value;
        }

        public string ReadString(string tag)
        {
            return ReadText(tag);
        }

        public void WriteString(string tag, object value)
        {
            // Strings are kept apart from the tag list, so any name is accepted and can be read
            // back later. The simulator API instead rejects a tag that is not in the instance's
            // tag list.
            m_Strings[tag ?? throw new ArgumentNullException(nameof(tag))] = value?.ToString();
        }

        public string ReadWString(string tag)
        {
            return ReadText(tag);
        }

        public void WriteWString(string tag, object value)
        {
            m_Strings[tag ?? throw new ArgumentNullException(nameof(tag))] = value?.ToString();
        }

        public void CleanupStoragePath()
        {
            if (OperatingState != EOperatingState.Off)
            {
                throw new SimulationRuntimeException("The instance must be powered off.");
            }

            if (Directory.Exists(StoragePath))
            {
                Directory.Delete(StoragePath, true);
            }
        }

        public void UnregisterInstance()
        {
            SimulationRuntimeManager.Unregister(this);
        }

        private string ReadText(string tag)
        {
            if (!m_Strings.TryGetValue(tag ?? string.Empty, out string value))
            {
                throw new SimulationRuntimeException("Unknown tag: " + tag);
            }

            return value;
        }

        private void ReachSyncPoint()
        {
            OperatingState = EOperatingState.Freeze;
            if (m_SyncPointEventRegistered)
            {
                m_SyncPointReached.Set();
            }
        }

        private void RequirePoweredOn()
        {
            if (OperatingState == EOperatingState.Off || OperatingState == EOperatingState.ShuttingDown)
            {
                throw new SimulationRuntimeException("The instance is powered off.");
            }
        }
    }

    /// <summary>Registry of the simulated instances of this process.</summary>
    public static class SimulationRuntimeManager
    {
        private static readonly Dictionary<string, Instance> s_Instances = new Dictionary<string, Instance>();

        /// <summary>
        /// Always true here, whereas the simulator API reports whether its runtime manager can be
        /// reached and whether it has been initialised.
        /// </summary>
        public static bool IsRuntimeManagerAvailable => true;

        public static bool IsInitialized => true;

        public static IInstance RegisterInstance(ECPUType cpuType, string instanceName)
        {
            if (string.IsNullOrEmpty(instanceName))
            {
                throw new SimulationInitializationException("An instance needs a name.");
            }

            lock (s_Instances)
            {
                if (s_Instances.ContainsKey(instanceName))
                {
                    throw new SimulationInitializationException("An instance of this name is registered already: " + instanceName);
                }

                var instance = new Instance(cpuType, instanceName);
                s_Instances.Add(instanceName, instance);
                return instance;
            }
        }

        internal static void Unregister(Instance instance)
        {
            lock (s_Instances)
            {
                s_Instances.Remove(instance.Name);
            }
        }
    }
}
