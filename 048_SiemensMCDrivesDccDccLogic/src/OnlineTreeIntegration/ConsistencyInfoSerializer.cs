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

		private const char s_NotInValidChartNameChar = ' ';

		/// <summary>
		/// Layout: [0] format 512, [1] summary fingerprint, [2] chart count, four uints per chart
		/// fingerprint, then the UTF-8 bytes of the space-joined names packed into uints. Two
		/// charts give 3 + 8 values before the name words.
		/// </summary>
		public static List<uint> SerializeDriveObjectsDccFingerprints(List<string> chartsInSequenceOrder, List<Guid> chartFingerprintsInSequenceOrder)
		{
			List<uint> list = new List<uint>();
			list.Add(512u);
			uint num = 0u;
			list.Add(num);
			list.Add((uint)chartsInSequenceOrder.Count);
			foreach (Guid item in chartFingerprintsInSequenceOrder)
			{
				List<uint> guidAsUintList = ConsistencyInfo.GetGuidAsUintList(item);
				list.AddRange(guidAsUintList);
			}
			string s = SerializeChartNames(chartsInSequenceOrder);
			List<uint> collection = ArrayConverterHelper.TransformToU32(Encoding.UTF8.GetBytes(s));
			list.AddRange(collection);
			// Skipping two values leaves out the version and the summary slot itself. The slot
			// therefore holds 0 until this point.
			num = ConsistencyInfo.CreateSummaryFingerprint(list.Skip(2));
			list[1] = num;
			return list;
		}

		public static string SerializeChartNames(IEnumerable<string> allNamesInChartSequence)
		{
			// A name containing a space splits into extra names when read back.
			return string.Join(string.Format("{0}", ' '), allNamesInChartSequence);
		}

		public static bool DeserializeDriveObjectDccFingerprints([CanBeNull] List<uint> fingerprintParamValues, out List<string> onlineChartNamesInSequence, out Dictionary<string, Guid> doId2ChartName2ChartGuid)
		{
			onlineChartNamesInSequence = null;
			doId2ChartName2ChartGuid = null;
			if (fingerprintParamValues == null || fingerprintParamValues.Count < 3)
			{
				return false;
			}
			uint num = fingerprintParamValues[0];
			// Accepts exactly 512 or any value whose bits 8–15 equal 2, for example 0x0205. Other
			// bits are ignored.
			if (num != 512 && (num & 0xFF00) != 512)
			{
				return false;
			}
			uint num2 = fingerprintParamValues[2];
			// Blocks declaring more than 30 charts are rejected.
			if (num2 > 30)
			{
				return false;
			}
			int num3 = 3;
			List<Guid> list = new List<Guid>();
			for (int i = 0; i < num2; i++)
			{
				List<uint> list2 = new List<uint>(4);
				for (int j = 0; j < 4; j++)
				{
					if (num3 < fingerprintParamValues.Count)
					{
						list2.Add(fingerprintParamValues[num3++]);
						continue;
					}
					return false;
				}
				list.Add(RealOnlineDeviceProxy.CreateGuid(list2).Value);
			}
			// At least one name word must follow the fingerprints.
			if (num3 >= fingerprintParamValues.Count)
			{
				return false;
			}
			List<byte> list3 = ArrayConverterHelper.TransformToByte(fingerprintParamValues.Skip(num3));
			if (list3 == null)
			{
				return false;
			}
			List<string> list4 = new List<string>(DeserializeChartNames(Encoding.UTF8.GetString(list3.ToArray())));
			foreach (string item in list4)
			{
				// A single name longer than 128 characters rejects the whole block.
				if (item.Length > 128)
				{
					return false;
				}
			}
			onlineChartNamesInSequence = list4;
			Dictionary<string, Guid> dictionary = new Dictionary<string, Guid>();
			// Needs at least as many fingerprints as names. Duplicate names keep the fingerprint
			// of the last occurrence.
			for (int k = 0; k < list4.Count; k++)
			{
				dictionary[list4[k]] = list[k];
			}
			doId2ChartName2ChartGuid = dictionary;
			return true;
		}

		private static string[] DeserializeChartNames(string allNamesInChartSequence)
		{
			return allNamesInChartSequence.Split(' ');
		}
	}
}
