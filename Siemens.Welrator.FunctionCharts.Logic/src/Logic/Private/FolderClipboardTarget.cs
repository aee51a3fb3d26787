/*
 * Decides whether clipboard or drag-and-drop data can be pasted into a folder, and then performs
 * that paste. CanExecute keeps only clipboard types accepted by IsKnownType, resolves the
 * destination core object, settles on Copy or Move, and asks FolderCopyMove.Execute with its first
 * argument true whether that would succeed. Execute repeats the source and destination lookup
 * inside an OperationMonitor write context and calls FolderCopyMove.Execute with its first
 * argument false. On success it records undo text, and it commits or aborts according to the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using OBJFRM = Siemens.Automation.ObjectFrame;
using ES = Siemens.Welrator.ES;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class FolderClipboardTarget : ClipboardTargetBase
	{
		private FolderClipboardTarget() { }

		public FolderClipboardTarget(IWorkingContext workingContext) : base(workingContext) { }

		protected override DragDropEffects CanExecute(IClipboardUtility utility, ICommand command, object targetObject, PasteBehaviour behaviour, string viewId, bool isDrop, DragDropEffects operation)
		{
			// If no clipboard type passes IsKnownType, None is returned and the target rejects the
			// paste.
			if (!ContainsTypes(utility, IsKnownType))
			{
				return DragDropEffects.None;
			}
			OBJFRM.ICoreObject destination = GetDestination(targetObject);
			IList<object> sources = GetSelectedClipboardObjects<object>(utility, IsKnownType);
			// Any requested operation other than Copy or Move, such as None or Link, is replaced
			// by a default: Move when IsLocalOperation holds, otherwise Copy.
			if (operation != DragDropEffects.Copy && operation != DragDropEffects.Move)
			{
				// Determine the default operation
				operation = IsLocalOperation(utility, sources, targetObject) ? DragDropEffects.Move : DragDropEffects.Copy;
			}
			FolderCopyMove copyMove = new FolderCopyMove();
			// The second argument is true for every operation except Copy, so after the defaulting
			// above it is true exactly for Move.
			ES.ErrorHandling.IEsResult result = copyMove.Execute(true, (operation != DragDropEffects.Copy), sources, destination);

			// A null result counts as success, and the chosen operation is returned so the caller
			// learns whether a copy or a move will happen.
			return result.IsNullOrOK() ? operation : DragDropEffects.None;          
		}

		protected override CommandResult Execute(IClipboardUtility utility, ICommand command, object targetObject, PasteBehaviour behaviour, string viewId, bool isDrop, DragDropEffects operation)
		{
			OperationMonitor monitor = OperationMonitor.Load(WorkingContext);
			using (var tracer = monitor.EnterWriteContext(OperationConstraints.None, args: (targetObject, operation)))
			{
				FolderCopyMove copyMove = new FolderCopyMove();

				IList<object> sources = GetSelectedClipboardObjects<object>(utility, IsKnownType);
				OBJFRM.ICoreObject destination = GetDestination(targetObject);
				// Here a move is requested only for exactly Move, and any other operation value is
				// passed as a copy.
				ES.ErrorHandling.IEsResult result = copyMove.Execute(false, (operation == DragDropEffects.Move), sources, destination);

				// Undo text is collected from the source objects only when the copy or move
				// succeeded; the result still decides commit or abort below.
				if (result.IsNullOrOK())
				{
					UndoText.Collector undoText = new UndoText.Collector();
					undoText.Add(sources);
					SetUndoText(command, operation, undoText);
				}

				return tracer.CommitOrAbortCommand(result);
			}
		}

		/// <summary>
		/// Only descriptors carrying the ClipboardData use bit qualify. Type names starting with
		/// the folder prefix are matched ordinally and accepted at once. Any other name is looked
		/// up in the persistence meta data and then in the domain factory, and it is accepted only
		/// when its implementation's domain type Id is 6. Unknown names produce null type info and
		/// are rejected.
		/// </summary>
		private bool IsKnownType(IClipboardTypeDescriptor typeDescriptor)
		{
			if ((typeDescriptor.DescriptorUse & ClipboardTypeDescriptorDisposition.ClipboardData) == 0)
			{
				return false;
			}
			if (typeDescriptor.Type.StartsWith("Siemens.Automation.DomainModel.FolderData.FunctionChartsFolder", StringComparison.Ordinal))
			{
				return true;
			}
			ICorePersistence corePersistence = Tools.LoadCorePersistence(WorkingContext);
			DomainFactory factory = DomainFactory.Load(WorkingContext);
			IObjectTypeInfo objectTypeInfo = corePersistence.Meta.GetObjectType(typeDescriptor.Type);
			DomainImplementation impl = objectTypeInfo == null ? null : factory.GetImplementation(objectTypeInfo.Id);
			return impl != null && impl.DomainType.Id == 6;
		}

		/// <summary>
		/// A virtual folder is replaced by its model parent before mapping, so the paste goes to
		/// the object that owns the virtual folder.
		/// </summary>
		private static OBJFRM.ICoreObject GetDestination(object targetObject)
		{
			Automation.DomainServices.FolderService.IVirtualFolder virtualFolder = targetObject as Automation.DomainServices.FolderService.IVirtualFolder;
			if (virtualFolder != null)
			{
				targetObject = virtualFolder.ModelParent;
			}
			return Tools.MapToCoreObject(targetObject);
		}

		private static bool IsLocalOperation(IClipboardUtility utility, IList<object> sourceObjects, object targetObject)
		{
			// Local behavior, if there is no internal source format and source and destination are in the same scope.
			string formatName = utility.DataObject.GetData("FunctionChartsView") as string;
			// Only the first source is compared with the target. An empty source list or a
			// "FunctionChartsView" string in the data object makes the operation non-local, so the
			// default becomes Copy.
			return formatName == null && sourceObjects.Count > 0 && Equals(Tools.GetTarget(sourceObjects[0], false), Tools.GetTarget(targetObject, false));
		}
	}
}
