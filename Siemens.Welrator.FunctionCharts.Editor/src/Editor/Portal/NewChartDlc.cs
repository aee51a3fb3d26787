/*
 * Handles the commands that add a new function chart, either through a modal dialog or through an
 * embeddable portal view, and then creates the chart under the chosen context. DlcPostAttach must
 * run first, because every path reads m_ChartFrame. AddNewChart goes through ShowNewChartDlg,
 * which turns the valid target systems into TargetInfo entries and then either creates the chart
 * at once or asks the user through NewChartDlg. The portal path builds the same list in the
 * IView.Control getter, once SetPayload has stored the context. Both paths end in CreateChart,
 * which leaves any failure in m_CreationResult for the command result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Customization;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.FrameApplication.Portal;

namespace Siemens.Welrator.FunctionCharts.Editor.Portal
{
	/// <summary>
	/// m_Context and m_Target are set by the entry paths and read later by CreateChart and
	/// ValidateSystem, so they must be assigned before either runs.
	/// </summary>
	internal sealed class NewChartDlc : FunctionChartsCommandTarget, IView, IServiceProvider, IPortalViewCaller, IDisposable
	{
		/// <summary>
		/// One selectable target system for the new chart, pairing its metadata with the resolved
		/// TargetSystem and an optional inlay control.
		/// </summary>
		public class TargetInfo
		{
			ITargetMeta m_Meta;
			TargetSystem m_TargetSystem;
			System.Windows.Forms.UserControl m_Control;
			bool m_SupportSfc;

			public ITargetMeta Meta
			{
				get
				{
					return m_Meta;
				}
			}

			public TargetSystem TargetSystem
			{
				get
				{
					return m_TargetSystem;
				}
			}

			public string Display
			{
				get
				{
					// Localized name of the target; ToString returns it, so anything that renders
					// the object as text shows this name.
					return m_Meta.GetDisplayName().ToString();
				}
			}

			public string Ident
			{
				get
				{
					// The target meta name, which CreationParams.TargetId carries into resource
					// creation.
					return m_Meta.Name;
				}
			}

			public System.Windows.Forms.UserControl Control
			{
				get 
				{ 
					return m_Control; 
				}
			}

            public bool SupportSfc
            {
                get
                {
                    return m_SupportSfc;
                } 
            }

			public TargetInfo(ITargetMeta meta, TargetSystem targetSystem, System.Windows.Forms.UserControl inlayControl)
			{
				m_Meta = meta;
				m_TargetSystem = targetSystem;
				// A control is kept only if it implements INewChartDialogInlay; any other control,
				// or null, leaves Control null.
				if (inlayControl is INewChartDialogInlay)
				{
					m_Control = inlayControl;
				}
				// Flag test on the target features: true whenever the Sfc bit is set, whatever
				// other bits are present.
				m_SupportSfc = (meta.Features & TargetFeatures.Sfc) != 0;
			}

			public override string ToString()
			{
				return Display;
			}
		}

		NewChartControl m_CreateChartControl;
		Siemens.Automation.UI.Controls.UserControl m_Control;
		ICoreObject m_Context;
		ICoreObject m_Target;
		IFunctionChartsFrame m_ChartFrame;
		/// <summary>
		/// Subscribers added through the explicit IPortalViewCaller.Notify event; they are invoked
		/// only after a chart is created successfully.
		/// </summary>
		EventHandler<PortalViewNotificationEventArgs> m_NotifyHandler;
		/// <summary>
		/// Compacted list of the targets whose TargetSystem resolved; entry 0 supplies the default
		/// selection.
		/// </summary>
		TargetInfo[] m_TargetInfos;
		IViewFrame m_ViewFrame;
		/// <summary>
		/// Outcome of the last resource check, resource creation or child creation; reset for each
		/// command and returned as the payload of an ExecutionError result.
		/// </summary>
		ICreationResult m_CreationResult;

		public NewChartDlc()
		{
			m_ChartFrame = null;
            m_CreateChartControl = null;
            m_Control = null;
            m_Context = null;
            m_NotifyHandler = null;
            m_ViewFrame = null;
		}

		/// <summary>
		/// Disposes whatever view control the IView.Control getter built; both fields stay null
		/// when the view was never requested.
		/// </summary>
		public void Dispose()
		{
			if (m_Control != null)
			{
				m_Control.Dispose();
			}

            if (m_CreateChartControl != null)
            {
                m_CreateChartControl.Dispose();
            }
		}

		#region IPortalViewCaller Members

		/// <summary>
		/// Acts only on notifications whose object is a NewChartControl, and opens the chart after
		/// creation only for Finish, so other notifications create it without opening it.
		/// Subscribers receive the notification only when CreateChart returns true.
		/// </summary>
		public void OnNotify(object sender, PortalViewNotificationEventArgs notifyArgs)
		{
			NewChartControl newChartControl = notifyArgs.NotifyObject as NewChartControl;
			if (newChartControl != null)
			{
				bool openChart = notifyArgs.CurrentPortalNotification == PortalNotification.Finish;
				if (CreateChart(newChartControl.Params, 
					newChartControl.GetInlay(), openChart)
					&& m_NotifyHandler != null)
				{
					m_NotifyHandler(sender, notifyArgs);
				}
			}
		}

		event EventHandler<PortalViewNotificationEventArgs> IPortalViewCaller.Notify
		{
			add
			{
				m_NotifyHandler += value;
			}
			remove
			{
				// The guard makes removal from an event with no subscribers do nothing.
				if (m_NotifyHandler != null)
				{
					m_NotifyHandler -= value;
				}
			}
		}

		#endregion

		/// <summary>
		/// Creates the chart program for m_Context and selects it in the project navigator,
		/// optionally opening it. Needs m_ChartFrame and m_Context; on failure it returns false and
		/// leaves the failing result in m_CreationResult.
		/// </summary>
		private bool CreateChart(NewChartControl.CreationParams creationParams, INewChartDialogInlay inlay, bool openChart)
		{
			IDomainObject resource = m_ChartFrame.GetResource(m_Context);
			// No resource exists yet for the context, so one is created for the chosen target; the
			// DiscreteCheck test runs first, so a refused creation is reported before anything is
			// created.
			if (resource == null)
			{
				m_CreationResult = m_ChartFrame.CanCreateResource(m_Context, creationParams.TargetId, new ResourceParams() 
					{ 
						DiscreteCheck = true
					});
				if (!m_CreationResult.IsOK)
				{
					return false;
				}

				m_CreationResult = m_ChartFrame.CreateResource(m_Context, creationParams.TargetId, null);
				if (!m_CreationResult.IsOK)
				{
					return false;
				}

				// From here, resource is either the existing one or the one just created.
				resource = m_CreationResult.Object;
			}

			// create chart
			Siemens.Welrator.FunctionCharts.Logic.Interfaces.OrganizationUnitParams nameValues = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.OrganizationUnitParams(6)
							{
								[Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds.Program.Attributes.Name] = creationParams.Name,
								[Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds.Program.Attributes.Comment] = creationParams.Comment,
								[Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds.Program.Attributes.Version] = creationParams.Version,
								[Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds.Program.Attributes.Author] = creationParams.Author,
								[Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds.Program.Attributes.Family] = creationParams.Family,
								Body = new Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams(creationParams.ChartType),
								FolderParams = m_Context
							};
			
			// The selected target's inlay adjusts the parameters after the dialog values are
			// filled in, so its changes take precedence.
			if (inlay != null)
			{
				inlay.AdjustParams(nameValues);
			}

			// The program is added as a child of the resource's Declarations relation, with
			// FolderParams pointing at the original context.
			IDomainObject programsFolder = resource.GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations);
			m_CreationResult = programsFolder.CreateChild(nameValues);
			IDomainObject program = m_CreationResult.Object;
			// A null Object means creation failed; m_CreationResult still holds that result for
			// the caller.
			if (program == null)
			{
				return false;
			}

			// The new chart should be selected now
			ICommandProcessor cmdProc = Tools.LoadCommandProcessor(WorkingContext);
			IBrowsable component = EditorHelper.GetPNVBrowsable(program);

			// The same argument collection is reused for the edit command below.
			NameObjectCollection gotoArgs = new NameObjectCollection(2);
			gotoArgs["GenericBrowser.ID"] = "ProjectNavigator";
			gotoArgs["GenericBrowser.RootObjects"] = m_Context.Context.RootObjects;
			// Navigation runs whether or not the chart is opened, so every successful call selects
			// the new program.
			ICommand goto_command = cmdProc.CreateCommand("Application.GotoNavigation", new object[] { component }, gotoArgs);
			cmdProc.Execute(goto_command);

			// Opening is a separate EditObject command, executed after navigation with the working
			// context set explicitly.
			if (openChart)
			{
				// open chart
				ICommand edit = cmdProc.CreateCommand("Application.EditObject", new object[] { program }, gotoArgs);
				edit.WorkingContext = WorkingContext;
				cmdProc.Execute(edit);
			}

			return true;
		}

		Siemens.Automation.UI.Controls.UserControl GetUserControl()
		{
			return null;
		}

		/// <summary>
		/// Modal path for AddNewChart: stores parent as m_Context, lists the valid targets, and
		/// creates the chart either directly or through NewChartDlg. Returns false when no target
		/// is usable, a single target fails validation, the user cancels or creation fails.
		/// </summary>
		private bool ShowNewChartDlg(ICoreObject parent)
		{
			m_Context = parent;
			ITargetBroker targetBroker = Tools.LoadTargetBroker(WorkingContext);
			m_Target = Tools.GetTarget(m_Context);
            IList<ITargetMeta> targetMetas = targetBroker.DetermineValidTargetSystems (m_Target);
			IDomainObject resource = m_ChartFrame.GetResource(m_Target);
			// Sized for all candidate targets, then shrunk after the loop to the ones whose
			// TargetSystem resolves.
			m_TargetInfos = new TargetInfo[targetMetas.Count];
			if (targetMetas.Count < 1)
			{
				return false;
			}

			// With exactly one candidate, it must pass ValidateSystem before anything is shown or
			// created; with several candidates, no validation happens here.
			if (targetMetas.Count == 1 && !ValidateSystem(targetMetas[0].Name))
			{
				return false;
			}

            int targetIndex = 0;
			bool showDialog = false;

			// create table of available target systems
			foreach (ITargetMeta targetMeta in targetMetas)
			{
				// convert to TargetSystem (and thus complete the choice)

				TargetSystem targetSystem = targetBroker.GetTargetSystem (m_Target, targetMeta.Name);
				if (targetSystem == null)
				{
					// Unresolvable targets are skipped without advancing targetIndex, which keeps
					// the filled entries contiguous.
					continue;
				}

                // Passing true lets the extension decide through IsEnabled whether an inlay and a
                // dialog are needed; showDialog is assigned again on each pass.
                System.Windows.Forms.UserControl control = CallDialogExtension (targetSystem, resource, true, out showDialog);
                m_TargetInfos[targetIndex++] = new TargetInfo(targetMeta, targetSystem, control);
			}

			// Example: three candidates with one unresolved leave targetIndex at 2, so the array
			// shrinks from 3 entries to 2.
			if (targetIndex < m_TargetInfos.Length)
			{
				Array.Resize(ref m_TargetInfos, targetIndex);
			}

			// No candidate resolved, so there is nothing to offer.
			if (targetIndex == 0)
			{
				return false;
			}

			// select first available target/controller
			NewChartControl.CreationParams ccp = new NewChartControl.CreationParams
			{
				Name = EditorHelper.SuggestNewChartName(m_Target,
							m_TargetInfos[0].Meta, 10/*any value*/),
							Version = EditorHelper.SuggestNewChartVersion(m_TargetInfos[0].Meta),
							TargetId = m_TargetInfos[0].Ident,
							Author = null,
							Comment = null,
							Family = null,
							ChartType = 10
			};
			// Defaults for the direct path: no inlay, and the chart is opened after creation.
			INewChartDialogInlay inlay = null;
			bool checkSelectTargetDlg = true;
			bool openChart = true;

            // The dialog appears when an extension asked for it or when there is more than one
            // target. With one target and no enabled extension, the chart is created at once with
            // target 0's suggested name and version.
            if (showDialog || m_TargetInfos.Length > 1)
            {
                // Cleared so that cancelling returns false without creating anything; it is set
                // again only on OK.
                checkSelectTargetDlg = false;
				NewChartDlg ncDlg = new NewChartDlg(m_Target, WorkingContext, this, m_TargetInfos);
                ncDlg.Height = ncDlg.Height + 10;
                if (ncDlg.ShowDialog() == DialogResult.OK)
                {
					ccp = ncDlg.CreationParams;
					openChart = ncDlg.AddAndOpen;
                    inlay = ncDlg.Inlay;
                    checkSelectTargetDlg = true;
                }
            }
			// Short-circuit: CreateChart runs only when no dialog was needed or the user confirmed
			// it.
			return checkSelectTargetDlg && CreateChart (ccp, inlay, openChart);
		}

        /// <summary>
        /// True only when the frame allows a resource for targetId, the target system resolves, and
        /// that system validates the object returned by the creation check in the new-chart dialog
        /// context.
        /// </summary>
        private bool ValidateSystem(string targetId)
        {
            ICreationResult result = m_ChartFrame.CanCreateResource(m_Context, targetId, null);
            ITargetBroker targetBroker = Tools.LoadTargetBroker(WorkingContext);
            TargetSystem targetSystem = targetBroker.GetTargetSystem(m_Target, targetId);

            return result.IsOK && targetSystem != null && 
                targetSystem.ValidateSystem(result.Object, ValidationCallContext.NewChartDialog);
        }

        /// <summary>
        /// Returns the inlay of the target's INewChartDialogExtension service and reports whether a
        /// dialog is needed. With callIsEnabled false, any extension yields true and its inlay;
        /// with true, a disabled extension yields null and false. Without an extension the result
        /// is null and false.
        /// </summary>
        private System.Windows.Forms.UserControl CallDialogExtension(TargetSystem targetSystem, IDomainObject resource, 
            bool callIsEnabled, out bool showDialog)
        {
            INewChartDialogExtension dialogExtension = Tools.GetService<INewChartDialogExtension>
                (targetSystem);
            if (dialogExtension != null)
            {
                showDialog = !callIsEnabled || 
                    dialogExtension.IsEnabled(m_Target, resource);
                if (!showDialog)
                {
                    return null;
                }

                return dialogExtension.GetInlay(m_Target, resource);
            }

            showDialog = false;
            return null;
        }
		
		#region IView Members

		bool IView.CanClose()
		{
			return true;
		}

		void IView.Close()
		{
		}

		/// <summary>
		/// Builds the portal view content on the first access after SetPayload has set m_Context;
		/// before that, and when no target resolves, it returns null.
		/// </summary>
		Control IView.Control
		{
			get
			{
				if (m_Control == null && m_Context != null)
				{
					this.m_Control = GetUserControl();
					if (m_Control == null)
					{
                        // The target list is built as in ShowNewChartDlg, but without the
                        // single-target validation.
                        ITargetBroker targetBroker = Tools.LoadTargetBroker(WorkingContext);
                        m_Target = Tools.GetTarget(m_Context);
                        IList<ITargetMeta> targetMetas = targetBroker.DetermineValidTargetSystems(m_Target);
						m_TargetInfos = new TargetInfo[targetMetas.Count];
                        if (targetMetas.Count < 1)
                        {
                            return null;
                        }

                        IDomainObject resource = m_ChartFrame.GetResource(m_Target);
                        int i = 0;

                        foreach (ITargetMeta targetMeta in targetMetas)
                        {
						    bool showDialog;
						    // convert to TargetSystem (and thus complete the choice)

						    TargetSystem targetSystem = targetBroker.GetTargetSystem (m_Target, targetMeta.Name);
						    if (targetSystem == null)
						    {
							    continue;
						    }

                            // Passing false skips IsEnabled, so every target that has an extension
                            // supplies its inlay to the embedded control.
                            System.Windows.Forms.UserControl control = CallDialogExtension(targetSystem, resource, false, out showDialog);

                            m_TargetInfos[i++] = new TargetInfo(targetMeta, targetSystem, control);
                        }

                        if (i < m_TargetInfos.Length)
                        {
                            Array.Resize(ref m_TargetInfos, i);
                        }

                        if (i == 0)
                        {
                            return null;
                        }
				
                        // Starts on target 0 with a null owner, whereas NewChartDlg passes itself.
                        m_CreateChartControl = new NewChartControl(m_Target, WorkingContext, this, m_TargetInfos, 0, null);
						m_Control = new Siemens.Automation.UI.Controls.UserControl();
						m_Control.Dock = DockStyle.Fill;
						m_Control.AutoScroll = true;
						m_Control.Controls.Add(m_CreateChartControl);
                        m_Control = m_CreateChartControl;
					}
				}


				// Later calls return the cached control without rebuilding the target list.
				return m_Control;
			}
		}

		void IView.SetDomainLogic(IViewDomainLogic domainLogic)
		{
		}

		void IView.SetPayload(object payload)
		{
			// A payload that is not an ICoreObject leaves m_Context null, so the Control getter
			// then builds nothing.
			m_Context = payload as ICoreObject;
            m_Target = Tools.GetTarget(m_Context);
            IDomainObject resource = m_ChartFrame.GetResource(m_Target);
		}

		IViewFrame IView.ViewFrame
		{
			get
			{
				return m_ViewFrame;
			}
			set
			{
				m_ViewFrame = value;
			}
		}

		#endregion

		#region IServiceProvider Members

		/// <summary>
		/// Only IView is served, and it is served as this instance; every other type yields null.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IView))
			{
				return this;
			}

			return null;
		}

		#endregion

		#region FunctionChartsCommandTarget
		/// <summary>
		/// Supplying additional environment information
		/// </summary>
		protected override void DlcPostAttach()
		{
			// Must run before any command or view use, because every chart path dereferences
			// m_ChartFrame.
			m_ChartFrame = Tools.LoadFunctionChartsFrame(WorkingContext);
		}

		/// <summary>
		/// AddNewChart runs the modal path, ExecuteCreate asks the supplied NewChartControl to
		/// create the chart, and any other command is reported as Unhandled.
		/// </summary>
		protected override CommandResult ExecuteProtected(ICommand command)
		{
			// Cleared so that an ExecutionError never carries a result left over from an earlier
			// command.
			m_CreationResult = null;
			Siemens.Automation.CommonServices.CommandResult commandResult;
			switch (command.CommandID)
			{
				case "FunctionCharts.AddNewChart":
					{
						object obj = command.CommandObjects[0];
						ICoreObject coreObject = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.MapToCoreObject(obj);
						// An object that does not map to a core object directly may be a domain
						// context, and its model parent is mapped instead.
						if (coreObject == null && obj is IDomainContext)
						{
							coreObject = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.MapToCoreObject(((IDomainContext)obj).ModelParent);
						}
						// Calling the NewChartDialog
						if (ShowNewChartDlg(coreObject))
                        {
                            commandResult = new CommandResult(CommandReturnCodes.OK, null);
                        }
						else
						{
							// m_CreationResult is still null here when the user cancelled or no
							// target was usable, because only the creation steps set it.
							commandResult = new CommandResult(CommandReturnCodes.ExecutionError, m_CreationResult);
                        }

                        break;
					}

				case "FunctionCharts.ExecuteCreate":
					{
						NewChartControl control = command.Arguments["Control"] as NewChartControl;
						if (control != null)
						{
							if (control.ExecuteCreate(true))
							{
								commandResult = new CommandResult(CommandReturnCodes.OK, null);
								break;
							}
						}
						
						// Reached both when the Control argument is missing or not a
						// NewChartControl and when ExecuteCreate(true) returns false.
						commandResult = new CommandResult(CommandReturnCodes.ExecutionError, m_CreationResult);
						break;
					}

				default:
					commandResult = new CommandResult(CommandReturnCodes.Unhandled, null);
					break;
			}
			return commandResult;
		}

		/// <summary>
		/// Claims exactly the two command IDs that ExecuteProtected handles.
		/// </summary>
		public override bool IsResponsible(ICommand command)
		{
            switch (command.CommandID)
			{
				case "FunctionCharts.AddNewChart":
				case "FunctionCharts.ExecuteCreate":
					return true;
    			default:
					break;
			}
			return false;
		}

		/// <summary>
		/// Always returns true, with any unknown command shown as disabled.
		/// </summary>
		public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
		{
			switch (command.CommandID)
			{
				case "FunctionCharts.AddNewChart":  
					object obj = command.CommandObjects[0];
					ICoreObject coreObject = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.MapToCoreObject(obj);
					if (coreObject == null && obj is IDomainContext)
					{
						coreObject = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.MapToCoreObject(((IDomainContext)obj).ModelParent);
					}
					// Check if we are able to setup a contoller
					updateUi.Enabled = m_ChartFrame.CanCreateResource(coreObject, "*", null).IsOK;
					break;
				
				case "FunctionCharts.ExecuteCreate":
					// ExecuteCreate is enabled only when a NewChartControl is passed as the
					// Control argument.
					updateUi.Enabled = command.Arguments["Control"] is NewChartControl;
                    break;
				
				default:
					updateUi.Enabled = false;
					break;
				}

			return true;
		}

		public override void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
		{
			switch (command.CommandID)
			{
				case "FunctionCharts.AddNewChart":
					// One resource key serves the simple text, the detailed text and the tooltip.
					simpleDescription = new MultiLanguageString("AddNewChart", this.GetType());
					detailedDescription = new MultiLanguageString("AddNewChart", this.GetType());
					tooltipText = new MultiLanguageString("AddNewChart", this.GetType());
					break;
				default:
					base.GetDescription(command, out simpleDescription, out detailedDescription, out tooltipText);
					break;
			}
		}
		#endregion
	}
}
