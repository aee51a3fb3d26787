/*
 * Holds seven fingerprints of a chart, each a Guid covering one aspect, and folds them into one
 * overall fingerprint. Five of them are exposed as properties, while the block-order and chart Khp
 * fingerprints are only reached through CombineAll.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DomainServices;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.FunctionCharts;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Consistency
{
	public class ChartConsistencyAspects
	{
		public Guid BlockFingerprint
		{
			get { return m_BlockFingerprint; }
		}

		public Guid LibrariesFingerprint
		{
			get { return m_LibrariesFingerprint; }
		}

		public Guid ParameterFingerprint
		{
			get { return m_ParameterFingerprint; }
		}

		public Guid ConnectionFingerprint
		{
			get { return m_ConnectionFingerprint; }
		}

		public Guid NonRtRelevantFingerprint
		{
			get { return m_NonRtRelevant; }
		}

		/// <summary>
		/// The backing fields are readonly, so the fingerprints never change after construction.
		/// </summary>
		private readonly Guid m_BlockFingerprint;
		private readonly Guid m_LibrariesFingerprint;
		private readonly Guid m_ParameterFingerprint;
		private readonly Guid m_ConnectionFingerprint;
		private readonly Guid m_BlockOrderFingerprint;
		private readonly Guid m_NonRtRelevant;
		private readonly Guid m_ChartKhpFingerprint;

		public ChartConsistencyAspects(Guid blockFingerprint, Guid librariesFingerprint, Guid parameterFingerprint, Guid connectionFingerprint, Guid blockOrderFingerprint, Guid nonRuntimeRelevantFingerprint, Guid chartKhpFingerprint)
		{
			m_BlockFingerprint = blockFingerprint;
			m_LibrariesFingerprint = librariesFingerprint;
			m_ParameterFingerprint = parameterFingerprint;
			m_ConnectionFingerprint = connectionFingerprint;
			m_BlockOrderFingerprint = blockOrderFingerprint;
			m_NonRtRelevant = nonRuntimeRelevantFingerprint;
			m_ChartKhpFingerprint = chartKhpFingerprint;
		}

		public Guid CombineAll()
		{
			// Starts from the 16 bytes of the block fingerprint; the following Combine calls fold
			// each other fingerprint into this same array, since their return values are not used.
			var resultBytes = m_BlockFingerprint.ToByteArray();
			GuidGenerator.Combine(resultBytes, m_LibrariesFingerprint.ToByteArray());
			GuidGenerator.Combine(resultBytes, m_ParameterFingerprint.ToByteArray());
			GuidGenerator.Combine(resultBytes, m_ConnectionFingerprint.ToByteArray());
			GuidGenerator.Combine(resultBytes, m_BlockOrderFingerprint.ToByteArray());
			GuidGenerator.Combine(resultBytes, m_NonRtRelevant.ToByteArray());
			GuidGenerator.Combine(resultBytes, m_ChartKhpFingerprint.ToByteArray());
			// The combined 16 bytes become the result, so the answer reflects all seven inputs as
			// combined by GuidGenerator.
			return new Guid(resultBytes);
		}
	}
}
