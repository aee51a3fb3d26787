/*
 * Common enabling gate for commands that change a chart object. The sealed UpdateCommandUI maps
 * the selection to a domain object. It refuses when that object's core context is read-only, when
 * the change privilege check fails, or when the online change gatekeeper rejects the command ID.
 * Only then does it call the abstract overload, where derived executors add their own checks. When
 * no domain object can be resolved, it returns true but leaves the command disabled.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Base;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Navigation;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.Umac;
using Siemens.MC.Drives.Dcc.DccLogic.OnlineChange;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
	internal abstract class NoTamperCommandExecutor : CommandExecutorBase
	{
		public sealed override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
		{
			if (updateUI == null)
			{
				return false;
			}

			// Disabled up front, so only a derived overload can enable the command.
			updateUI.Enabled = false;
			if (command == null || command.CommandObjects == null)
			{
				return false;
			}

			IDomainObject domainObject;
			// A single domain context is resolved directly or through its service provider. Any
			// other selection is mapped from its first object by NavigationHelper.
			if (command.CommandObjects.Count == 1 && command.CommandObjects[0] is IDomainContext)
			{
				var domainContext = (IDomainContext)command.CommandObjects[0];
				domainObject = (domainContext.ModelRepresentation as IDomainObject) ??
				               (IDomainObject)(domainContext.ModelRepresentation as IServiceProvider)?.GetService(typeof(IDomainObject));
			}
			else
			{
				domainObject = NavigationHelper.TryMapCommandObjectToDomainObject(command.CommandObjects
					.Cast<object>().FirstOrDefault());
			}

			if (domainObject != null)
			{
				if (IsCoreContextReadOnly(domainObject))
				{
					return false;
				}

				if (!DccPrivilegeChecker.MayRequestChange(command.WorkingContext))
				{
					return false;
				}

				// The gatekeeper is asked with the project working context found for this object,
				// which need not be the command's own context.
				IWorkingContext userWorkingContext =
					Utilities.CheckAndGetProjectWorkingContext(command.WorkingContext, domainObject);
				if (!OnlineChangeGatekeeper.Instance.MayRequestChange(domainObject, command.CommandID,
					    userWorkingContext))
				{
					return false;
				}

				return UpdateCommandUI(command, updateUI, domainObject);
			}

			return true;
		}

		/// <summary>
		/// Walks up the domain parents until one maps to a core object and returns that object's
		/// read-only flag. For example, a pin without its own core object is judged by its nearest
		/// mapped ancestor. Reaching the root with no match throws InvalidOperationException out of
		/// UpdateCommandUI.
		/// </summary>
		private static bool IsCoreContextReadOnly(IDomainObject domainObject)
		{
			checked
			{
				ICoreObject coreObject;
				do
				{
					coreObject = Utilities.MapToCoreObject(domainObject);
					if (coreObject != null)
					{
						return coreObject.Context.IsReadOnly;
					}

					IDomainObject parent = domainObject.GetParent();
					domainObject = parent;
				} while (domainObject != null);

				throw new InvalidOperationException(
					"None of the domain objects in the hierarchy have a core object representation.");
			}
		}

		/// <summary>
		/// Called only after every base check passes, with the resolved non-null domain object; its
		/// return value becomes the result of the public UpdateCommandUI.
		/// </summary>
		protected abstract bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI,
			IDomainObject domainObject);
	}
}
