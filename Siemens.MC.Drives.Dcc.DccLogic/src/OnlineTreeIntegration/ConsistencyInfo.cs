/*
 * Computes, writes and reads consistency data for the DCC charts of a drive object, kept in two
 * drive parameters: 21047 holds the word count and 21048 holds the word array built by
 * ConsistencyInfoSerializer. Writing derives a GUID fingerprint per chart, serializes the names
 * and GUIDs, then writes the count and the array. Reading fetches the count, then each array
 * index, deserializes the words, and caches the chart sequence and the name-to-GUID map per drive
 * object id under one lock. RecalculateConsistencyInformation edits that cache in place, so a
 * successful read for the same id must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.SdrServices;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
	internal class ConsistencyInfo
	{
		/// <summary>
		/// Its value is the number of 32-bit words stored in parameter 21048; it is written before
		/// the array and read before it.
		/// </summary>
		public const int s_SummaryFingerprintParameterSizeParam = 21047;

		public const int s_SummaryFingerprintParameter = 21048;

		/// <summary>
		/// Matches the position where ConsistencyInfoSerializer puts the summary fingerprint in the
		/// word array.
		/// </summary>
		public const int s_SummaryFingerprintIndexNew = 1;

		/// <summary>
		/// Guards both caches, but GetChartSequence returns the cached list object itself, so later
		/// appends made by RecalculateConsistencyInformation show up in lists already handed out.
		/// </summary>
		private readonly object m_LockObject = new object();

		/// <summary>
		/// Per drive object id, the chart names in the order read from the device, with charts
		/// added by recalculation appended at the end.
		/// </summary>
		private readonly Dictionary<int, List<string>> m_OnlineChartNamesInSequence = new Dictionary<int, List<string>>();

		/// <summary>
		/// Per drive object id, a map from chart name to that chart's GUID fingerprint.
		/// </summary>
		private readonly Dictionary<int, Dictionary<string, Guid>> m_DoId2ChartName2ChartGuid = new Dictionary<int, Dictionary<string, Guid>>();

		/// <summary>
		/// Reset to true at the start of each read and set to false only when the read words fail
		/// to deserialize; a missing or empty parameter leaves it true.
		/// </summary>
		public bool IsCompatible { get; private set; }

		[CanBeNull]
		internal List<string> GetChartSequence(int driveObjectId)
		{
			lock (m_LockObject)
			{
				if (m_OnlineChartNamesInSequence.TryGetValue(driveObjectId, out var chartNames))
				{
					return chartNames;
				}
			}
			return null;
		}

		/// <summary>
		/// Folds the words left to right as summary = summary * 397 XOR word, so the order of the
		/// words matters. Multiplication overflow wraps in an unchecked context. Example: the words
		/// 2 and 5 give 0*397^2 = 2, then 2*397 = 794, and 794^5 = 799. An empty sequence yields 0.
		/// </summary>
		internal static uint CreateSummaryFingerprint(IEnumerable<uint> allDccFingerprintsOfADriveObj)
		{
			uint summaryFingerprint = 0u;
			foreach (uint item in allDccFingerprintsOfADriveObj)
			{
				summaryFingerprint = summaryFingerprint * 397 ^ item;
			}
			return summaryFingerprint;
		}

		/// <summary>
		/// Returns null when the drive object id has no cached map or when the chart name is not in
		/// it.
		/// </summary>
		[CanBeNull]
		internal Guid? GetChartFingerprint(ushort driveObjectId, string chartName)
		{
			lock (m_LockObject)
			{
				if (!m_DoId2ChartName2ChartGuid.TryGetValue(driveObjectId, out var fingerprintByChartName))
				{
					return null;
				}
				if (fingerprintByChartName.TryGetValue(chartName, out var fingerprint))
				{
					return fingerprint;
				}
				return null;
			}
		}

		/// <summary>
		/// Combines all fingerprints that FingerprintGenerator produces for the chart into one
		/// GUID.
		/// </summary>
		internal static Guid CalculateChartFingerprint(UChart chart)
		{
			return new FingerprintGenerator().GenerateFingerprints(chart).CombineAll();
		}

		/// <summary>
		/// Takes the names in CHARTS_BY_GROUP order, so changing the order of the charts changes
		/// the result.
		/// </summary>
		internal static Guid? CalculateChartSequenceGuid(UChartContainer chartContainer)
		{
			List<string> chartNameListInChartSequence = GetChartNameListInChartSequence(chartContainer);
			return CalculateChartSequenceGuid(chartNameListInChartSequence);
		}

		/// <summary>
		/// The names are joined with a space before hashing; the result is null when the joined
		/// text is empty, for example when there are no names.
		/// </summary>
		internal static Guid? CalculateChartSequenceGuid(IEnumerable<string> chartNames)
		{
			string chartNamesText = ConsistencyInfoSerializer.SerializeChartNames(chartNames);
			if (chartNamesText.Length == 0)
			{
				return null;
			}
			return FingerprintGenerator.CalcFingerprint(chartNamesText);
		}

		internal static void CalculateAndStoreConsistencyInformation(UDriveObject driveObject, List<IDomainObject> charts)
		{
			CalculateAndStoreConsistencyInformationNew(driveObject, charts);
		}

		/// <summary>
		/// Returns false only when parameter words were read but could not be deserialized; on
		/// success both caches for driveObjectId are replaced as a whole.
		/// </summary>
		internal bool ReadFingerprintsFromP21048(ICoreObject driveObject, int driveObjectId)
		{
			IsCompatible = true;
			List<uint> fingerprintParamValues = ReadDcbLibFingerprintParams(driveObject);
			// Null means the count could not be read, was zero, or not every index came back; this
			// counts as no stored data, so the cache stays unchanged and the call succeeds.
			if (fingerprintParamValues == null)
			{
				return true;
			}
			if (!ConsistencyInfoSerializer.DeserializeDriveObjectDccFingerprints(fingerprintParamValues, out var onlineChartNamesInSequence, out var doId2ChartName2ChartGuid))
			{
				IsCompatible = false;
				return false;
			}
			lock (m_LockObject)
			{
				m_OnlineChartNamesInSequence[driveObjectId] = onlineChartNamesInSequence;
				m_DoId2ChartName2ChartGuid[driveObjectId] = doId2ChartName2ChartGuid;
				return true;
			}
		}

		/// <summary>
		/// Copies the 16 bytes from ToByteArray into four uints in machine byte order; on a
		/// little-endian machine bytes 0–3 form word 0, with byte 0 as the lowest byte.
		/// </summary>
		internal static List<uint> GetGuidAsUintList(Guid g)
		{
			byte[] guidBytes = g.ToByteArray();
			uint[] words = new uint[guidBytes.Length / 4];
			Buffer.BlockCopy(guidBytes, 0, words, 0, guidBytes.Length);
			return new List<uint>(words);
		}

		internal void RecalculateAndStoreConsistencyInformation(UDriveObject driveObjectToWriteTo, List<IDomainObject> chartsToRecalculate)
		{
			List<uint> fingerprintParamValuesToStore = RecalculateConsistencyInformation(driveObjectToWriteTo.DriveObjectId, chartsToRecalculate);
			StoreConsistencyInformation(driveObjectToWriteTo, fingerprintParamValuesToStore);
		}

		/// <summary>
		/// Requires that ReadFingerprintsFromP21048 has stored entries for driveObjectId, otherwise
		/// the indexers throw KeyNotFoundException. The cached dictionary is updated in place, so
		/// later lookups see the recalculated fingerprints; a chart new to it is appended to the
		/// cached name sequence too.
		/// </summary>
		internal List<uint> RecalculateConsistencyInformation(int driveObjectId, List<IDomainObject> chartsToRecalculate)
		{
			Dictionary<string, Guid> fingerprintByChartName = m_DoId2ChartName2ChartGuid[driveObjectId];
			foreach (IDomainObject item in chartsToRecalculate)
			{
				// A chart missing from the cache is appended at the end of the sequence; a known
				// chart keeps its position and only gets its fingerprint replaced.
				Guid fingerprint = CalculateChartFingerprint(new UChart(item));
				if (!fingerprintByChartName.ContainsKey(item.Name))
				{
					m_OnlineChartNamesInSequence[driveObjectId].Add(item.Name);
				}
				fingerprintByChartName[item.Name] = fingerprint;
			}
			// Serializes the cached sequence together with the map's values.
			return ConsistencyInfoSerializer.SerializeDriveObjectsDccFingerprints(m_OnlineChartNamesInSequence[driveObjectId], fingerprintByChartName.Values.ToList());
		}

		private static List<string> GetChartNameListInChartSequence(UChartContainer chartContainer)
		{
			List<string> chartNames = new List<string>();
			foreach (IDomainObject item in chartContainer.GetCharts(new DomainCollectionParams(DomainCollectionKind.CHARTS_BY_GROUP)))
			{
				chartNames.Add(new UChart(item).Name);
			}
			return chartNames;
		}

		/// <summary>
		/// Names and fingerprints are built from the same list in the same order, so the serializer
		/// can pair them by index.
		/// </summary>
		private static void CalculateAndStoreConsistencyInformationNew(UDriveObject driveObject, List<IDomainObject> chartsInSequenceOrder)
		{
			List<string> chartNamesInSequenceOrder = chartsInSequenceOrder.Select((IDomainObject chart) => new UChart(chart).Name).ToList();
			List<Guid> chartFingerprints = new List<Guid>();
			foreach (IDomainObject item in chartsInSequenceOrder)
			{
				Guid fingerprint = CalculateChartFingerprint(new UChart(item));
				chartFingerprints.Add(fingerprint);
			}
			List<uint> fingerprintParamValuesToStore = ConsistencyInfoSerializer.SerializeDriveObjectsDccFingerprints(chartNamesInSequenceOrder, chartFingerprints);
			StoreConsistencyInformation(driveObject, fingerprintParamValuesToStore);
		}

		private static void StoreConsistencyInformation(UDriveObject driveObject, List<uint> fingerprintParamValuesToStore)
		{
			// The count covers every word, including the three header words, so one chart with
			// name "A" gives 3 + 4 + 1 = 8.
			int count = fingerprintParamValuesToStore.Count;
			ParameterManager parameterManager = new ParameterManager(WorkingContext.FindWorkingContextForGivenObjects(new List<ICoreObject>
			{
				driveObject.CoreObject
			}), driveObject.CoreObject);
			// The count goes to 21047 first, so the size parameter describes the array that
			// follows.
			parameterManager.ChangeParameterValue(new DccParameterIdentifier(s_SummaryFingerprintParameterSizeParam, DccParameterIdentifier.HeaderType.DCC), (ushort)count);
			parameterManager.ChangeArrayParameterValues(s_SummaryFingerprintParameter, fingerprintParamValuesToStore);
		}

		[CanBeNull]
		private List<uint> ReadDcbLibFingerprintParams(ICoreObject driveObject)
		{
			Dictionary<DccParameterIdentifier, object> countValues = OnlineParameterValueFetcher.ReadParamsSync(driveObject, new List<DccParameterIdentifier>
			{
				new DccParameterIdentifier(s_SummaryFingerprintParameterSizeParam, DccParameterIdentifier.HeaderType.DCC)
			}, 200000);
			// No answer for the size parameter is treated as no stored data.
			if (countValues == null || !countValues.Any())
			{
				return null;
			}
			ushort valueCount = Convert.ToUInt16(countValues.First().Value);
			if (valueCount == 0)
			{
				return null;
			}
			List<DccParameterIdentifier> indexIds = new List<DccParameterIdentifier>(valueCount);
			// One identifier per array index, 0 to valueCount - 1, all read in a single call.
			for (int i = 0; i < valueCount; i++)
			{
				indexIds.Add(new DccParameterIdentifier(s_SummaryFingerprintParameter, (ushort)i, DccParameterIdentifier.HeaderType.DCC));
			}
			Dictionary<DccParameterIdentifier, object> indexValues = OnlineParameterValueFetcher.ReadParamsSync(driveObject, indexIds, 200000);
			// A partial read returns null, so incomplete data is never deserialized.
			if (indexValues == null || indexValues.Count != valueCount)
			{
				return null;
			}
			return ToList(indexValues);
		}

		private static List<uint> ToList(Dictionary<DccParameterIdentifier, object> readP21048IndexValues)
		{
			List<uint> fingerprintParamValues = new List<uint>(readP21048IndexValues.Count);
			foreach (KeyValuePair<DccParameterIdentifier, object> readP21048IndexValue in readP21048IndexValues)
			{
				// Insert places each value at its ParameterIndex; when the entries are enumerated
				// in index order 0, 1, 2 and so on, the words end up in parameter order. Each
				// value must unbox as uint.
				fingerprintParamValues.Insert(readP21048IndexValue.Key.ParameterIndex, (uint)readP21048IndexValue.Value);
			}
			return fingerprintParamValues;
		}
	}
}
