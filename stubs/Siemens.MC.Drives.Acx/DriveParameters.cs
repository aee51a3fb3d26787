// Stand-in for the drive-configuration host's parameter list of a drive object (Siemens.MC.Drives.Acx, outside host):
// the drive's DCC time slices (p21000), its charts' consistency information (p21047, p21048) and the DCC parameters the charts create on a drive object (their runtime groups from 21100, a user's 21500..25999), their descriptions
// and values, value-change subscriptions, and the compilation results the host keeps per chart.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DccJob;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc
{
    /// <summary>The host's parameter managers (DLC DccBasisDlcServiceIds.s_ParameterManagerFactory): one per drive object.</summary>
    public class DccParameterManagerFactory : ServiceDlc, IDccParameterManagerFactory
    {
        private static readonly ConditionalWeakTable<ICoreObject, DccParameterManager> s_Managers = new ConditionalWeakTable<ICoreObject, DccParameterManager>();

        public IDccParameterManager CreateDccParameterManager(ICoreObject driveObject) => s_Managers.GetValue(driveObject, d => new DccParameterManager());
    }

    /// <summary>The DCC parameters of one drive object.</summary>
    public class DccParameterManager : IDccParameterManager, IDccParameterJobProvider
    {
        /// <summary>The drive object's parameters the filter takes (offline: the values are the project's); an array parameter asked by index gives those elements.</summary>
        public DccSyncJob<IEnumerable<IDccParameter>> GetParametersSync(DccParameterFilter filter)
            => new DccSyncJob<IEnumerable<IDccParameter>>(() => m_Parameters.Values.Where(p => filter.Matches(p.Description)).SelectMany(p => Elements(p, filter)).ToList());

        private static IEnumerable<IDccParameter> Elements(DriveParameter parameter, DccParameterFilter filter)
        {
            var indices = filter.ParameterIdentifiers.Where(id => id.ParameterNumber == parameter.Description.ParameterNumber && id.HasIndex).ToList();
            return !(parameter.Value is Array values) || indices.Count == 0 ? new IDccParameter[] { parameter }
                : indices.Where(id => id.ParameterIndex < values.Length).Select(id => new DriveParameter(parameter.ChartName, parameter.Description, values.GetValue(id.ParameterIndex)) { Index = id });
        }

        public DccSyncJob<object> RefreshOnlineParameterValuesSync(DccParameterFilter filter) => new DccSyncJob<object>(() => null);

        public const ushort FirstDccParameterNumber = 21500;
        public const ushort LastDccParameterNumber = 25999;

        private readonly SortedDictionary<ushort, DriveParameter> m_Parameters = new SortedDictionary<ushort, DriveParameter>();
        private readonly List<Subscription> m_Subscriptions = new List<Subscription>();
        private readonly Dictionary<string, Dictionary<string, CoreBlob>> m_CompilationResults = new Dictionary<string, Dictionary<string, CoreBlob>>();

        /// <summary>The drive's own parameter of the DCC time slices (p21000): the stand-in's drive offers the software time slice.</summary>
        public const ushort TimeSlicesParameterNumber = 21000;
        public const short SoftwareTimeSlice = 1001;

        public DccParameterManager()
        {
            var timeSlices = new DccParameterDescriptionHolder(TimeSlicesParameterNumber, "DCC time slices", acxdatatype.ACX_INT, acxdisplaytype.ACX_DEC, 0,
                false, BicoInputType.NotABico, BicoOutputFlags.None, SoftwareTimeSlice, short.MinValue, short.MaxValue, null)
            {
                EnumValuesAndTexts = new Dictionary<int, string> { [SoftwareTimeSlice] = "Software time slice" }
            };
            m_Parameters[TimeSlicesParameterNumber] = new DriveParameter(null, timeSlices, SoftwareTimeSlice);
            // the drive's consistency information of its compiled charts: the fingerprints' count (p21047) and the fingerprints (p21048)
            m_Parameters[21047] = new DriveParameter(null, new DccParameterDescriptionHolder(21047, "DCC fingerprints count", acxdatatype.ACX_DATA_UINT, acxdisplaytype.ACX_DEC, 0,
                false, BicoInputType.NotABico, BicoOutputFlags.None, (ushort)0, ushort.MinValue, ushort.MaxValue, null), (ushort)0);
            m_Parameters[21048] = new DriveParameter(null, new DccParameterDescriptionHolder(21048, "DCC fingerprints", acxdatatype.ACX_DATA_UDINT, acxdisplaytype.ACX_DEC, 0,
                false, BicoInputType.NotABico, BicoOutputFlags.None, 0u, uint.MinValue, uint.MaxValue, null), new uint[0]);
        }

        public IEnumerable<IDccParameter> Parameters => m_Parameters.Values;

        /// <summary>The parameters a chart's DCC part holds.</summary>
        public IList<IDccParameter> ParametersOf(string chartName) => m_Parameters.Values.Where(p => p.ChartName == chartName).ToList<IDccParameter>();

        public bool IsParameterAlreadyDefined(ushort parameterNumber) => m_Parameters.ContainsKey(parameterNumber);

        public ushort GetNextFreeParameterNumber()
        {
            for (ushort number = FirstDccParameterNumber; number <= LastDccParameterNumber; number++)
            {
                if (!IsParameterAlreadyDefined(number)) return number;
            }
            throw new InvalidOperationException("No DCC parameter number is free.");
        }

        public bool CanCreateDccParameter(ushort parameterNumber) =>
            parameterNumber >= FirstDccParameterNumber && parameterNumber <= LastDccParameterNumber && !IsParameterAlreadyDefined(parameterNumber);

        public void CreateDccParameter(string chartName, DccParameterHolder parameter, NotificationMode notificationMode)
        {
            if (IsParameterAlreadyDefined(parameter.ParameterNumber))
            {
                throw new InvalidOperationException("The parameter p" + parameter.ParameterNumber + " is already defined on the drive object.");
            }
            m_Parameters[parameter.ParameterNumber] = new DriveParameter(chartName, parameter.Description, parameter.Value);
        }

        public void ActualizeParameter(string chartName, DccParameterHolder parameter, NotificationMode notificationMode)
        {
            if (m_Parameters.TryGetValue(parameter.ParameterNumber, out DriveParameter existing) && existing.ChartName == chartName)
            {
                existing.Description = parameter.Description;
                SetValue(existing, parameter.Value);
                return;
            }
            CreateDccParameter(chartName, parameter, notificationMode);
        }

        public bool CanModifyDccParameter(ushort previousParameterNumber, ushort parameterNumber) =>
            IsParameterAlreadyDefined(previousParameterNumber) && (previousParameterNumber == parameterNumber || CanCreateDccParameter(parameterNumber));

        public void ModifyDccParameter(string chartName, ushort previousParameterNumber, DccParameterHolder parameter, NotificationMode notificationMode)
        {
            if (!CanModifyDccParameter(previousParameterNumber, parameter.ParameterNumber))
            {
                throw new InvalidOperationException("The parameter p" + previousParameterNumber + " can't be changed to p" + parameter.ParameterNumber + ".");
            }
            m_Parameters.Remove(previousParameterNumber);
            m_Parameters[parameter.ParameterNumber] = new DriveParameter(chartName, parameter.Description, parameter.Value);
        }

        public void ModifyDccParameterDescription(string chartName, ushort parameterNumber, DccParameterDescriptionHolder description, NotificationMode notificationMode) =>
            Find(parameterNumber).Description = description;

        public void DeleteDccParameter(string chartName, ushort parameterNumber, NotificationMode notificationMode)
        {
            Find(parameterNumber);
            m_Parameters.Remove(parameterNumber);
        }

        /// <summary>The drive's parameter description files are the host's own format: the stand-in writes none.</summary>
        public bool WriteDccAcxFiles(string directoryPath) => false;

        public Dictionary<string, CoreBlob> GetCompilationResult(ICoreObject dccPartCoreObject)
        {
            string chartName = ((ICoreAttributes)dccPartCoreObject.GetAttributeSet(typeof(ICoreAttributes))).Name;
            return m_CompilationResults.TryGetValue(chartName, out var results) ? new Dictionary<string, CoreBlob>(results) : new Dictionary<string, CoreBlob>();
        }

        public void StoreCompilationResultData(string chartName, string dataKey, object data) =>
            StoreCompilationResultFile(chartName, dataKey, data as CoreBlob ?? new CoreBlob(System.Text.Encoding.UTF8.GetBytes(Convert.ToString(data))));

        public void StoreCompilationResultFile(string chartName, string dataKey, CoreBlob data)
        {
            if (!m_CompilationResults.TryGetValue(chartName, out var results))
            {
                m_CompilationResults[chartName] = results = new Dictionary<string, CoreBlob>();
            }
            results[dataKey] = data;
        }

        public void DeleteCompilationResult(string chartName) => m_CompilationResults.Remove(chartName);

        public void ChangeParameterValue(DccBicoAddress bicoAddress, object value) => SetValue(Find(bicoAddress.ParameterNumber), value);

        public bool ChangeParameterValue(DccParameterIdentifier parameterIdentifier, object value)
        {
            if (!m_Parameters.TryGetValue(parameterIdentifier.ParameterNumber, out DriveParameter parameter)) return false;
            SetValue(parameter, value);
            return true;
        }

        /// <summary>The array parameter of that number holds the given values.</summary>
        public void ChangeArrayParameterValues(ushort parameterNumberArraySize, List<uint> parameterNumberArray) =>
            SetValue(Find(parameterNumberArraySize), parameterNumberArray.ToArray());

        public object SubscribeForParameterChange(IEnumerable<DccParameterIdentifier> parameterIdentifiers, Action<ICoreObject, IEnumerable<DccParameterIdentifier>> handler)
        {
            var subscription = new Subscription(parameterIdentifiers.Select(p => p.ParameterNumber).ToList(), handler);
            m_Subscriptions.Add(subscription);
            return subscription;
        }

        public void UnsubscribeForParameterChange(object subscription) => m_Subscriptions.Remove(subscription as Subscription);

        public IDccParameterDescription GetParameterDescription(DccParameterIdentifier parameterIdentifier) =>
            m_Parameters.TryGetValue(parameterIdentifier.ParameterNumber, out DriveParameter parameter) ? parameter.Description : null;

        public IDccParameter GetParameter(DccParameterIdentifier parameterIdentifier) =>
            m_Parameters.TryGetValue(parameterIdentifier.ParameterNumber, out DriveParameter parameter) ? parameter : null;

        public void UpdateParameterText(ushort parameterNumber, string text)
        {
            if (m_Parameters.TryGetValue(parameterNumber, out DriveParameter parameter)) parameter.Description.ParameterText = text;
        }

        private DriveParameter Find(ushort parameterNumber) =>
            m_Parameters.TryGetValue(parameterNumber, out DriveParameter parameter) ? parameter : throw new InvalidOperationException("The drive object has no parameter p" + parameterNumber + ".");

        private void SetValue(DriveParameter parameter, object value)
        {
            parameter.Value = value;
            var changed = new[] { parameter.DccParameterIdentifier };
            foreach (Subscription subscription in m_Subscriptions.Where(s => s.ParameterNumbers.Contains(parameter.Description.ParameterNumber)).ToList())
            {
                subscription.Handler(null, changed);
            }
        }

        private sealed class Subscription
        {
            public Subscription(List<ushort> parameterNumbers, Action<ICoreObject, IEnumerable<DccParameterIdentifier>> handler)
            {
                ParameterNumbers = parameterNumbers;
                Handler = handler;
            }

            public List<ushort> ParameterNumbers { get; }
            public Action<ICoreObject, IEnumerable<DccParameterIdentifier>> Handler { get; }
        }

        /// <summary>One DCC parameter of the drive object: the chart that created it, its description and value.</summary>
        private sealed class DriveParameter : IDccParameter
        {
            public DriveParameter(string chartName, DccParameterDescriptionHolder description, object value)
            {
                ChartName = chartName;
                Description = description;
                Value = value;
            }

            public string ChartName { get; }
            public DccParameterDescriptionHolder Description { get; set; }
            public DccParameterIdentifier? Index { get; set; }
            public DccParameterIdentifier DccParameterIdentifier => Index ?? new DccParameterIdentifier(Description.ParameterNumber);
            public IDccParameterDescription DccParameterDescription => Description;
            public object Value { get; set; }
            public object DefaultValue => Description.DefaultValue;
            public bool IsFlagSet(DccParameterInstanceFlags flag) => flag == DccParameterInstanceFlags.None;
        }
    }
}
