/*
 * Command target for three navigation commands in function chart editors: opening the chart linked
 * to the selected object, jumping from a connector to its connection target, and going back after
 * such a jump. UpdateCommandUI and ExecuteProtected route by command ID to private enable and
 * execute helpers, and each helper gets an ILocationNavigator from the first command object or
 * from a Target argument. GotoConnectionTarget records a source and a target navigator, and GoBack
 * swaps them, giving a one-step back-and-forth history. InitializeDynamicMenus adds
 * GotoConnectionTarget entries whose Target is an assignment found by GetAssignments.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.Menu;
using Siemens.Automation.FrameApplication.MetaData.MenuToolbar;
using Siemens.Automation.FrameApplication.Server;
using Siemens.Automation.Utilities.Assert;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Automation.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    internal sealed class EditorCommands : FunctionChartsCommandTarget, IDynamicMenuExtension
    {
		private ILocationNavigator m_BackwardNavigator;
		private ILocationNavigator m_ForwardNavigator;

		/// <summary>
		/// The constructor is private; the GoBack helpers reach the instance that holds the history
		/// through Tools.LoadDlc.
		/// </summary>
		private EditorCommands()
		{
		}

		/// <summary>
		/// Claims every command. IDs it does not handle get false from UpdateCommandUI and
		/// NoSuccess from ExecuteProtected.
		/// </summary>
		public override bool IsResponsible(ICommand command)
        {
            return true;
        }

        /// <summary>
        /// called from the CommandProcessor and provides the current state of the command
        /// </summary>
        /// <param name="command"></param>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // Returns true only for the three handled IDs, after setting Enabled from the matching
            // helper.
            switch (command.CommandID)
            {
                case "FunctionCharts.OpenParentChart":
                    updateUi.Enabled = OpenParentChart_UpdateUI(command);
                    return true;
                case "FunctionCharts.GotoConnectionTarget":
                    updateUi.Enabled = GotoConnectionTarget_Enabled(command);
                    return true;
				case "FunctionCharts.GoBack":
					updateUi.Enabled = GoBack_Enabled(command);
					return true;
                default:
                    return false;
            }
        }

        protected override CommandResult ExecuteProtected(ICommand command)
        {
            switch (command.CommandID)
            {
                case "FunctionCharts.OpenParentChart":
                    return OpenParentChart_Execute(command);
                case "FunctionCharts.GotoConnectionTarget":
                    return GotoConnectionTarget_Execute(command);
				case "FunctionCharts.GoBack":
					return GoBack_Execute(command);
				default:
                    return new CommandResult(CommandReturnCodes.NoSuccess);
            }
        }

        private static ILocationNavigator OpenParentChart_GetNavigator(ICommand command)
        {
            // Only the first command object is used, through its context representative; an object
            // not of type 6 yields no navigator.
            IDomainObject firstObj = GetFirstCommandObject(command).GetContextRepresentative();
            if (firstObj.IsTypeOf(6))
            {
                IDomainObject parentObj = firstObj.GetLinkedObject(6503);
                // The navigator comes from the IWiringEditorBase service of the object linked by
                // 6503, and is null when that service is missing.
                return parentObj.GetService<IWiringEditorBase>()?.GetLocationNavigator();
            }
            return null;
        }

        private bool OpenParentChart_UpdateUI(ICommand command)
        {
            ILocationNavigator nav = OpenParentChart_GetNavigator(command);
            return nav != null && nav.CanGoto(base.WorkingContext);
        }

        private CommandResult OpenParentChart_Execute(ICommand command)
        {
            ILocationNavigator nav = OpenParentChart_GetNavigator(command);
            if (nav == null)
            {
                // Execute returns Fatal when no navigator exists.
                return new CommandResult(CommandReturnCodes.Fatal);
            }

            nav.Goto(base.WorkingContext, null);
            return new CommandResult(CommandReturnCodes.Success);
        }

        private static ILocationNavigator GotoConnectionTarget_GetNavigator(object obj)
        {
            // Any object offering IWiringEditorConnector yields that connector's navigator; any
            // other object yields null.
            IWiringEditorConnector conn = obj.GetService<IWiringEditorConnector>();
            if (conn == null)
            {
                return null;
            }

            return conn.GetLocationNavigator();
        }

        private bool GotoConnectionTarget_Enabled(ICommand command)
        {
            // A Target argument, as set by the dynamic menu entries, takes precedence over the
            // first selected object.
            object target = (command.Arguments?["Target"]) ?? GetFirstCommandObject(command);
            IDomainObject targetObj = target.MapToDomainObject();
            ILocationNavigator nav = GotoConnectionTarget_GetNavigator(targetObj);
            return nav != null && nav.CanGoto(base.WorkingContext);
        }

        private CommandResult GotoConnectionTarget_Execute(ICommand command)
        {
            object target = (command.Arguments?["Target"]) ?? GetFirstCommandObject(command);
            IDomainObject targetObj = target.MapToDomainObject();
            ILocationNavigator targetNav = GotoConnectionTarget_GetNavigator(targetObj);

            // check if the target can be reached
            if (targetNav == null || !targetNav.CanGoto(base.WorkingContext))
            {
                // return error if target chart cannot be opened
                return new CommandResult(CommandReturnCodes.Fatal);
            }

            // open the target chart/global rungs
            targetNav.Goto(base.WorkingContext, null);

            // reset navigators
            SetNavigators(null, null);

            // set the backward navigator to the source object
            ILocationNavigator backNav = GotoConnectionTarget_GetNavigator(GetFirstCommandObject(command));
            // backNav comes from the selected object, not from the Target argument, so GoBack
            // returns to the selected connector. Without a source navigator the history stays
            // cleared and GoBack stays disabled.
            if (backNav != null)
            {
                SetNavigators(backNav, targetNav);
            }

            return new CommandResult(CommandReturnCodes.Success);
        }

        private bool GoBack_Enabled(ICommand command)
        {
            // The history lives in the EditorCommands instance that Tools.LoadDlc returns for the
            // working context, not necessarily in this instance. A null result disables GoBack.
            EditorCommands editorCommands = Tools.LoadDlc<EditorCommands>(this.WorkingContext, "Siemens.Welrator.FunctionCharts.Editor.EditorCommands");
            return (editorCommands != null) && editorCommands.CanGoBack();
        }

        private CommandResult GoBack_Execute(ICommand command)
        {
			EditorCommands editorCommands = Tools.LoadDlc<EditorCommands>(this.WorkingContext, "Siemens.Welrator.FunctionCharts.Editor.EditorCommands");
			if (editorCommands == null)
			{
				return new CommandResult(CommandReturnCodes.Fatal);
			}

			// Because GoBack swaps the navigators, repeated GoBack commands toggle between the
			// source and the target.
			ILocationNavigator locNavigator = editorCommands.GoBack();
			if (locNavigator != null)
			{
				locNavigator.Goto(this.WorkingContext, null);
			}

			return new CommandResult(CommandReturnCodes.Success);
		}

        private static object GetFirstCommandObject(ICommand command)
        {
            // Null or empty CommandObjects give null.
            if (command.CommandObjects == null || command.CommandObjects.Count <= 0)
            {
                return null;
            }
            return command.CommandObjects[0];
        }

		#region Implementation of the navigation history

		private bool CanGoBack()
		{
			// check if the backward navigator is initialized and can go to its position
			return m_BackwardNavigator != null && m_BackwardNavigator.CanGoto(this.WorkingContext);
		}

		private ILocationNavigator GoBack()
		{
			if (!CanGoBack())
			{
				return null;
			}

			// swap navigators
			ILocationNavigator tempNav = m_BackwardNavigator;
			// After a jump from A to B, back is A and forward is B. GoBack returns A and leaves
			// back B and forward A, so the next GoBack returns B.
			m_BackwardNavigator = m_ForwardNavigator;
			m_ForwardNavigator = tempNav;

			return tempNav;
		}

        private void SetNavigators(ILocationNavigator backwardNavigator, ILocationNavigator forwardNavigator)
        {
            // Passing nulls clears the history, which disables GoBack until the next successful
            // jump.
            m_BackwardNavigator = backwardNavigator;
            m_ForwardNavigator = forwardNavigator;
        }

		#endregion

		#region IDynamicMenuExtension Members

		void IDynamicMenuExtension.InitializeDynamicMenus(IDynamicGroupMenuItemStructure parentMenuStructure)
        {
            // Only the first command object is considered, mapped to its domain object; menu items
            // are added only for objects of type 23.
            IDomainObject targetObject = (parentMenuStructure.CommandObjects?.Cast<Object>().FirstOrDefault()).MapToDomainObject();
            if (targetObject == null || !targetObject.GetObjectType().IsTypeOf(23))
            {
                return;
            }

            IDomainObject representative = targetObject.GetRepresentative();
            List<IDomainObject> assignments = this.GetAssignments(targetObject);

            ResourceElementDescription resource = new ResourceElementDescription(
                    "MenuTrackSignal",
                    "Siemens.Welrator.FunctionCharts.Logic.Resources.Menu",
                    "Siemens.Welrator.FunctionCharts.Logic.dll");

            IChartLogic chartLogic = representative.GetService<IChartLogic>();

            // With no assignments, no menu item is added.
            if (assignments.Count > 0)
            {
                // A single assignment, or a chart whose IChartLogic reports it is not unlocked,
                // gets one direct GotoConnectionTarget item for the first assignment instead of a
                // submenu.
                if (assignments.Count == 1 || (chartLogic != null && !chartLogic.IsUnlocked()))
                {
                    parentMenuStructure.AddDynamicCommandMenuItem(new DynamicCommandMenuItemParams("FunctionCharts.GotoConnectionTarget", resource)
                    {
                        CommandArgs = new NameObjectCollection { { "Target", assignments[0] } }
                    });
                    return;
                }
                List<Tuple<string, IDomainObject>> assignmentList = new List<Tuple<string, IDomainObject>>();
                foreach (IDomainObject assignment in assignments)
                {
                    // Each entry is labelled with its PathHelper.GetPath path relative to the
                    // representative.
                    assignmentList.Add(new Tuple<string, IDomainObject>(PathHelper.GetPath(assignment, representative), assignment));
                }

                // Sorting is by path, ignoring case.
                assignmentList.Sort((Tuple<string, IDomainObject> x, Tuple<string, IDomainObject> y) => {
                    return string.Compare(x.Item1, y.Item1, StringComparison.OrdinalIgnoreCase);
                });

                IDynamicGroupMenuItemStructure trackSignalMenu = parentMenuStructure.AddDynamicPopUpGroupMenuItem(new DynamicPopUpGroupMenuItemParams(resource));

                for (int i = 0; i < assignmentList.Count; i++)
                {
                    NameObjectCollection commandArgs = new NameObjectCollection
                    {
                        { "Target", assignmentList[i].Item2 }
                    };

                    DynamicCommandMenuItemParams menuParam = new DynamicCommandMenuItemParams("FunctionCharts.GotoConnectionTarget", new MultiLanguageString(assignmentList[i].Item1));
                    // Position is set to the sorted index, so items are placed in path order.
                    menuParam.Position = i;
                    menuParam.CommandArgs = commandArgs;

                    trackSignalMenu.AddDynamicCommandMenuItem(menuParam);
                }
            }
        }

        private List<IDomainObject> GetAssignments(IDomainObject ioVariable)
        {
            List<IDomainObject> result = new List<IDomainObject>();
            // Attribute 11 gives the section type. ChartLocalWiring and AREALocalWiring select
            // link 15502 and end 30503; every other section type selects 15501 and 30504.
            SectionType sectionType = (SectionType)ioVariable.GetAttribute(11);
            //The global io variables are the sections owned by the LocalWirings
            bool isGlobal = sectionType == SectionType.ChartLocalWiring || sectionType == SectionType.AREALocalWiring;
            // The using block disposes the linked-object collection after the loop, while the
            // objects read from it are kept in the result.
            using (IDomainObjectCollection connections = ioVariable.GetLinkedObjects(isGlobal ? 15502 : 15501))
            {
                foreach (IDomainObject connection in connections)
                {
                    IDomainObject varA = connection.GetLinkedObject(isGlobal ? 30503 : 30504);
                    result.Add(varA);
                }
            }
            return result;
        }
        #endregion

    }
}
