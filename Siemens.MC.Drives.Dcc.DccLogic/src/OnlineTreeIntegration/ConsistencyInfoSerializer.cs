/*
 * Defines the word layout of parameter 21048 and converts between it and chart names with GUID
 * fingerprints. Word 0 is format version 512, word 1 the summary fingerprint and word 2 the chart
 * count; then come four words per GUID, then the UTF-8 bytes of the space-joined names packed into
 * words by ArrayConverterHelper. Deserializing checks the version, the chart limit, the word
 * counts and the name lengths, and returns false with null outputs on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.OnlineTreeIntegration
{
	internal static class ConsistencyInfoSerializer
	{
		private const int s_ConsistencyInfoFormatVersion = 512;

		/// <summary>
		/// Separates names in the joined text, so a name containing a space would come back as two
		/// names on reading.
		/// </summary>
		private const char s_NotInValidChartNameChar = ' ';

		public static List<uint> SerializeDriveObjectsDccFingerprints(List<string> chartsInSequenceOrder, List<Guid> chartFingerprintsInSequenceOrder)
		{
			List<uint> fingerprintParamValues = new List<uint>();
			fingerprintParamValues.Add(s_ConsistencyInfoFormatVersion);
			// Word 1 is reserved here and overwritten once the summary over the later words is
			// known.
			uint summaryFingerprint = 0u;
			fingerprintParamValues.Add(summaryFingerprint);
			fingerprintParamValues.Add((uint)chartsInSequenceOrder.Count);
			foreach (Guid item in chartFingerprintsInSequenceOrder)
			{
				List<uint> guidAsUintList = ConsistencyInfo.GetGuidAsUintList(item);
				fingerprintParamValues.AddRange(guidAsUintList);
			}
			string chartNamesText = SerializeChartNames(chartsInSequenceOrder);
			List<uint> nameWords = ArrayConverterHelper.TransformToU32(Encoding.UTF8.GetBytes(chartNamesText));
			fingerprintParamValues.AddRange(nameWords);
			// Skip(2) leaves out the version and the summary slot itself, so the summary covers
			// the count, the GUID words and the name words.
			summaryFingerprint = ConsistencyInfo.CreateSummaryFingerprint(fingerprintParamValues.Skip(2));
			fingerprintParamValues[1] = summaryFingerprint;
			return fingerprintParamValues;
		}

		public static string SerializeChartNames(IEnumerable<string> allNamesInChartSequence)
		{
			// string.Format turns the space into the separator string, so the names A, B and C
			// become "A B C".
			return string.Join(string.Format("{0}", s_NotInValidChartNameChar), allNamesInChartSequence);
		}

		public static bool DeserializeDriveObjectDccFingerprints([CanBeNull] List<uint> fingerprintParamValues, out List<string> onlineChartNamesInSequence, out Dictionary<string, Guid> doId2ChartName2ChartGuid)
		{
			onlineChartNamesInSequence = null;
			doId2ChartName2ChartGuid = null;
			if (fingerprintParamValues == null || fingerprintParamValues.Count < 3)
			{
				return false;
			}
			uint formatVersion = fingerprintParamValues[0];
			// Accepts exactly 512 or any value whose bits 8–15 hold 0x02, for example 0x0201; bits
			// above 15 are dropped by the mask.
			if (formatVersion != s_ConsistencyInfoFormatVersion && (formatVersion & 0xFF00) != s_ConsistencyInfoFormatVersion)
			{
				return false;
			}
			uint chartCount = fingerprintParamValues[2];
			// More than 30 charts are rejected before any GUID words are read.
			if (chartCount > 30)
			{
				return false;
			}
			int position = 3;
			List<Guid> chartGuids = new List<Guid>();
			for (int i = 0; i < chartCount; i++)
			{
				List<uint> guidWords = new List<uint>(4);
				for (int j = 0; j < 4; j++)
				{
					// Each GUID needs four words; running out of words mid-GUID fails the whole
					// read.
					if (position < fingerprintParamValues.Count)
					{
						guidWords.Add(fingerprintParamValues[position++]);
						continue;
					}
					return false;
				}
				chartGuids.Add(RealOnlineDeviceProxy.CreateGuid(guidWords).Value);
			}
			// At least one word of name data must follow the GUIDs.
			if (position >= fingerprintParamValues.Count)
			{
				return false;
			}
			List<byte> nameBytes = ArrayConverterHelper.TransformToByte(fingerprintParamValues.Skip(position));
			if (nameBytes == null)
			{
				return false;
			}
			// Splitting on the space separator turns empty name text into a single empty name.
			List<string> chartNames = new List<string>(DeserializeChartNames(Encoding.UTF8.GetString(nameBytes.ToArray())));
			foreach (string item in chartNames)
			{
				if (item.Length > 128)
				{
					return false;
				}
			}
			onlineChartNamesInSequence = chartNames;
			Dictionary<string, Guid> guidByChartName = new Dictionary<string, Guid>();
			for (int k = 0; k < chartNames.Count; k++)
			{
				// Pairs names and GUIDs by position; a repeated name keeps the GUID of its last
				// occurrence.
				guidByChartName[chartNames[k]] = chartGuids[k];
			}
			doId2ChartName2ChartGuid = guidByChartName;
			return true;
		}

		private static string[] DeserializeChartNames(string allNamesInChartSequence)
		{
			return allNamesInChartSequence.Split(s_NotInValidChartNameChar);
		}
	}
}
