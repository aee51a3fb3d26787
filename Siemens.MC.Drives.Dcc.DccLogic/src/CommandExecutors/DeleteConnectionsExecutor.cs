/*
 * Removes every IO assignment attached to one selected block pin or chart interface variable. The
 * sealed base UpdateCommandUI runs its read-only, privilege and online-change checks first and
 * then calls the overload here. That overload enables the command only for a connected variable
 * member, or an IO variable with an outbound connection. When the chart is being monitored, it
 * also requires at most one assignment, and that assignment's sink must be a non-BICO pin. Execute
 * repeats the same type dispatch on the selected domain context and passes all assignments to the
 * function charts frame's Delete.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
	internal class DeleteConnectionsExecutor : NoTamperCommandExecutor
	{
		protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI,
			IDomainObject domainObject)
		{
			// Disabled first so that every early false return leaves the command greyed out; only
			// the path that passes every check enables it again.
			updateUI.Enabled = false;
			IConnectableObject connection;
			checked
			{
				// Variable members become block pins and IO variables become chart interfaces.
				// Both are IConnectableObject, so the online check below treats them the same; any
				// other type keeps the command disabled.
				if (DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.VariableMember.Type))
				{
					var uBlockPin = new UBlockPin(domainObject);
					if (!uBlockPin.IsConnected)
					{
						return false;
					}

					connection = uBlockPin;
				}
				else
				{
					if (!DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.IOVariable.Type))
					{
						return false;
					}

					var uChartInterface = new UChartInterface(domainObject);
					if (!uChartInterface.HasOutboundConnection)
					{
						return false;
					}

					connection = uChartInterface;
				}

				// Reached only when there is something to delete, but monitoring can still veto
				// it.
				if (!UpdateCommandUIOnOnline(command.WorkingContext, connection))
				{
					return false;
				}

				updateUI.Enabled = true;
				return true;
			}
		}

		public override bool TryGetDescription(ICommand command, out MultiLanguageString simpleDescription,
			out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
		{
			simpleDescription = new MultiLanguageString(Resources.Menu_DeleteConnection);
			detailedDescription = null;
			tooltipText = null;
			return true;
		}

		public override CommandResult Execute(ICommand command)
		{
			checked
			{
				IDomainObject domainObject = null;
				IConnectableObject connectableObject;
				// Only a single IDomainContext selection is resolved. Its model representation is
				// used directly when it is a domain object; otherwise it is asked for one as a
				// service. Any other selection leaves domainObject null and the command unhandled.
				if (command.CommandObjects.Count == 1 && command.CommandObjects[0] is IDomainContext)
				{
					var domainContext = (IDomainContext)command.CommandObjects[0];
					domainObject = (domainContext.ModelRepresentation as IDomainObject) ??
					               domainContext.ModelRepresentation.GetService<IDomainObject>();
				}

				if (domainObject == null)
				{
					return new CommandResult(CommandReturnCodes.NotHandled);
				}

				if (DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.VariableMember.Type))
				{
					connectableObject = new UBlockPin(domainObject);
				}
				else
				{
					if (!DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.IOVariable.Type))
					{
						return new CommandResult(CommandReturnCodes.NotHandled);
					}

					connectableObject = new UChartInterface(domainObject);
				}

				// All IO assignments of the pin or interface go to one Delete call, so a pin with
				// several connections loses all of them.
				Utilities.LoadFunctionChartsFrame(command.WorkingContext).Delete(connectableObject.GetIOAssignments());
				return new CommandResult(CommandReturnCodes.Handled);
			}
		}

		/// <summary>
		/// Returns true while the chart is not monitored, so deletion is unrestricted then. Under
		/// monitoring, two or more assignments give false. With zero assignments the loop is
		/// skipped and the result is true. A single assignment passes only if its sink pin exists
		/// and is not BICO.
		/// </summary>
		private static bool UpdateCommandUIOnOnline(IWorkingContext workingContext,
			IConnectableObject connectableObject)
		{
			IDccCompatibleDevice dccCompatibleDevice = new SinamicsDevice(UDevice.GetDevice(connectableObject.UChart.Program),
				workingContext);
			if (!dccCompatibleDevice.GetMonitoringModeService().IsChartMonitoringActivated(connectableObject.UChart))
			{
				return true;
			}

			if (connectableObject.AssignmentCount > 1)
			{
				return false;
			}

			checked
			{
				foreach (IDomainObject domainObject in connectableObject.GetIOAssignments())
				{
					// Any enumerated item that is not an IO assignment blocks deletion during
					// monitoring.
					if (!DomainObjectTools.IsTypeOf(domainObject, DomainObjectIds.IOAssignment.Type))
					{
						return false;
					}

					UBlockPin sinkPin = new UConnection(domainObject).GetSinkPin();
					// A missing sink pin and a BICO sink both fall through to false; only an
					// existing non-BICO sink lets the loop continue.
					if (sinkPin != null && !sinkPin.IsBico)
					{
						continue;
					}

					return false;
				}

				return true;
			}
		}
	}
}
