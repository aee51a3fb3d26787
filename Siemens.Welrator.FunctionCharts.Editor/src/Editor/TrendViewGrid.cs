/*
 * Grid editor for a trend view object held in PayloadObject. It builds captions from the object's
 * name, answers axis commands either by re-dispatching them as sub-commands on the payload or by
 * handing them to a partner CurveDiagramView, and hides and disables Delete when the selection is
 * the trend view object itself. HookGlobalEvents subscribes to delete and rename notifications for
 * the model and to the online target's connection-state event. UnHookGlobalEvents removes these
 * again. Connection changes switch the editor frame between Normal and Undefined and refresh the
 * domain grid.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Notification;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Editor
{
	/// <summary>
	/// The user control for the trend view.
	/// </summary>
	internal sealed class TrendViewGrid : GridViewBase
	{
		#region AbstractGridView overrides
		protected override MultiLanguageString EditorCaption
		{
			get
			{
				// With a payload, the caption is the object's name; without one, it is the generic
				// resource heading.
				if (PayloadObject != null)
					return new MultiLanguageString((PayloadObject as ICoreObject).GetCoreAttributes().Name);
				return new MultiLanguageString("HeadingTrendView", typeof(TrendViewGrid)); ;
			}
		}

		protected override MultiLanguageString PaletteCaption
		{
			// The palette caption is the resource heading, followed by the payload's resource name
			// and then two spaces.
			get { return new MultiLanguageString("HeadingPannelTrendView", typeof(TrendViewGrid)) + new MultiLanguageString(TabControlBase.GetResourceName(PayloadObject)) + new MultiLanguageString("  "); }
		}

		protected override string GridXmlFile
		{
			get { return "Welrator-FunctionCharts-TrendView-Grid.xml"; }
		}

		protected override bool ExpandTreeStartValue
		{
			get { return false; }
		}

		public TrendViewGrid() : base(true)
		{
		}

		protected override CommandResult Execute(ICommand command)
		{
			switch (command.CommandID)
			{
				// Update is the only case that breaks out of the switch instead of returning, so
				// it alone reaches the partner curve refresh below.
				case "FunctionCharts.Update":
					break;
				case "FunctionCharts.NewAnalogAxis":
					// New axis commands are not handled here; they are re-issued as the Add…Axis
					// commands aimed at the payload.
					return ExecuteSubCommmand("FunctionCharts.AddAnalogAxis");
				case "FunctionCharts.NewDigitalAxis":
					return ExecuteSubCommmand("FunctionCharts.AddDigitalAxis");
				case "FunctionCharts.AxisMoveCurve":
					// Moving a curve to another axis is delegated entirely to the partner diagram;
					// without a partner the command is reported as NotProcessed.
					if (PartnerCurveDiagramView == null)
						return new CommandResult(CommandReturnCodes.NotProcessed);
					return PartnerCurveDiagramView.AxisMoveCurve(command);
				default:
					return new CommandResult(CommandReturnCodes.NotProcessed);
			}
			// After an Update, the partner diagram redraws its curves using property values; this
			// step is skipped when no partner is set.
			if (PartnerCurveDiagramView != null)
				PartnerCurveDiagramView.RefreshCurves(CurveDiagramView.RefreshCurve.usePropertyValues);
			return new CommandResult(CommandReturnCodes.Success);
		}

		protected override void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
		{
			switch (command.CommandID)
			{
				case "FunctionCharts.ExpandTree":
					{
						simpleDescription = new MultiLanguageString("MenuExpandTree", typeof(TrendViewGrid));
						detailedDescription = new MultiLanguageString("MenuExpandTreeDetailed", typeof(TrendViewGrid));
						tooltipText = new MultiLanguageString("TooltipExpandTree", typeof(TrendViewGrid));
					}
					break;
				case "FunctionCharts.NewAnalogAxis":
					{
						simpleDescription = new MultiLanguageString("TooltipNewAnalogAxis", typeof(CurveDiagramView));
						detailedDescription = simpleDescription;
						tooltipText = simpleDescription;
					}
					break;
				case "FunctionCharts.NewDigitalAxis":
					{
						simpleDescription = new MultiLanguageString("TooltipNewDigitalAxis", typeof(CurveDiagramView));
						detailedDescription = simpleDescription;
						tooltipText = simpleDescription;
					}
					break;
				case "FunctionCharts.AxisMoveCurve":
					{
						// When no core object is passed, the curve name stays empty, so the undo
						// text is still built, just without a name.
						string curveName = string.Empty;
						if (command.CommandObjects != null && command.CommandObjects.Count > 0)
						{
							ICoreObject coreObject = command.CommandObjects[0] as ICoreObject;
							if (coreObject != null)
								curveName = coreObject.GetCoreAttributes().Name;
						}
						simpleDescription = GridResource.GetString("UndoTextAxisMoveCurve", curveName);
						detailedDescription = simpleDescription;
						tooltipText = simpleDescription;
					}
					break;
				default:
					base.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
					break;
			}
		}

		protected override TargetUndoBehavior GetUndoBehavior(ICommand command)
		{
			switch (command.CommandID)
			{
				// All three commands opt out of the base undo handling and use a custom
				// transaction.
				case "FunctionCharts.NewAnalogAxis":
				case "FunctionCharts.NewDigitalAxis":
				case "FunctionCharts.AxisMoveCurve":
					return TargetUndoBehavior.UseCustomTransaction;
				default:
					return base.GetUndoBehavior(command);
			}
		}

		protected override bool IsResponsible(ICommand command)
		{
			// Delete commands on the trend view object are claimed here, so base never sees them
			// and UpdateCommandUI can disable and hide them.
			if (DisableCommonCommand(command))
				return true;
			switch (command.CommandID)
			{
				case "FunctionCharts.NewAnalogAxis":
				case "FunctionCharts.NewDigitalAxis":
					// commands invoked on Insert - popup
					return true;
				case "FunctionCharts.AxisMoveCurve":
					return true;
				// TimeSpan is claimed here because UpdateCommandUI binds it to a property of the
				// payload.
				case "FunctionCharts.TimeSpan":
					return true;
				default:
					return base.IsResponsible(command);
			}
		}

		protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI)
		{
			if (DisableCommonCommand(command))
			{
				updateUI.Enabled = false;
				updateUI.Visible = false;
				updateUI.Checked = false;
				return true;
			}
			switch (command.CommandID)
			{
				case "FunctionCharts.NewAnalogAxis":
				case "FunctionCharts.NewDigitalAxis":
				case "FunctionCharts.AxisMoveCurve":
					updateUI.Enabled = true;
					updateUI.Visible = true;
					updateUI.Checked = false;
					return true;
				case "FunctionCharts.TimeSpan":
					{
						// TimeSpan is presented as a data-bound control: the payload's property
						// container is given, with the property named after the command id. If
						// updateUI does not support data, control falls through to return false.
						ICommandUIUpdateData updateDataUI = updateUI as ICommandUIUpdateData;
						if (updateDataUI != null)
						{
							IPropertyContainer propertyContainer = Tools.GetService<IPropertyContainer>(PayloadObject);
							updateDataUI.PropertyContainer = propertyContainer;
							updateDataUI.PropertyName = command.CommandID;
							return true;
						}
					}
					break;
				default:
					return base.UpdateCommandUI(command, updateUI);
			}
			return false;
		}

		protected override object GetService(Type serviceType)
		{
			// Requests for ICoreObject are answered with the payload itself; every other service
			// type goes to base.
			if (serviceType == typeof(ICoreObject))
				return PayloadObject as ICoreObject;
			return base.GetService(serviceType);
		}

		protected override void SetEditorCaption()
		{
			IEditorFrame editorFrame = null;
			if (ViewFrame != null)
			{
				editorFrame = ViewFrame.GetService(typeof(IEditorFrame)) as IEditorFrame;
				// This is also the handler's action on rename notifications, so the frame's short
				// caption follows the object's new name.
				editorFrame.ShortCaption = EditorCaption;
			}
		}
		protected override string GetHelpInfo()
		{
			return "oh-hlp:CfcFCP/5008";
		}
		protected override void HookGlobalEvents()
		{
			// Subscription ids are kept so UnHookGlobalEvents can unsubscribe. Delete closes the
			// editor, and rename refreshes the caption.
			ICoreObject model = PayloadObject as ICoreObject;
			if (model != null)
			{
				INotificationService notificationService = model.Persistence.GetNotificationService();
				if (notificationService != null)
				{
					m_NotificationIdDelete = notificationService.SubscribeNotification(NotificationType.Persistence, ModelChangeTypes.Deleted, model, OnObjectDeleted);
					m_NotificationIdRename = notificationService.SubscribeNotification(NotificationType.Persistence, ModelChangeTypes.Renamed, model, OnObjectChanged);
				}
			}

			// get interface IOnlineTargetBroker to enable online connection
			m_TargetBroker = Tools.LoadDlc<IOnlineTargetBroker>(WorkingContext, "Siemens.Welrator.FunctionCharts.Logic.TargetBroker");
			// If the broker or the proxy can't be obtained, the editor runs without tracking the
			// online state.
			if (m_TargetBroker != null)
			{
				m_OnlineTargetProxy = m_TargetBroker.GetOnlineTargetProxy(PayloadObject);
				if (m_OnlineTargetProxy != null)
				{
					// get event connectionstatechanged to switch editor state
					m_OnlineTargetProxy.ConnectionStateChangedEvent += OnOnlineTargetProxy_ConnectionStateChangedEvent;

					// The current state is applied at once, so the editor starts in the target's
					// present state instead of waiting for the next change.
					ApplyDeviceState(m_OnlineTargetProxy.GetConnectionState());
				}
			}
		}

		protected override void UnHookGlobalEvents()
		{
			// The proxy event is detached and both references dropped. The notification ids are
			// reset to InvalidId, so a repeated unhook does not unsubscribe twice.
			if (m_OnlineTargetProxy != null)
			{
				m_OnlineTargetProxy.ConnectionStateChangedEvent -= OnOnlineTargetProxy_ConnectionStateChangedEvent;
				m_OnlineTargetProxy = null;
				m_TargetBroker = null;
			}
			ICoreObject model = PayloadObject as ICoreObject;
			if (model != null)
			{
				INotificationService notificationService = model.Persistence.GetNotificationService();
				if (notificationService != null)
				{
					if (m_NotificationIdDelete != NotificationId.InvalidId)
					{
						notificationService.UnsubscribeNotification(m_NotificationIdDelete);
						m_NotificationIdDelete = NotificationId.InvalidId;
					}
					if (m_NotificationIdRename != NotificationId.InvalidId)
					{
						notificationService.UnsubscribeNotification(m_NotificationIdRename);
						m_NotificationIdRename = NotificationId.InvalidId;
					}
				}
			}
			base.UnHookGlobalEvents();
		}

		protected override void OnViewFrameChanged(IViewFrame currentViewFrame, IViewFrame previousViewFrame)
		{
			base.OnViewFrameChanged(currentViewFrame, previousViewFrame);
			// SetFrameApplicationState does nothing without a ViewFrame, so the state is applied
			// again once a frame is attached, followed by a grid refresh.
			if (m_OnlineTargetProxy != null && currentViewFrame != null)
			{
				ApplyDeviceState(m_OnlineTargetProxy.GetConnectionState());
				RefreshDomainGrid("Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory");
			}
		}
		#endregion

		/// <summary>
		/// Set by the snap-in only when a curve diagram view was opened alongside this grid;
		/// otherwise it stays null, and partner-dependent commands do nothing.
		/// </summary>
		public CurveDiagramView PartnerCurveDiagramView
		{
			get { return m_PartnerCurveDiagramView; }
			set { m_PartnerCurveDiagramView = value; }
		}

		private CurveDiagramView m_PartnerCurveDiagramView;
		private NotificationId m_NotificationIdDelete;
		private NotificationId m_NotificationIdRename;

		private IOnlineTargetProxy m_OnlineTargetProxy;
		private IOnlineTargetBroker m_TargetBroker;
		// notfication methode to close FC-editor if the CFC is deleted
		private void OnObjectDeleted(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
		{
			// Deleting the model closes both the hosting frame and this view.
			if (ViewFrame != null)
				ViewFrame.Close();

			Close();
		}
		// notification methode to change header
		private void OnObjectChanged(NotificationType notificationType, ModelChangeTypes modelChangeTypes, IModelChanges modelChanges)
		{
			if (ViewFrame != null)
			{
				SetEditorCaption();
			}
		}

		// method to switch the editor state when the connection state changes
		private void OnOnlineTargetProxy_ConnectionStateChangedEvent(object sender, EventArgs e)
		{
			if (m_OnlineTargetProxy != null)
			{
				ApplyDeviceState(m_OnlineTargetProxy.GetConnectionState());
				RefreshDomainGrid("Siemens.Welrator.FunctionCharts.Logic.DomainGridFactory");
			}
		}

		/// <summary>
		/// Connection states other than Offline and Online leave the editor state unchanged.
		/// </summary>
		private void ApplyDeviceState(ConnectionState state)
		{
			switch (state)
			{
				case ConnectionState.Offline:
					SetFrameApplicationState(false);
					break;
				case ConnectionState.Online:
					SetFrameApplicationState(true);
					break;
			}
		}
		// link to event connectedstatechanged to observe devicestate (online/offline)
		private void SetFrameApplicationState(bool online)
		{
			if (ViewFrame != null)
			{
				IEditorFrame editorFrame = ViewFrame.GetService(typeof(IEditorFrame)) as IEditorFrame;
				if (editorFrame != null)
				{
					EditorState editorState = editorFrame.EditorState;
					// Only Undefined or OfflineLocked becomes Normal, and only when going online;
					// any other state becomes Undefined when going offline. Examples: Normal and
					// offline gives Undefined; OfflineLocked and offline stays OfflineLocked;
					// Normal and online stays Normal.
					if (editorState == EditorState.Undefined || editorState == EditorState.OfflineLocked)
					{
						if (online)
							editorFrame.EditorState = EditorState.Normal;
					}
					else if (!online)
						editorFrame.EditorState = EditorState.Undefined;
				}
			}
		}

		// overwrite common Editorbehavior to disable command 'DELETE' for trend view objects
		private bool DisableCommonCommand(ICommand command)
		{
			if (command != null)
			{
				switch (command.CommandID)
				{
					// Clipboard and rename commands are never disabled here and are left to the
					// base behaviour.
					case "Common.Copy":
					case "Common.Cut":
					case "Common.Paste":
					case "Common.Rename":
						return false;
					case "Application.Delete":
					case "Common.Delete":
						// Delete is blocked only for a single selection that is the trend view
						// object, given either directly or wrapped in a CoreObjectSelection; a
						// multi-selection is not blocked.
						if (SelectionProvider.Count == 1)
						{
							object selection = SelectionProvider[0];
							if(TrendWatchHelper.IsTrendViewObject(selection))
								return true;
							
							CoreObjectSelection coreObjectSelection = selection as CoreObjectSelection;
							ICoreObject coreObject = coreObjectSelection?.SelectedObject;
							return TrendWatchHelper.IsTrendViewObject(coreObject);
						}
						return false;
				}

			}
			return false;
		}

		private CommandResult ExecuteSubCommmand(string commandId)
		{
			// The payload is passed three ways: as the "ICoreObject" argument, as the only command
			// object, and as the context object. Success is returned whatever the sub-command's
			// outcome.
			ICommand command = CommandProcessor.CreateCommand(commandId);
			NameObjectCollection args = new NameObjectCollection();
			args.Add("ICoreObject", PayloadObject);
			command.Arguments = args;
			List<object> objects = new List<object>(1);
			objects.Add(PayloadObject);
			command.CommandObjects = objects;
			command.ContextObject = PayloadObject;
			CommandProcessor.Execute(command);
			return new CommandResult(CommandReturnCodes.Success);
		}
	}
}
