/*
 * Opens, or brings to the front, the editor for a trend view, watch table or force table object
 * handed to a command. OpenEditor reuses an already open editor frame for the same object and
 * arguments; otherwise it builds a new frame group, shows each view from the "TrendWatch" view
 * info that fits the object's kind, pairs the curve diagram with the trend view grid, and
 * registers the group under a heading. IsResponsible decides which commands reach this snap-in by
 * checking the browsable type of the first command object. The frame group is built between
 * BeginInit and EndInit, and registration happens before EndInit.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	/// <summary>
	/// Functions called when installed SnapIns needs to be executed.
	/// The SnapIns reacts on special SnapIn-CommandID's
	/// </summary>
	internal sealed class ResourceBasedEditorSnapIns : EditorSnapInsBase
	{
		protected override CommandResult OpenEditor(object commandObject, NameObjectCollection args)
		{
			if (commandObject != null)
			{
				// When an editor for this object and these arguments is already open, the else
				// branch only activates it, so one object never gets a second editor from this
				// path.
				IEditorFrame editorFrame = FindOpenEditor(commandObject, args)?.EditorFrame;
				if (editorFrame == null)
				{
					IEditorFrameGroup editorFrameGroup = CreateEditorFrameGroup();
					if (editorFrameGroup == null)
						return new CommandResult(CommandReturnCodes.Error);
					((System.ComponentModel.ISupportInitialize)(editorFrameGroup)).BeginInit();

					ViewInfo viewInfo = GetViewInfo("TrendWatch", commandObject);

					CurveDiagramView curveDiagramView = null;
					TrendViewGrid trendViewGrid = null;

					MultiLanguageString sHeading=null;
					ICoreObject coreObject = commandObject as ICoreObject;
					// Each view id is matched against the object kind and skipped with continue
					// when it doesn't fit. A trend view object gets the curve diagram and trend
					// view grid views, a watch table object gets the watch table view, and any
					// other object gets the force table view. Ids that match none of the three
					// names are shown without changing the heading.
					for (int i = 0; i < viewInfo.ViewIds.Length; i++)
					{
						if (viewInfo.ViewIds[i].Contains("FunctionCharts.Editor.CurveDiagramEditor") || viewInfo.ViewIds[i].Contains("FunctionCharts.Editor.TrendViewEditor"))
						{
							if (!TrendWatchHelper.IsTrendViewObject(commandObject))
								continue;
							// sHeading is overwritten by every matching view, so the heading of
							// the last matching view in ViewIds is the one registered.
							sHeading = new MultiLanguageString("EditorHeadingUndoTrendView", typeof(TrendViewGrid), coreObject.GetCoreAttributes().Name);
						}
						if (viewInfo.ViewIds[i].Contains("FunctionCharts.Editor.WatchTableEditor"))
						{
							if (!TrendWatchHelper.IsWatchTableObject(commandObject))
								continue;
							sHeading = new MultiLanguageString("EditorHeadingUndoWatchTable", typeof(WatchTable), coreObject.GetCoreAttributes().Name);
						}
						if (viewInfo.ViewIds[i].Contains("FunctionCharts.Editor.ForceTableEditor"))
						{
							// The force table view is the fallback: it is shown only when the
							// object is neither a trend view nor a watch table.
							if (TrendWatchHelper.IsTrendViewObject(commandObject) || TrendWatchHelper.IsWatchTableObject(commandObject))
								continue;
							sHeading = new MultiLanguageString("EditorHeadingUndoForceTable", typeof(ForceTable));
						}
						IViewFrame viewFrame = ((IFrameCreator)editorFrameGroup).Show(viewInfo.ViewIds[i], commandObject) as IViewFrame;
						if (viewFrame != null)
						{
							if (viewFrame.View is CurveDiagramView)
								curveDiagramView = viewFrame.View as CurveDiagramView;
							if (viewFrame.View is TrendViewGrid)
								trendViewGrid = viewFrame.View as TrendViewGrid;
						}
					}
					// The grid forwards axis moves and curve refreshes to this partner diagram, so
					// the pairing is made only when both views were actually shown.
					if (curveDiagramView != null && trendViewGrid != null)
						trendViewGrid.PartnerCurveDiagramView = curveDiagramView;

					// The first view frame of the group, in the order GetFrames returns them, is
					// the frame passed to RegisterEditor.
					IViewFrame frame = editorFrameGroup.GetFrames<IViewFrame>().FirstOrDefault();
					System.String uniqueEditorId = CreateEditorInstanceId(commandObject, args);
					RegisterEditor(commandObject, editorFrameGroup, frame, sHeading, commandObject, uniqueEditorId, coreObject);

					((System.ComponentModel.ISupportInitialize)(editorFrameGroup)).EndInit();
				}
				else
					editorFrame.Activate(true);
			}
			// A null command object opens nothing but still yields Success.
			return new CommandResult(CommandReturnCodes.Success);
		}

		public override bool IsResponsible(ICommand command)
		{
			bool isResp = false;
			// Only the first command object is inspected; a null or empty list gives false. The
			// three type checks are independent, and any one match makes the snap-in responsible.
			if (command.CommandObjects != null && command.CommandObjects.Count > 0)
			{
				IBrowsable browsable = Tools.GetService<IBrowsable>(command.CommandObjects[0]);
				if (BrowsableHelper.IsTypeOf(browsable, "Siemens.Welrator.FunctionCharts.TrendWatchModel.TrendViewData"))
				{
					isResp = true; 
				}
				if (BrowsableHelper.IsTypeOf(browsable, "Siemens.Welrator.FunctionCharts.TrendWatchModel.WatchTableData"))
				{
					isResp = true;
				}
				if (BrowsableHelper.IsTypeOf(browsable, "Siemens.Welrator.FunctionCharts.Starter.ForceTable"))
				{
					isResp = true;
				}
			}
			return isResp;
		}
	}
}
