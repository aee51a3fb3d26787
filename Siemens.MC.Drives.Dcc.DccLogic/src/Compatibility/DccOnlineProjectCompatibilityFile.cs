/*
 * Reads a compatibility descriptor text file in which each line holds a minimum and a full
 * compatible version, separated by ';'. It answers the highest value of each across all lines.
 * CreateFromFile is the only way to get an instance. It returns null when the path is empty, the
 * file is missing, reading fails or no line parses, so an existing instance always holds at least
 * one record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Utilities;


namespace Siemens.MC.Drives.Dcc.DccLogic.Compatibility
{
	internal class DccOnlineProjectCompatibilityFile
	{
		private readonly List<FileRecord> m_FileContent;

		private DccOnlineProjectCompatibilityFile(List<FileRecord> content)
		{
			m_FileContent = content;
		}

		internal static DccOnlineProjectCompatibilityFile CreateFromFile(string pathCompatibilityDescriptor)
		{
			if (string.IsNullOrEmpty(pathCompatibilityDescriptor) || !File.Exists(pathCompatibilityDescriptor))
			{
				return null;
			}

			List<FileRecord> content;
			return !TryReadContent(pathCompatibilityDescriptor, out content) ? null : new DccOnlineProjectCompatibilityFile(content);
		}

		private static bool TryReadContent(string pathCompatiblityDescriptor, out List<FileRecord> content)
		{
			content = new List<FileRecord>(10);
			try
			{
				string[] lines = File.ReadAllLines(pathCompatiblityDescriptor);
				foreach (string line in lines)
				{
					FileRecord record = FileRecord.FromString(line);
					if (record != null)
					{
						content.Add(record);
					}
				}
				return content.Count > 0;
			}
			catch (Exception exception) when (ExceptionHandlerForSQ.IsException(exception))
			{
				return false;
			}
		}

		internal DccVersion GetFullVersion()
		{
			return m_FileContent.Select(record => record.MaxVersion()).Max();
		}

		internal DccVersion GetMinCompatibleVersion()
		{
			return m_FileContent.Select(record => record.MinVersion()).Max();
		}

		private class FileRecord
		{
			private readonly DccVersion m_MinCompatibleVersion;
			private readonly DccVersion m_FullCompatibleVersion;

			private FileRecord(DccVersion minVersion, DccVersion maxVersion)
			{
				m_MinCompatibleVersion = minVersion;
				m_FullCompatibleVersion = maxVersion;
			}

			internal static FileRecord FromString(string line)
			{
				// Tokens beyond the second are ignored, and a line without ';' yields no record
				// and is skipped.
				string[] tokens = line.Split(';');
				if (tokens.Length < 2)
				{
					return null;
				}
				DccVersion? minVersion = ReadVersion(tokens[0]);
				DccVersion? maxVersion = ReadVersion(tokens[1]);
				return (!minVersion.HasValue || !maxVersion.HasValue) ? null : new FileRecord(minVersion.Value, maxVersion.Value);
			}

			private static DccVersion? ReadVersion(string v)
			{
				string[] parts = v.Split('.');
				try
				{
					int major = int.Parse(parts[0]);
					int minor = int.Parse(parts[1]);
					int sub1 = int.Parse(parts[2]);
					int sub2 = int.Parse(parts[3]);
					return new DccVersion(major, minor, sub1, sub2);
				}
				catch (Exception exception) when (ExceptionHandlerForSQ.IsException(exception))
				{
					return null;
				}
			}

			internal DccVersion MaxVersion()
			{
				return m_FullCompatibleVersion;
			}

			internal DccVersion MinVersion()
			{
				return m_MinCompatibleVersion;
			}
		}
	}
}
