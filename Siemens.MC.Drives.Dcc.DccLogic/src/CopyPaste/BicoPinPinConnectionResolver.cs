using Siemens.Automation.Basics;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using static Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.ParameterHandler;

namespace Siemens.MC.Drives.Dcc.DccLogic.CopyPaste
{
	/// <summary>
	/// A helper class containing code to resolve the bico pin-pin connections during block, subchart, or chart copy.
	/// </summary>
	/// <remarks>
	/// After a block, subchart, or chart is copied, some sink pins may still or already be connected to source pins
	/// from blocks belonging to the parent subchart or root chart. This is normally not allowed and has to be fixed
	/// by overriding the connection or deleting the sink pin parameter. This class fixes this issue by overriding
	/// the connections with the same parameter as specified in the corresponding published input parameter block.
	/// </remarks>
	internal class BicoPinPinConnectionResolver
	{
		private readonly IWorkingContext m_WorkingContext;
		/// <summary>
		/// Keyed by original published pin, valued by copied pin. Built with ToDictionary in the
		/// constructor, so two copied pins mapping to the same original pin make construction throw
		/// ArgumentException.
		/// </summary>
		private readonly Dictionary<UBlockPin, UBlockPin> m_SourceToDestPublishedPins;

		// Callback that increments the progress indicator
		private readonly Action m_UpdateProgress;

		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="workingContext">The working context.</param>
		/// <param name="destToSourcePublishedPins">A dictionary with pairs of original pin parameters
		/// from a publish input block and corresponding pin parameters on a copied block or
		/// copied subchart ports.</param>
		/// <param name="updateProgress">Callback that increments the progress indicator.</param>
		public BicoPinPinConnectionResolver(IWorkingContext workingContext, IDictionary<UBlockPin, UBlockPin> destToSourcePublishedPins, Action updateProgress)
		{
			m_WorkingContext = workingContext;
			// Invert source-dest mapping necessary for chart copy
			m_SourceToDestPublishedPins = destToSourcePublishedPins.ToDictionary(x => x.Value, x => x.Key);
			m_UpdateProgress = updateProgress;
		}

		/// <summary>
		/// Resolve BICO pin-pin connections for a block (or subchart or port) copy operation.
		/// </summary>
		/// <param name="alreadyDefinedDccParams">DCC parameter numbers not to overwrite.</param>
		/// <remarks>
		/// For block copy, the pin-pin connections need to be resolved individually for each
		/// published pin and the corresponding copied pin referring to the same parameter.
		/// The DCC parameter numbers already defined in the original chart are passed as a set of parameter numbers.
		/// Parameter numbers already defined in the copied chart cannot likewise be passed because this set
		/// is changed with each resolved pin-pin connection.
		/// </remarks>
		internal void ResolveBicoPinPinReferencesForBlockOrSubchartCopy(DccParameterNumberSet alreadyDefinedDccParams)
		{
			// Progress advances once per mapped pair, whether or not a connection was made.
			foreach (var sourceToPublishedPin in m_SourceToDestPublishedPins)
			{
				var publishedPin = sourceToPublishedPin.Key;
				var copiedPin = sourceToPublishedPin.Value;
				ResolveBicoPinPinReferenceWithoutOverwrite(copiedPin, publishedPin, alreadyDefinedDccParams);
				m_UpdateProgress();
			}
		}

		/// <summary>
		/// Resolve BICO pin-pin connections for chart copy operation.
		/// </summary>
		/// <remarks>
		/// For chart copy, all pin-pin connections of original or published pins are
		/// resolved in one loop, overwriting existing connections.
		/// Parameter numbers do not have to be explicitly checked before overriding the actual connections.
		/// </remarks>
		internal void ResolveBicoPinPinReferencesForChartCopy()
		{
			foreach (var sourceToPublishedPin in m_SourceToDestPublishedPins)
			{
				var publishedPin = sourceToPublishedPin.Key;
				var copiedPin = sourceToPublishedPin.Value;
				ResolveBicoPinPinReferenceWithOverwrite(copiedPin, publishedPin);
				m_UpdateProgress();
			}
		}

		/// <summary>
		/// Resolve BICO pin-pin connections for a pair of original and (already copied) mapped pin parameters,
		/// always overwriting existing connections.
		/// </summary>
		/// <param name="copiedPin">A pin parameter of a block or port that was copied.</param>
		/// <param name="originalPin">A pin parameter of a block or port that was copied by the user.</param>
		private void ResolveBicoPinPinReferenceWithOverwrite(UBlockPin copiedPin, UBlockPin originalPin)
		{
			// Only the original pin is checked here; the copied pin is taken to match it.
			if (!originalPin.IsBico)
			{
				// return if published pins are not bico
				return;
			}

			foreach (var originalPartnerPin in originalPin.ConnectedPins)
			{
				if (originalPartnerPin.IsBico)
				{
					// The replacement value comes from the original sink pin, so the copy keeps
					// it.
					var spareValueToSet = GetSpareValue(originalPin);
					// The partner was copied too, so the link is internal to the copy. Only the
					// input side creates it, so each internal link is made once rather than from
					// both ends.
					if (m_SourceToDestPublishedPins.ContainsKey(originalPartnerPin))
					{
						// Resolve internal pin-pin connections, i.e. both published pins were added
						if (originalPin.IsInput)
						{
							// This expects the copied input to already hold a link to its copied
							// partner; First throws InvalidOperationException if it has none.
							CreateBicoPinPinConnectionWithOverwrite(copiedPin, copiedPin.ConnectedPins.First(), spareValueToSet);
						}
					}
					else
					{
						// Resolve external connections where original pin is a sink pin, i.e. attached to
						// an already present published pin that is not an input pin
						var originalPartnerPinPath = originalPartnerPin.Path;
						// The partner is looked up by its original path, but the lookup starts
						// from the copied pin's root chart container, so it resolves in the
						// destination chart.
						var copiedPartnerPinParent = SearchForPartnerPinWithOverwrite(copiedPin, originalPartnerPinPath);
						if (copiedPartnerPinParent == null || !(new UBlockPin(copiedPartnerPinParent).IsBico))
						{
							StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionNotCreatedLong(
								m_WorkingContext, copiedPin, FeedbackMessageTextFormatter.CreateIConnectableObjectText(originalPartnerPin));
							// After the message, the remaining partners of this original pin are
							// not processed.
							return;
						}
						CreateBicoPinPinConnectionWithOverwrite(copiedPin, new UBlockPin(copiedPartnerPinParent), spareValueToSet);
					}
				}
			}
		}

		/// <summary>
		/// Create a BICO connection from the output to the input and produce a progress message if the
		/// input pin cannot be connected.
		/// </summary>
		/// <param name="copiedPin">The first pin (output or input).</param>
		/// <param name="copiedPartnerPin">The parter pin.</param>
		private void CreateBicoPinPinConnectionWithOverwrite(
			UBlockPin copiedPin, UBlockPin copiedPartnerPin, ValueType spareValueToSet = null)
		{
			// If copiedPin is an input, the partner is taken as the source, and the other way
			// round.
			var copiedInputPin = copiedPin.IsInput ? copiedPin : copiedPartnerPin;
			var copiedSourcePin = copiedPin.IsOutput ? copiedPin : copiedPartnerPin;

			var sinkParameterIdentifier = new DccParameterIdentifier(copiedInputPin.ParameterNumber.Value, DccParameterIdentifier.HeaderType.None);
			var sinkParameter = new BicoParameterReference(63, sinkParameterIdentifier, copiedInputPin.PossibleBicoConnectionType.Value, false);

			if (!ParameterHandler.AreBicoConnectable(m_WorkingContext, copiedSourcePin, sinkParameter))
			{
				StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionNotCreatedLong(
					m_WorkingContext, copiedPin, FeedbackMessageTextFormatter.CreateIConnectableObjectText(copiedPartnerPin));
				return;
			}

			// The existing source has to be reported before CreateBicoConnection, because
			// afterwards the input already points at the new source.
			DisplayMessageIfConnectionIsOverwritten(copiedInputPin, copiedSourcePin, sinkParameterIdentifier);
			BicoHandler.GetHandler(m_WorkingContext, copiedPin.VariableMember).CreateBicoConnection(copiedSourcePin.VariableMember, sinkParameter, false, false, spareValueToSet);
		}

		/// <summary>
		/// Search for a partner pin in a block.
		/// </summary>
		/// <param name="copiedPin">The copied pin acting as a starting point.</param>
		/// <param name="pathToPartnerPin">The path to the partner pin start from the root chart.</param>
		/// <returns>The partner pin if it could be resolved.</returns>
		private static IDomainObject SearchForPartnerPinWithOverwrite(UBlockPin copiedPin, List<string> pathToPartnerPin)
		{
			// The path is chart, zero or more subchart names, block, pin. With fewer than 3
			// entries it cannot name a block pin.
			if (pathToPartnerPin.Count < 3)
			{
				return null;
			}

			var dcObject = copiedPin.Block.URootChart.UChartContainer.GetChartByName(pathToPartnerPin[0]);
			if (dcObject == null)
			{
				// root chart is unknown, the full copy could only be a paste into the root chart of an instrument
				return null;
			}

			var chart = new UChart(dcObject);
			if (pathToPartnerPin.Count > 3)
			{
				// Takes the subchart segments between chart and block. For example, with [chart,
				// sub, block, pin], Count is 4, so GetRange(1, 1) yields [sub]. With exactly 3
				// entries the block sits directly in the chart.
				chart = chart.GetSubChartByPath(pathToPartnerPin.GetRange(1, pathToPartnerPin.Count - 3));
			}
			if (chart == null)
			{
				// This should not be reached if the copy operation was actually allowed. We still need this check.
				return null;
			}

			// The block name is always second to last and the pin name last.
			var copiedBlock = chart.GetBlockByName(pathToPartnerPin[pathToPartnerPin.Count - 2]);
			if (copiedBlock == null)
			{
				return null;
			}

			var block = new UBlock(copiedBlock);
			return block.GetPinByName(pathToPartnerPin[pathToPartnerPin.Count - 1]);
		}

		/// <summary>
		/// Display a feedback if the copied input pin is already connected to another source.
		/// </summary>
		/// <param name="copiedInputPin">The affected pin.</param>
		/// <param name="copiedSourcePin">The source which will be connected to the input pin.</param>
		/// <param name="sinkParameterIdentifier">The sink parameter identifier (not sink parameter because of the index).</param>
		private void DisplayMessageIfConnectionIsOverwritten(UBlockPin copiedInputPin, UBlockPin copiedSourcePin, DccParameterIdentifier sinkParameterIdentifier)
		{
			if (copiedInputPin.IsConnectedToSource)
			{
				var parameterSetValue = new UConnection(copiedInputPin.GetIOAssignment());
				// Reconnecting an input to the source it already has is not reported; only a
				// differing source raises the message.
				if (!parameterSetValue.SourceExpression.Equals(copiedSourcePin.DomainObject))
				{
					var relatedObjects = new Dictionary<object, HashSet<string>>
					{
						{copiedInputPin, new HashSet<string>{GetConnectedSourceText(copiedInputPin.DriveObject.CoreObject, sinkParameterIdentifier)}},
					};
					StaticFeedbackMessageHelper.SendFeedbackSingleMessageConnectionChangedLong(
						m_WorkingContext, copiedSourcePin, FeedbackMessageTextFormatter.CreateIConnectableObjectText(copiedInputPin), relatedObjects);
				}
			}
		}

		/// <summary>
		/// Resolve BICO pin-pin connections for a pair of original and (already copied) mapped pin parameters.
		/// </summary>
		/// <param name="copiedPin">A pin parameter of a block or port that was copied.</param>
		/// <param name="originalPin">A pin parameter of a block or port that was copied by the user.</param>
		/// <param name="alreadyDefinedDccParams">DCC parameter numbers on a block or port not to overwrite.</param>
		private void ResolveBicoPinPinReferenceWithoutOverwrite(UBlockPin copiedPin, UBlockPin originalPin, DccParameterNumberSet alreadyDefinedDccParams)
		{
			if (!originalPin.IsInput || !originalPin.IsBico)
			{
				// only input pin-pin connections are relevant
				return;
			}
			// Only pins whose parameter number was already defined in the original chart are
			// relinked; all others keep the connection they were copied with.
			if (alreadyDefinedDccParams.Contains(originalPin.ParameterNumber.Value))
			{
				var objectReferenceObject = copiedPin.GetIOAssignment();
				// No IO assignment means the copied pin has no source, so there is nothing to
				// relink.
				if (objectReferenceObject == null)
				{
					return;
				}
				objectReferenceObject = objectReferenceObject.GetLinkedObject(30503);
				// Only sources of object type 27 are relinked. Any other source leaves the copied
				// pin unchanged.
				if (objectReferenceObject.GetObjectType().Id != 27)
				{
					// if source is no published input, BICO_Connect dialog shows "BICO connect not possible" where the pin-pin connection would have to be created differently
					return;
				}
				var spareValueToSet = GetSpareValue(originalPin);
				var sourcePin = new UBlockPin(objectReferenceObject);
				var pairedInputPin = new BicoParameterReference(63, new DccParameterIdentifier(sourcePin.ParameterNumber.Value, DccParameterIdentifier.HeaderType.None),
					sourcePin.PossibleBicoConnectionType.Value, true);
				BicoHandler.GetHandler(m_WorkingContext, copiedPin.VariableMember).CreateBicoConnection(copiedPin.VariableMember,
					pairedInputPin, false, false, spareValueToSet);
			}
		}

		/// <summary>
		/// Gets the spare value of the variable member where the DccParameter is assigned to (if there is any).
		/// </summary>
		/// <param name="sinkPin"> The sink pin whose spare value gets returned</param>
		/// <returns>The spare value of the corresponding variable member.</returns>
		private ValueType GetSpareValue(UBlockPin sinkPin)
		{
			// Output pins are never sinks, so they have no replacement value, and null passes none
			// to CreateBicoConnection.
			if (sinkPin.IsOutput)
			{
				return null;
			}
			var coreObject = sinkPin.DriveObject.CoreObject;
			var factory = ESAdapterUtility.LoadResponsibleBoundaryComponentFactoryDlc(m_WorkingContext, coreObject);
			var dccParamIdentifier = ParameterHandler.GetParameterIdentifier(sinkPin);
			// Without a DCC parameter identifier, the replacement-value handler cannot be queried.
			if (!dccParamIdentifier.HasValue)
			{
				return null;
			}
			var spareValueHandler = factory.CreateSpareValueHandler(m_WorkingContext, coreObject);
			// A result that is not a value type becomes null here, the same as having no
			// replacement value.
			var spareValue = spareValueHandler.GetSpareValue(dccParamIdentifier.Value) as ValueType;
			if (spareValue != null)
			{
				return spareValue;
			}
			return null;
		}
	}
}
