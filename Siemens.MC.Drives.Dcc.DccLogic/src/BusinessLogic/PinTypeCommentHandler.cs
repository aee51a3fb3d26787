/*
 * Reads a block pin's comment and, when it has the form "@", an optional "*", a decimal offset and
 * optional text, turns it into a predefined DCC parameter number, a BICO flag and a trimmed
 * parameter text. The constructor parses once, and the three read-only properties expose the
 * parsed tuple. Any comment that fails a step leaves the default tuple of 0, false and an empty
 * string. CheckIfPredefinedParameterPublishable then asks a ParameterManager for the pin's drive
 * object whether that number can still be created.
 */
using System;
using System.Text.RegularExpressions;

using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;

using SinamicsResult = Siemens.MC.Drives.Dcc.DccLogic.Common.SinamicsResult;


namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
	class PinTypeCommentHandler
	{
		private readonly UBlockPinType m_BlockPinType;
		/// <summary>
		/// Holds the parsed number, BICO flag and text. It keeps its default unless every parsing
		/// step succeeds.
		/// </summary>
		private Tuple<ushort, bool, string> m_PredefinedParameterProperties = new Tuple<ushort, bool, string>(0, false, string.Empty);


		internal bool IsParameterDefined
		{
			// Derived from the stored number on each read rather than from a separate flag, so it
			// reflects the same range check the parser applies.
			get { return ParameterHandler.IsDccParameterNumber(ParameterNumber); }
		}

		internal ushort ParameterNumber
		{
			get { return m_PredefinedParameterProperties.Item1; }
		}

		internal bool IsBico
		{
			get { return m_PredefinedParameterProperties.Item2; }
		}

		internal string ParameterText
		{
			get { return m_PredefinedParameterProperties.Item3; }
		}


		public PinTypeCommentHandler(UBlockPinType blockPinType)
		{
			m_BlockPinType = blockPinType;

			GetParameterDefinitionFromComment();
		}


		private void GetParameterDefinitionFromComment()
		{
			string comment = m_BlockPinType.Comment;
			if (string.IsNullOrEmpty(comment))
			{
				return;
			}

			// Sample comments:
			// @*859
			// @*850 B: Not part of chart parameter
			// @*859
			if (!comment.StartsWith("@"))
			{
				return;
			}

			// Singleline lets the trailing text group span line breaks. For "@*850 B: Not part of
			// chart parameter", isBico is "*", parameterOffset is "850" and parameterText is " B:
			// Not part of chart parameter".
			System.Text.RegularExpressions.Regex regexObj = new System.Text.RegularExpressions.Regex(@"^@(?<isBico>[\*]?)(?<parameterOffset>\d+)(?<parameterText>.*)$", RegexOptions.Compiled | RegexOptions.Singleline);
			Match match = regexObj.Match(comment);

			if (!match.Success)
			{
				return;
			}

			ushort offset;
			Group parameterOffsetGroup = match.Groups["parameterOffset"];
			// A digit run too large for a ushort, such as "70000", fails TryParse, and the comment
			// is ignored.
			if (!parameterOffsetGroup.Success || !ushort.TryParse(parameterOffsetGroup.Value, out offset))
			{
				return;
			}

			// The comment carries an offset, not an absolute number. The range check below rejects
			// results outside the DCC parameter range.
			ushort parameterNumber = (ushort)(DccConstants.s_MinParameterNumber + offset);
			if (!ParameterHandler.IsDccParameterNumber(parameterNumber))
			{
				return;
			}

			// @*xxx is handled as bico pin
			bool isBico = false;
			Group isBicoGroup = match.Groups["isBico"];
			if (isBicoGroup.Success && isBicoGroup.Value.Equals("*"))
			{
				isBico = true;
			}

			string paramText = string.Empty;
			Group parameterTextGroup = match.Groups["parameterText"];
			// Whitespace-only text is treated as no text, and the rest is trimmed, so " B: x"
			// becomes "B: x".
			if (parameterTextGroup.Success && !string.IsNullOrWhiteSpace(parameterTextGroup.Value))
			{
				paramText = parameterTextGroup.Value.Trim();
			}

			m_PredefinedParameterProperties = new Tuple<ushort, bool, string>(parameterNumber, isBico, paramText);
		}


		internal Siemens.MC.Drives.Dcc.DccLogic.Common.SinamicsResult CheckIfPredefinedParameterPublishable(IWorkingContext workingContext)
		{
			// A pin without a valid predefined number has nothing to collide with and yields Ok.
			if (IsParameterDefined)
			{
				Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement.ParameterManager pm = new ParameterManager(workingContext, m_BlockPinType.UChartContainer.DriveObject.CoreObject);

				if (!pm.CanCreateDccParameter(m_PredefinedParameterProperties.Item1))
				{
					return new Siemens.MC.Drives.Dcc.DccLogic.Common.SinamicsResult(SinamicsResultCode.Error_ParameterNumberCollisionDuringAutomaticPublish, m_BlockPinType.Name, m_PredefinedParameterProperties.Item1);
				}
			}

			return Siemens.MC.Drives.Dcc.DccLogic.Common.SinamicsResult.Ok;
		}
	}
}
