/*
 * Acts as one command target that handles every command. It reports enabled state and runs a fixed
 * set of chart, delete and navigation command IDs, mostly by handing the work to
 * FunctionChartsFrame, to domain objects or to the command processor. UpdateCommandUI and
 * ExecuteProtected switch on the same IDs. Most enabled/execute pairs share a helper that reads
 * the selection, so the UI check and the execution look at the same objects. Execute handlers set
 * undo text through SetUndoText. Chart optimization walks declarations and programs recursively
 * and gathers the outcome for each object into one AggregateResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using FeedbackService = Siemens.Automation.CommonServices.FeedbackService;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Dispatch table for chart-special and all other commands.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506"), SuppressMessage("Microsoft.Maintainability", "CA1502")]
	internal sealed class ChartCommands: FunctionChartsCommandTarget
	{
		/// <summary>
		/// The constructor has no access modifier, so it is private: only code inside this class,
		/// or reflection, can create an instance.
		/// </summary>
		ChartCommands()
		{
		}

		/// <summary>
		/// Because every command is accepted here, the filtering happens in the switches below.
		/// Unknown IDs get false from UpdateCommandUI and a default CommandResult from
		/// ExecuteProtected.
		/// </summary>
		public override bool IsResponsible(ICommand command)
		{
			return true;  // accept all commands
		}

		/// <summary>
		/// Retrieves the command related view UI state.
		/// </summary>
		public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
		{
			// Returning true means this target has answered the UI query.
			// Application.GotoNavigationAndEdit can be executed but has no case here, so its UI
			// query falls through to false.
			switch (command.CommandID)
			{
				case "Application.NavigationDelete":
					// Navigation delete has no rule of its own; its state comes from
					// re-dispatching Common.Delete.
					NavigationDelete_UpdateUI(command, updateUi);
					return true;
				case "Common.Delete":
					updateUi.Enabled = Delete_Enabled(command);
					return true;
				case "FunctionCharts.CopyMove":
					// A new CopyMoveCommand is built for the UI check and another one on execute,
					// so no state carries over between the two.
					updateUi.Enabled = new CopyMoveCommand(command).UpdateUI().IsOK;
					return true;
				case "FunctionCharts.SetProperty":
					// Always enabled; SetProperty_Execute decides whether the arguments can be
					// used.
					updateUi.Enabled = true;
					return true;
				case "FunctionCharts.SetInsertPosition":
					updateUi.Enabled = SetInsertPosition_Enabled(command);
					return true;
				case "FunctionCharts.OptimizeChart":
				// Both IDs share the same checks and execution; nothing after this point looks at
				// which of the two was sent.
				case "FunctionCharts.OptimizeChartSequence":
					updateUi.Enabled = OptimizeChart_Enabled(command);
					return true;
				case "FunctionCharts.AddConnector":
					AddConnector_UpdateUI(command, updateUi);
					return true;
				case "FunctionCharts.DeleteConnection":
					DeleteConnection_UpdateUI(command, updateUi);
					return true;
				case "FunctionCharts.AddPartition":
					updateUi.Enabled = AddPartition_Enabled(command);
					return true;
			}
			return false;
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502")]
		protected override CommandResult ExecuteProtected(ICommand command)
		{
			switch (command.CommandID)
			{
				case "Application.NavigationDelete":
					return NavigationDelete_Execute(command);
				case "Common.Delete":
					return Delete_Execute(command);
				case "FunctionCharts.CopyMove":
				{
					var copyMove = new CopyMoveCommand(command);
					IEsResult result = copyMove.Execute();
					// Undo text is read from copyMove after Execute, so it can reflect what the
					// copy or move actually did.
					SetUndoText(command, copyMove.UndoText);
					return result.ToCommandResult();
				}
				case "FunctionCharts.SetProperty":
					return SetProperty_Execute(command);
				case "FunctionCharts.SetInsertPosition":
					return SetInsertPosition_Execute(command);
				case "FunctionCharts.OptimizeChart":
				case "FunctionCharts.OptimizeChartSequence":
					return OptimizeChart_Execute(command);
				case "FunctionCharts.AddConnector":
					return AddConnector_Execute(command);
				case "FunctionCharts.DeleteConnection":
					return DeleteConnection_Execute(command);
				case "FunctionCharts.AddPartition":
					return AddPartition_Execute(command);
				case "Application.GotoNavigationAndEdit":
					{
					return GotoNavigationAndEdit_Execute(command);
					}
			}
			// default(CommandReturnCodes) is the enum value zero, returned for any ID not handled
			// above.
			return new CommandResult(default(CommandReturnCodes));
		}

		#region Application.NavigationDelete
		/// <summary>
		/// Builds a Common.Delete command with the same objects and arguments and lets the command
		/// processor fill in updateUI. Navigation delete is therefore enabled exactly when
		/// whichever target handles Common.Delete says so.
		/// </summary>
		private void NavigationDelete_UpdateUI(ICommand command, ICommandUIUpdate updateUI)
		{
			ICommandProcessor cmd = Tools.LoadCommandProcessor(WorkingContext);
			var delete = cmd.CreateCommand("Common.Delete", command.CommandObjects,
			                               command.Arguments);
			cmd.UpdateUI(updateUI, delete);
		}

		/// <summary>
		/// Delete objects in navigation to fulfill VWF00032338
		/// </summary>
		private CommandResult NavigationDelete_Execute(ICommand command)
		{
			// Starts with the generic message key. It changes to the folder key if any object is a
			// system folder; otherwise, with exactly one object that has a non-empty name, it
			// changes to the object key.
			string decision = "DeleteDecision";
			MessageCellParameters cellParams = null;

			// Check if system block folder is deleted
			if (command.CommandObjects.Cast<object>().Any(
				obj => FolderHelper.GetFolderType(obj.MapToCoreObject()) == FolderHelper.FolderType.System))
			{
				// The system-folder check wins over the single-object case: one selected system
				// folder gives DeleteChartFolderDecision with no name arguments.
				decision = "DeleteChartFolderDecision";
			}
			else if (command.CommandObjects.Count == 1)
			{
				string objectName = BrowsableHelper.GetName(command.CommandObjects[0]);
				if (!String.IsNullOrEmpty(objectName))
				{
					decision = "DeleteObjectDecision";
					string[] args = { objectName };
					// The object name becomes the only message argument.
					cellParams = new MessageCellParameters( /* Errorlocation not used */null, args);
				}
			}

			var title = new MultiLanguageString("Message.DeleteSelectedObjectsDecision.Title",
				typeof (SharedResources));

			// Shows the question as an exclusive dialog; the returned cell carries the user's
			// answer.
			IMessageCell msgCell = EsResultHelper.ShowFeedbackMessage("FunctionCharts", decision, cellParams, null,
			                                                          WorkingContext, null,
			                                                          FeedbackDisplayFlags.ExclusiveDialog, title);
			// Only OK, Yes or All go on; a null cell or any other answer returns Cancelled and
			// nothing is deleted.
			if (msgCell == null
			    || (msgCell.ConfirmationResult != FeedbackService.ConfirmationResult.OK
			        && msgCell.ConfirmationResult != FeedbackService.ConfirmationResult.Yes
			        && msgCell.ConfirmationResult != FeedbackService.ConfirmationResult.All))
			{
				return new CommandResult(CommandReturnCodes.Cancelled);
			}

			// Names are collected from the objects before the delete runs; the undo text built
			// from them is set only after execution.
			var collector = new UndoText.Collector();
			collector.Add(command.CommandObjects);

			// Creates a delete command on the root; passes on the command objects and the arguments.
			ICommandProcessor cmd = Tools.LoadCommandProcessor(WorkingContext);
			var delete = cmd.CreateCommand("Common.Delete", command.CommandObjects,
			                               command.Arguments);
			// Execute returns the executed command, and its CommandResult is passed back
			// unchanged.
			delete = cmd.Execute(delete);

			SetUndoText(command, collector.GetText("UndoDeleteObject", "UndoDeleteMultiple"));
			return delete.CommandResult;
		}
		#endregion

		#region Common.Delete
		private bool Delete_Enabled(ICommand command)
		{
			// A missing or non-string ViewId gives null from the as-cast, so only this exact view
			// disables delete.
			if (command.Arguments["ViewId"] as string == "Siemens.Automation.FrameApplication.Navigation.Device.DetailsView.Default")
				return false;

			var chartsFrame = FunctionChartsFrame.Load(WorkingContext);
			var parms = new DeletionParams();
			// The command ID travels in the deletion arguments so the frame can tell which command
			// is asking.
			parms.Arguments["Command"] = command.CommandID;

			// With 120 selected objects, only the first 50 decide the enabled state;
			// Delete_Execute later passes the full command.CommandObjects list.
			return chartsFrame
				.CanDelete(GetCommandObjects(command).Cast<object>().Take(50), false, HookCallContext.Command,
				           parms).IsOK; // VWF00330787: only ask the first 50 objects to avoid performance problems
		}

		private CommandResult Delete_Execute(ICommand command)
		{
			// Unlike NavigationDelete_Execute, the undo text is set before anything is deleted.
			var collector = new UndoText.Collector();
			collector.Add(command.CommandObjects);
			SetUndoText(command, collector.GetText("UndoDeleteObject", "UndoDeleteMultiple"));

			FunctionChartsFrame chartsFrame = FunctionChartsFrame.Load(WorkingContext);
			var parms = new DeletionParams();
			// Progress reporting is turned on only for the real deletion, not for the CanDelete
			// check.
			parms.EnableProgress = true;
			parms.Arguments["Command"] = command.CommandID;

			var result = chartsFrame.Delete(command.CommandObjects, false, HookCallContext.Command, parms);
			return result.ToCommandResult();
		}
		#endregion

		#region FunctionCharts.SetProperty
		private CommandResult SetProperty_Execute(ICommand command)
		{
			// An empty collection replaces null arguments, so the lookups below need no null
			// check.
			var arguments = command.Arguments ?? new NameObjectCollection();
			object value = arguments["Value"];

			// A PropertyAdapter argument wins: the value goes straight to it, and Name and the
			// command objects are ignored.
			if (arguments["PropertyAdapter"] is IPropertyAdapter pa)
			{
				pa.SetValueWithoutCommand(value);
				return new CommandResult(CommandReturnCodes.OK);
			}

			if (arguments["Name"] is string name)
			{
				// Only a boxed true turns skipping on. A missing, false or non-bool value means
				// read-only properties are written too.
				bool skipReadOnly = true.Equals(arguments["SkipReadOnly"]);

				// Objects without a property container, or without a property of that name, are
				// skipped. The result is OK even if nothing was set.
				foreach (object obj in command.CommandObjects ?? new object[0])
				{
					IPropertyContainer container = obj.GetPropertyContainer();
					pa = container?[name];
					if (pa != null && (!skipReadOnly || pa.ReadOnly == false))
					{
						pa.SetValueWithoutCommand(value);
					}
				}
				return new CommandResult(CommandReturnCodes.OK);
			}

			return new CommandResult(default(CommandReturnCodes)); // unsupported arguments
		}
		#endregion

		#region FunctionCharts.SetInsertPosition
		/// <summary>
		/// Needs exactly one command object. A type 36 object is returned as the statement itself;
		/// for a type 26 object, the object linked through 26501 is returned. Zero or several
		/// objects, other types, or a failed IStatement cast give null.
		/// </summary>
		private static IStatement SetInsertPosition_GetParameter(ICommand command)
		{
			if (command.CommandObjects != null && command.CommandObjects.Count == 1)
			{
				IDomainObject dmo = command.CommandObjects[0].MapToDomainObject();
				if (dmo.IsTypeOf(36))
					return dmo as IStatement;
				if (dmo.IsTypeOf(26))
					return dmo.GetLinkedObject(26501) as IStatement;
			}
			return null;
		}

		private static bool SetInsertPosition_Enabled(ICommand command)
		{
			IStatement statement = SetInsertPosition_GetParameter(command);
			// Enabled only when a statement was found and it reports that it can become the insert
			// position.
			return statement != null && statement.CanSetAsInsertPosition().IsOK;
		}

		private static CommandResult SetInsertPosition_Execute(ICommand command)
		{
			IStatement statement = SetInsertPosition_GetParameter(command);
			// Stays OperationNotSupported when no statement was found, so execution matches the
			// disabled UI.
			IEsResult result = EsResult.OperationNotSupported;
			if (statement != null)
			{
				// The undo text names the statement and is set before the insert position changes.
				SetUndoText(command,
				            UndoText.GetString("UndoSetInsertPosition", new object[] { BrowsableHelper.GetName(statement) }));
				result = statement.SetAsInsertPosition();
			}
			return result.ToCommandResult();
		}
		#endregion

		#region FunctionCharts.OptimizeChart
		/// <summary>
		/// Recursive counts only when it is a boxed true; Root is optional. Each command object is
		/// mapped to its context representative. Type 1 adds the object linked through 1502. Type 6
		/// adds itself, but only when BodyTypeId is 10. Any other type, a null representative, or a
		/// type 6 with another body type makes the whole call return false. An empty selection
		/// returns true with an empty list, which OptimizeChart_FeatureEnabled then rejects.
		/// </summary>
		private static bool OptimizeChart_GetParameters(ICommand command, out List<IDomainObject> toBeOptimized,
		                                                out bool recursive, out IDomainObject root)
		{
			NameObjectCollection arguments = command.Arguments;
			recursive = true.Equals(arguments?["Recursive"]);
			root = arguments?["Root"] as IDomainObject;

			IList commandObjects = (IList) command.CommandObjects ?? new object[0];
			toBeOptimized = new List<IDomainObject>(commandObjects.Count);
			foreach (object o in commandObjects)
			{
				IDomainObject dmo = o.GetContextRepresentative();

				switch (dmo?.GetObjectType().Id)
				{
					case 1:
						toBeOptimized.Add(dmo.GetLinkedObject(1502));
						break;
					case 6:
						// The object is cast through IProgram to IOrganizationUnit to read its
						// BodyTypeId.
						if (((IOrganizationUnit) (IProgram) dmo).BodyTypeId != 10)
						{
							return false;
						}
						toBeOptimized.Add(dmo);
						break;
					default:
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Only the first object's target metadata is checked; it must exist and have the
		/// ChartBasedPartition feature flag set.
		/// </summary>
		private static bool OptimizeChart_FeatureEnabled(List<IDomainObject> toBeOptimized)
		{
			if (toBeOptimized == null || toBeOptimized.Count == 0)
			{
				return false;
			}
			ITargetMeta targetMeta = toBeOptimized[0].GetService<ITargetMeta>();
			return targetMeta != null && ((targetMeta.Features & TargetFeatures.ChartBasedPartition) != 0);
		}

		/// <summary>
		/// Declarations can be optimized only when they act as an ISequenceControl that allows
		/// changing sequence 4502.
		/// </summary>
		private static bool CanOptimizeDeclarations(IDomainObject declarations)
		{
			var sequenceControl = declarations as ISequenceControl;
			return sequenceControl != null && sequenceControl.CanChangeSequence(4502).IsOK;
		}

		/// <summary>
		/// A program can be optimized only if its 5504 sequence control is of type 10, attribute
		/// 6001 is true, at least one 503 link exists, and sequence 503 may be changed.
		/// OptimizeProgram reads the same conditions but does not check the link count.
		/// </summary>
		private static bool CanOptimizeProgram(IDomainObject program)
		{
			var sequenceControl = program.GetLinkedObject(5504) as ISequenceControl;
			if (!sequenceControl.IsTypeOf(10))
			{
				return false;
			}
			bool isChartBased = (bool) program.GetAttribute(6001);
			if (!isChartBased ||
			    sequenceControl.GetLinkedObjectCount(503,
			                                         /* declaration */ null) == 0 ||
			    !sequenceControl.CanChangeSequence(503).IsOK)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Every collected object must pass its check. Types other than 4 and 6 leave isOptimizable
		/// false and disable the command. For example, one type 1 selection whose 1502 object is
		/// type 4 and allows changing sequence 4502 enables it.
		/// </summary>
		private static bool OptimizeChart_Enabled(ICommand command)
		{
			List<IDomainObject> toBeOptimized;
			bool recursive;
			IDomainObject root;

			if (!OptimizeChart_GetParameters(command, out toBeOptimized, out recursive, out root) ||
			    !OptimizeChart_FeatureEnabled(toBeOptimized))
			{
				return false;
			}

			foreach (IDomainObject dmo in toBeOptimized)
			{
				bool isOptimizable = false;
				switch (dmo.GetObjectType().Id)
				{
					case 4:
						isOptimizable = CanOptimizeDeclarations(dmo);
						break;
					case 6:
						isOptimizable = CanOptimizeProgram(dmo);
						break;
				}
				if (isOptimizable == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs the sequence optimizer on the declarations and records one entry. When recursive,
		/// every program linked through 4502 is then optimized as a non-root program.
		/// </summary>
		private void OptimizeDeclarations(IDomainObject declarations, bool recursive, AggregateResult aggregateResult)
		{
			IEsResult result;
			try
			{
				result = Optimizer_Main.Optimize_ChartSequence(declarations as ISequenceControl);
			}
			catch (OperationAbortedException ex)
			{
				// An abort that carries no result is recorded as OperationAbortedInternalError.
				result = (ex.Result ?? new EsResult(ResultCode.OperationAbortedInternalError));
			}

			// A successful run is recorded as OperationCompletedNothingToDo instead of the
			// optimizer's own result.
			aggregateResult.Add(result.IsOK ? new EsResult(ResultCode.OperationCompletedNothingToDo) : result);

			if (recursive)
			{
				foreach (IDomainObject program in declarations.EnumerateLinkedObjects(4502))
				{
					OptimizeProgram(program, true, false, aggregateResult);
				}
			}
		}

		/// <summary>
		/// If the 5504 sequence control is not type 10, it returns early: no entry is added and
		/// there is no recursion. isRoot marks the program passed as the Root argument; it gets raw
		/// results, while other programs get results wrapped with their path. isRootFromAttribute
		/// comes from attribute 5005.
		/// </summary>
		private void OptimizeProgram(IDomainObject program, bool recursive, bool isRoot, AggregateResult aggregateResult)
		{
			var sequenceControl = program.GetLinkedObject(5504) as ISequenceControl;
			if (!sequenceControl.IsTypeOf(10))
			{
				return;
			}
			bool isRootFromAttribute = OrgUnitKind.Root.Equals(program.GetAttribute(5005));
			bool isChartBased = (bool) program.GetAttribute(6001);
			IEsResult canOptimize = sequenceControl.CanChangeSequence(503);

			if (!isChartBased)
			{
				// A program that is not chart based adds an entry only when its attribute marks it
				// as root but it is not the command root; recursion still goes on.
				if (isRootFromAttribute && !isRoot) // tell user that subordination will be lost
				{
					aggregateResult.Add(new EsResult(ResultCode.OptimizeErrorNotChartBased, GetPath(program)));
				}
			}
			else if (!canOptimize.IsOK)
			{
				if (isRootFromAttribute)
				{
					// The command root reports the refusal as it is; other root-kind programs
					// report it wrapped with their path and message.
					aggregateResult.Add(isRoot
						                    ? canOptimize
						                    : new EsResult(ResultCode.OptimizeErrorNotOptimized, GetPath(program),
						                                   GetMessage(canOptimize)));
				}
				// When the refusal carries the ReadOnly flag, children are not visited; refusals
				// for other reasons still recurse.
				recursive &= (canOptimize.Flags & ResultFlags.ReadOnly) == 0;
			}
			else
			{
				IEsResult result;
				try
				{
					result = Optimizer_Main.Optimize_Chart(sequenceControl);
				}
				catch (OperationAbortedException ex)
				{
					result = (ex.Result ?? new EsResult(ResultCode.OperationAbortedInternalError));
				}

				// A success adds an entry only for root-kind programs: NothingToDo for the command
				// root, AlreadyOptimized for the others.
				if (result.IsOK)
				{
					if (isRootFromAttribute)
					{
						aggregateResult.Add(isRoot
							                    ? new EsResult(ResultCode.OperationCompletedNothingToDo)
							                    : new EsResult(ResultCode.OptimizeInfoAlreadyOptimized, GetPath(program)));
					}
				}
				else
				{
					// Failures are always recorded, whatever the root attribute says.
					aggregateResult.Add(isRoot
						                    ? result
						                    : new EsResult(ResultCode.OptimizeErrorFailed, GetPath(program), GetMessage(result)));
				}
			}

			// Children come from link 6504 and are always optimized recursively as non-root
			// programs.
			if (recursive)
			{
				foreach (IDomainObject child in program.EnumerateLinkedObjects(6504))
				{
					OptimizeProgram(child, true, false, aggregateResult);
				}
			}
		}

		/// <summary>
		/// When the path is null or empty, the display name is used instead.
		/// </summary>
		private static string GetPath(IDomainObject program)
		{
			string path = PathHelper.GetPath(program);
			return
				!String.IsNullOrEmpty(path)
					?
						path
					:
						BrowsableHelper.GetName(program);
		}

		/// <summary>
		/// The user-facing message is preferred; the internal message is the fallback, and that may
		/// also be null.
		/// </summary>
		private object GetMessage(IEsResult result)
		{
			object message = EsResultHelper.GetMessage(WorkingContext, result);
			return message ?? EsResultHelper.GetInternalMessage(WorkingContext, result);
		}

		/// <summary>
		/// Uses the same parameter and feature checks as OptimizeChart_Enabled, but not the
		/// per-object checks. Failing returns Unsupported. Objects of types other than 4 and 6 are
		/// skipped.
		/// </summary>
		private CommandResult OptimizeChart_Execute(ICommand command)
		{
			List<IDomainObject> toBeOptimized;
			bool recursive;
			IDomainObject root;

			if (!OptimizeChart_GetParameters(command, out toBeOptimized, out recursive, out root) ||
			    !OptimizeChart_FeatureEnabled(toBeOptimized))
			{
				return new CommandResult(CommandReturnCodes.Unsupported);
			}

			SetUndoText(command, UndoText.GetString("UndoOptimizeChart"));
			var result = new AggregateResult();
			foreach (IDomainObject dmo in toBeOptimized)
			{
				switch (dmo.GetObjectType().Id)
				{
					case 4:
						OptimizeDeclarations(dmo, recursive, result);
						break;
					case 6:
						// isRoot is true only for the object equal to the Root argument; without a
						// Root argument, no program counts as root.
						OptimizeProgram(dmo, recursive, dmo.Equals(root), result);
						break;
				}
			}

			if (result.IsOK == false)
			{
				// When any entry failed, an OptimizeErrorSummary is set as the summary over the
				// collected entries.
				result.SetSummary(new EsResult(ResultCode.OptimizeErrorSummary));
			}

			return result.ToCommandResult();
		}
		#endregion

		#region FunctionCharts.AddConnector/DeleteConnector

		/// <summary>
		/// Starts disabled. It is enabled only for a single IVariable whose instance count can be
		/// raised by one; for example, a count of 2 asks CanSetInstanceCount with 3. The icon and
		/// text come from Resources.Menu in the executing assembly.
		/// </summary>
		private void AddConnector_UpdateUI(ICommand command, ICommandUIUpdate updateUI)
		{
			updateUI.Enabled = false;
			if (command.CommandObjects != null && command.CommandObjects.Count == 1)
			{
				IVariable variable = command.CommandObjects[0].MapToDomainObject() as IVariable;
				if (variable != null)
				{
					int nextInstanceCount = variable.GetInstanceCount( /* declaration */null) + 1;
					IEsResult result = variable.CanSetInstanceCount( /* declaration */null, nextInstanceCount);
					if (result.IsOK)
					{
						var resources = typeof (Resources.Menu);
						ImageResource icon = new ImageResource(System.Reflection.Assembly.GetExecutingAssembly(),
						                                       resources.FullName, "IconAddConnector");
						updateUI.Enabled = true;
						updateUI.Icon = icon.Icon();
						updateUI.Text = new MultiLanguageString("AddNewConnector", resources);
						updateUI.Text += "\noh-hlp:CTCfcFCP/1036"; // VWF00818292: jump into OH specified in SDD
					}
				}
			}
		}

		/// <summary>
		/// The count plus one is computed again here instead of reusing UI state.
		/// CanSetInstanceCount is not called again. A selection that is not a single variable gives
		/// OperationNotSupported.
		/// </summary>
		private CommandResult AddConnector_Execute(ICommand command)
		{
			IEsResult result = EsResult.OperationNotSupported;
			if (command.CommandObjects != null && command.CommandObjects.Count == 1)
			{
				IVariable variable = command.CommandObjects[0].MapToDomainObject() as IVariable;
				if (variable != null)
				{
					SetUndoText(command,
					            UndoText.GetString("UndoAddConnector", new object[] { BrowsableHelper.GetName(variable) }));
					int nextInstanceCount = variable.GetInstanceCount( /* declaration */null) + 1;
					result = variable.SetInstanceCount( /* declaration */null, nextInstanceCount);
				}
			}
			return result.ToCommandResult();
		}

		/// <summary>
		/// Returns the list of objects to be deleted by the delete command.
		/// Link objects are replaced by the assignment they link.
		/// </summary>
		private static List<object> DeleteConnection_GetAssignments(ICommand command)
		{
			var assignments = new List<object>();
			// Objects of type 27 or 23 are replaced by their first 15502-linked object, and
			// dropped when there is none; all other objects are added as they are.
			foreach (object o in command.CommandObjects ?? new IList[0])
			{
				IDomainObject dmo = o.MapToDomainObject();
				if (dmo.IsTypeOf(27) || dmo.IsTypeOf(23))
				{
					object input = dmo.GetFirstLinkedObject(15502);
					if (input != null) // VWF00262033: skip invalid selections, e.g. TiaPs inaccessible
					{
						assignments.Add(input);
					}
				}
				else
				{
					assignments.Add(o);
				}
			}
			return assignments;
		}

		private void DeleteConnection_UpdateUI(ICommand command, ICommandUIUpdate updateUI)
		{
			var chartsFrame = FunctionChartsFrame.Load(WorkingContext);
			var assignments = DeleteConnection_GetAssignments(command);
			// Needs at least one assignment and a CanDelete over the whole list. Visible follows
			// Enabled, so the command is hidden when it does not apply.
			updateUI.Enabled = assignments.Count > 0 && chartsFrame.CanDelete(assignments).IsOK;
			updateUI.Visible = updateUI.Enabled;
		}

		private CommandResult DeleteConnection_Execute(ICommand command)
		{
			var chartsFrame = FunctionChartsFrame.Load(WorkingContext);
			var assignments = DeleteConnection_GetAssignments(command);
			// An empty list returns the default code, with no undo text and no deletion.
			if (assignments.Count < 1)
			{
				return new CommandResult(default(CommandReturnCodes));
			}

			var collector = new UndoText.Collector();
			collector.Add(assignments);
			SetUndoText(command, collector.GetText("UndoDeleteObject", "UndoDeleteMultiple"));

			IEsResult result = chartsFrame.Delete(assignments);
			return result.ToCommandResult();
		}
		#endregion

		#region FunctionCharts.AddPartition
		/// <summary>
		/// Only the first command object is used, even when several are selected. A type 6
		/// representative is followed through 5504 and returned if the linked object is type 10;
		/// otherwise the result is null.
		/// </summary>
		private static IDomainObject AddPartition_GetCfc(ICommand command)
		{
			if (command.CommandObjects != null && command.CommandObjects.Count >= 1)
			{
				var selection = command.CommandObjects[0].GetContextRepresentative();
				if (selection.IsTypeOf(6))
				{
					selection = selection.GetLinkedObject(5504);
					if (selection.IsTypeOf(10))
					{
						return selection;
					}
				}
			}
			return null;
		}

		private static bool AddPartition_Enabled(ICommand command)
		{
			IDomainObject parent = AddPartition_GetCfc(command);
			if (parent == null)
			{
				return false;
			}
			// The same kind of ObjectParams(13) is used for the check here and for CreateChild in
			// AddPartition_Execute.
			var parms = new ObjectParams(13);
			ICreationResult result = parent.CanCreateChild(parms);
			return result.IsOK;
		}

		private static CommandResult AddPartition_Execute(ICommand command)
		{
			IDomainObject parent = AddPartition_GetCfc(command);
			if (parent == null)
			{
				return new CommandResult(CommandReturnCodes.Unsupported);
			}
			SetUndoText(command, UndoText.GetString("UndoAddPartition"));

			var parms = new ObjectParams(13);
			var created = parent.CreateChild(parms);
			if (!created.IsOK)
			{
				// On failure, the creation result is passed along with Failed.
				return new CommandResult(CommandReturnCodes.Failed, created);
			}
			// The new object is read back from parms after CreateChild and returned with OK.
			return new CommandResult(CommandReturnCodes.OK, parms.CreatedObject);
		}
		#endregion

		#region FunctionCharts.GotoNavigationAndEdit
		/// <summary>
		/// Execute Application.GotoNavigationAndEdit for the business logic object of the selected item.
		/// </summary>
		private CommandResult GotoNavigationAndEdit_Execute(ICommand command)
		{
			// Needs exactly one object that implements IBusinessLogicConnector and has a non-null
			// business logic. The same command ID is then dispatched again with that business
			// logic object and the original arguments; otherwise the default code is returned.
			if (command.CommandObjects != null && command.CommandObjects.Count == 1)
			{
				if (command.CommandObjects[0] is Siemens.Automation.ObjectFrame.BusinessLogic.IBusinessLogicConnector
					    objectConnector)
				{
					var navigationFolder = objectConnector.GetBusinessLogic();
					if (navigationFolder != null)
					{
						ICommandProcessor commandProcessor = Tools.LoadCommandProcessor(WorkingContext);
						var gotoAndEdit = commandProcessor.CreateCommand("Application.GotoNavigationAndEdit",
						                                                 (IList) new object[] { navigationFolder },
						                                                 command.Arguments);
						gotoAndEdit = commandProcessor.Execute(gotoAndEdit);
						return gotoAndEdit.CommandResult;
					}
				}
			}

			return new CommandResult(default(CommandReturnCodes));
		}
		#endregion
	}
}
