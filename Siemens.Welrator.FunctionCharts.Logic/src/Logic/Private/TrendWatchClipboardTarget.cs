/*
 * Handles drops and pastes onto trend and watch views, turning dragged or copied variables into
 * watch values on the target. Drag-over decides which drop effect is offered. A drop adds every
 * variable that the formatter cache yields. A paste filters the clipboard objects by view kind and
 * drop target type before adding them. TrendWatchHelper performs the checks and the adding, while
 * this class chooses the target object and the set of variables.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class TrendWatchClipboardTarget : IClipboardTarget
	{
		/// <summary>
		/// Used to read domain objects from the clipboard during paste.
		/// </summary>
		private readonly IWorkingContext m_WorkingContext;

		public TrendWatchClipboardTarget(IWorkingContext workingContext) {
			m_WorkingContext = workingContext;
		}

		public void DoDragDrop(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
		{
			// A drop adds what the cache yields without a further support check; nothing is added
			// when the list is empty.
			var enumerable = TrendWatchHelper.DragDropGetVariables(formatterCache);
			if (enumerable.Count > 0)
			{
				TrendWatchHelper.AddWatchValuesCommand(enumerable, targetObject as ICoreObject, null);
			}
		}

		public void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
		{
			var viewKind = TrendWatchHelper.GetViewKind(targetObject);
			var dropTargetType = TrendWatchHelper.GetDropTargetType(targetObject);
			// A variable that is already in the watch table blocks the drop.
			if (TrendWatchHelper.DoWatchTableContainVariable(targetObject, formatterCache))
			{
				dragEventArgs.Effect = DragDropEffects.None;
			}
			else
			{
				var coreObject = Tools.GetTarget(targetObject, false);
				// Unsupported variables leave the Effect unchanged.
				if (TrendWatchHelper.IsSupportedVariable(formatterCache, viewKind, dropTargetType, coreObject))
				{
					// Link alone is offered when the source allows it; otherwise Copy and Link are
					// both set.
					if ((dragEventArgs.AllowedEffect & DragDropEffects.Link) == DragDropEffects.None)
					{
						dragEventArgs.Effect = DragDropEffects.Copy | DragDropEffects.Link;
					}
					else
					{
						dragEventArgs.Effect = DragDropEffects.Link;
					}
				}
			}
		}

		public CommandResult DoPasteExecute(ICommand command)
		{
			var obj = new CommandResult();
			// An empty CommandResult is returned when the command has no target.
			ICoreObject coreObject = GetTargetFromCommand(command);
			if (coreObject == null)
			{
				return obj;
			}
			var selectionProvider = Tools.LoadDlc<ISelectionProvider>(command.WorkingContext, "Siemens.Automation.CommonServices.SelectionProvider");
			if (selectionProvider != null)
			{
				// A core object in the primary selection replaces the target taken from the
				// command.
				ICoreObject primarySelection = selectionProvider.PrimarySelection as ICoreObject;
				if (primarySelection != null)
				{
					coreObject = primarySelection;
				}
			}
			var dropTargetType = TrendWatchHelper.GetDropTargetType(coreObject);
			var viewKind = TrendWatchHelper.GetViewKind(coreObject);
			if (command.CommandObjects != null && command.CommandObjects.Count > 0)
			{
				var domainObjectsFromClipboard = TrendWatchHelper.GetDomainObjectsFromClipboard(command, m_WorkingContext);
				var list = new List<IDomainObject>();
				// Unsupported clipboard objects are skipped rather than rejected, and the paste
				// goes ahead with the rest.
				foreach (IDomainObject domainObject in domainObjectsFromClipboard)
				{
					if (TrendWatchHelper.IsSupportedVariable(domainObject, viewKind, dropTargetType))
					{
						list.Add(domainObject);
					}
				}
				// If no object is supported, the empty result is returned and nothing is added.
				if (list.Count > 0)
				{
					obj = TrendWatchHelper.AddWatchValuesCommand(list, coreObject, null);
				}
			}
			return obj;
		}

		public void DoPasteUpdateUI(ICommand command, ICommandUIUpdate updateUi)
		{
			// Paste starts disabled, so having no command objects keeps it off.
			updateUi.Enabled = false;
			var dropTargetType = TrendWatchHelper.DropTargetElement.NoAxisElement;
			ICoreObject targetFromCommand = GetTargetFromCommand(command);
			if (targetFromCommand != null)
			{
				// Without a target, the drop type stays NoAxisElement.
				dropTargetType = TrendWatchHelper.GetDropTargetType(targetFromCommand);
			}
			if (command.CommandObjects != null && command.CommandObjects.Count > 0)
			{
				var domainObjectsFromClipboard = TrendWatchHelper.GetDomainObjectsFromClipboard(command, m_WorkingContext);
				foreach (IDomainObject domainObject in domainObjectsFromClipboard)
				{
					// A single unsupported object disables paste for all of them; Enabled becomes
					// true only once an object has passed and stays true only if every object
					// passes. The view kind is recomputed from the command on each pass.
					if (!TrendWatchHelper.IsSupportedVariable(domainObject, GetViewKind(command), dropTargetType))
					{
						updateUi.Enabled = false;
						return;
					}
					updateUi.Enabled = true;
				}
			}
		}

		private static TrendWatchHelper.ViewKind GetViewKind(ICommand pasteCommand)
		{
			return TrendWatchHelper.GetViewKind(GetTargetFromCommand(pasteCommand));
		}

		/// <summary>
		/// The first entry of CommandObjects is used when there is one. A grid object
		/// argument, when present, takes precedence over it.
		/// </summary>
		private static ICoreObject GetTargetFromCommand(ICommand pasteCommand)
		{
			ICoreObject coreObject = pasteCommand.CommandObjects.Count > 0 ? pasteCommand.CommandObjects[0] as ICoreObject : null;
			var arg = pasteCommand.Arguments["IDomainGridObject"] as TrendViewGridObjectBase;
			if (arg != null)
			{
				coreObject = arg.CoreObject;
			}
			return coreObject;
		}
	}
}
