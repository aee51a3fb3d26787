/*
 * Handles the function-chart editor commands and the automatic layout of charts. IsResponsible
 * claims the goto, edit-object and optimize-dialog commands. UpdateCommandUI sets whether they are
 * enabled and visible, and Execute sends them to GotoOtherView, OpenEditor or the optimize
 * helpers, passing every other command to the base class. OpenEditor finds the chart body linked
 * to the selected object and reuses an editor that FindOpenEditor finds open. Otherwise it builds
 * a frame group with one view per configured view id, sets it up through the first view that
 * supports IEsEditorInit, and registers it. The optimize helpers build a follow-up command with a
 * new EsCommandProcessor and send it, and ArrangeObjects lays out a CFC chart or partition through
 * a temporary CfcEditor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UI.Controls;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;


namespace Siemens.Welrator.FunctionCharts.Editor 
{
    /// <summary>
    /// This class provides the editors for CFC/SFC charts
    /// </summary>
    internal sealed class EsEditorSnapIns : EditorSnapInsBase, IAutoplacer
    {
        /// <summary>
        /// Object type, attribute and relation ids used to recognize and navigate chart objects in
        /// the domain model; MaximumOpenEditors is the limit that CanOpenNewEditor enforces.
        /// </summary>
        private const int OrgUnitClassId = 5;
        private const int CfcClassId = 10;
        private const int SfcClassId = 11;
        private const int PartitionClassId = 13;
        private const int CfcBlockInstanceClassId = 46;
        private const int ChartNameAttributeId = 46001;
        private const int HasChartRelationId = 5504;
        private const int IsPartitionRelationId = 10505;
        private const int BlockChartRelationId = 15501;
        private const int MaximumOpenEditors = 30;

        #region IAutoplacer Members

        /// <summary>
        /// Arranges the objects of a chart or of a single partition automatically
        /// </summary>
        /// <param name="chart">the chart or partition to arrange</param>
        bool IAutoplacer.ArrangeObjects(IDomainObject chart)
        {
            IDomainObject representative = (chart == null) ? null : chart.GetRepresentative();
            string editorNodeName;
            IDomainObject chartBody = GetChartBody(representative, out editorNodeName);
            IChartLogic chartLogic = Tools.GetService<IChartLogic>(chartBody);
            // Only CFC chart bodies that have chart logic are arranged; SFC charts and objects
            // without a linked chart return false.
            if (chartBody == null || editorNodeName != "CFC" || chartLogic == null)
            {
                return false;
            }
            else if (chart.IsTypeOf(PartitionClassId))
            {
                return ArrangeObjects(chartLogic, chartBody, chart);
            }
            else
            {
                // For a whole chart, each partition linked to the chart body is arranged; the
                // result is true only if all of them succeed, and a chart with no partitions
                // yields true.
                bool means = true;
                foreach (IDomainObject partition in chartBody.EnumerateLinkedObjects(IsPartitionRelationId))
                {
                    means &= ArrangeObjects(chartLogic, chartBody, partition);
                }
                return means;
            }
        }

        /// <summary>
        /// Builds a temporary CfcEditor with no parent for one partition, calls Init with the chart
        /// logic and partition before ArrangeObjects, and disposes the editor through using.
        /// </summary>
        private bool ArrangeObjects(IChartLogic chartLogic, IDomainObject cfc, IDomainObject partition)
        {
            using (CfcEditor editor = new CfcEditor(null, cfc, WorkingContext, true))
            {
                editor.Init(chartLogic, partition);
                return editor.ArrangeObjects();
            }
        }


        #endregion

        /// <summary>
        /// See interface definition
        /// </summary>
        /// <param name="command"/>
        /// <param name="updateUi"/>
        /// <returns/>
        public override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // Starts as false, so any path that finds no reason to show the command leaves it
            // hidden.
            bool isVisible = false;

            switch (command.CommandID)
            {
                case "FunctionCharts.GotoControlFlow":
                case "FunctionCharts.GotoDataFlow":
                    updateUi.Enabled = false;
                    IDomainContext context = command.ContextObject as IDomainContext;
                    // A goto command is hidden and reported as not handled when the first command
                    // object is the context itself.
                    if (context != null && command.CommandObjects != null && command.CommandObjects.Count > 0 && context.Equals(command.CommandObjects[0]))
                    {
                        updateUi.Visible = isVisible;
                        return false;
                    }
                    break;

                case "FunctionCharts.OptimizeSequenceDialog":
                    // The dialog command is enabled and visible only when the target of the
                    // context, or of the first non-null command object, has the
                    // ChartOptimizerSupported feature; both branches report the command as
                    // handled.
                    if (TargetFeaturesChartOptimizerSet(command))
                    {
                        updateUi.Enabled = true;
                        isVisible = true;
                        updateUi.Visible = isVisible;
                        return true;
                    }
                    else
                    {
                        updateUi.Enabled = false;
                        isVisible = false;
                        updateUi.Visible = isVisible;
                        return true;
                    }

                default:
                {
                    // Other commands are first set hidden, and the base class gets the same
                    // holder, so it can change that.
                    updateUi.Visible = isVisible;                
                    return base.UpdateCommandUI (command, updateUi);
                }
            }

            // Only the goto commands reach here. A target with the NoAssignment feature hides
            // them; otherwise they are enabled and shown only if a navigator to the ControlFlow
            // view exists for the first command object, and that key is used for both goto
            // commands.
            if (command.CommandObjects != null && command.CommandObjects.Count > 0)
            {
                ITargetBroker broker = Tools.LoadTargetBroker(WorkingContext);
                ITargetMeta domainMeta = broker.GetTargetMeta(command.CommandObjects[0]);
                if (domainMeta != null && (domainMeta.Features & TargetFeatures.NoAssignment) != 0)
                {
                    updateUi.Visible = isVisible;
                    return false;
                }

                IFunctionChartsFrame fcFrame = Tools.LoadFunctionChartsFrame(WorkingContext);
                ILocationNavigator destination = fcFrame.GetLocationNavigator(command.CommandObjects[0], null, "ControlFlow");
                if(destination != null)
                {
                    updateUi.Enabled = true;
                    isVisible = true;
                }               
            }

            updateUi.Visible = isVisible;
            return true;
        }

        internal bool CanOpenNewEditor(bool displayMessage)
        {
            // With 30 or more editors open (OpenEditorCount from the base class), no new editor
            // may be opened; when displayMessage is true, a feedback dialog is shown before
            // returning false.
            if (OpenEditorCount >= MaximumOpenEditors)
            {
                if (displayMessage)
                {
                    MessageCellParameters feedbackParams = new MessageCellParameters(null, string.Empty, false, null);
                    EsResultHelper.ShowFeedbackMessage("ESPEditorFeedback", "MaximumNumberOfOpenCharts", feedbackParams, null, WorkingContext, null, FeedbackDisplayFlags.Dialog, null);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// See interface definition
        /// </summary>
        /// <param name="command"/>
        /// <returns/>
        public override CommandResult Execute(ICommand command)
        {
            CommandResult returnValue;

            switch (command.CommandID)
            {
                case "FunctionCharts.GotoControlFlow":
                case "FunctionCharts.GotoDataFlow":
                    returnValue = GotoOtherView(command);
                    break;                             

                case "Application.EditObject":
                    // EditObject with no command objects falls back to the base class.
                    if (command.CommandObjects.Count > 0)
                    {
                        returnValue = OpenEditor(command.CommandObjects[0], command.Arguments);
                    }
                    else
                        returnValue = base.Execute (command);
                    break;

                case "FunctionCharts.OptimizeSequenceDialog":

                    // The dialog is modal
                    OptimizeSequenceDialog dialog = new OptimizeSequenceDialog();
                    // OptimizeAll is preselected. The chart option is disabled when a recursive
                    // OptimizeChart command would not be enabled; otherwise, more than one command
                    // object preselects OptimizeSelectedCharts.
                    dialog.RadioSelection = (int) OptimizeSequenceDialog.OptimizationType.OptimizeAll;

                    if (!OptimizeChartEnabled(command))
                    {
                        dialog.ChartsEnable = false;
                    }
                    else
                    {
                        if (command.CommandObjects != null && command.CommandObjects.Count > 1)
                        {
                            dialog.RadioSelection = (int) OptimizeSequenceDialog.OptimizationType.OptimizeSelectedCharts;
                        }                        
                    }

                    DialogResult result = dialog.ShowDialog();
                    // The selection is read before Dispose so that it is still available after the
                    // dialog is released.
                    int selectedButton = dialog.RadioSelection;
                    dialog.Dispose();

                    // Cancel returns Succeeded, so closing the dialog is not reported as a failed
                    // command.
                    if (result == DialogResult.Cancel)
                    {
                        returnValue = new CommandResult(CommandReturnCodes.Succeeded);
                        break;
                    }
                    
                    // Each radio choice maps to one helper; an unknown value does nothing and
                    // reports success.
                    switch (selectedButton)
                    {
                        case (int) OptimizeSequenceDialog.OptimizationType.OptimizeAll:
                            returnValue = OptimizeAll(command);
                            break;

                        case (int) OptimizeSequenceDialog.OptimizationType.OptimizeCurrentSequence:
                            returnValue = OptimizeChartSequence(command);
                            break;

                        case (int) OptimizeSequenceDialog.OptimizationType.OptimizeSelectedCharts:
                            returnValue = OptimizeCharts(command);
                            break;
                        default:
                            returnValue = new CommandResult(CommandReturnCodes.Succeeded);
                            break;
                    }
                    break;

                default:                
                    returnValue = base.Execute (command);
                    break;
            }

            return returnValue;
        }


        /// <summary>
        /// See interface definition
        /// </summary>
        /// <param name="command"/>
        /// <returns/>
        public override bool IsResponsible(ICommand command)
        {
            // Only these four command ids are claimed; every other id returns false.
            switch (command.CommandID)
            {
                // The goto commands are claimed here, so that Execute handles them.
                case "FunctionCharts.GotoControlFlow":
                case "FunctionCharts.GotoDataFlow":
                    return true;
                case "Application.EditObject":
                case "FunctionCharts.OptimizeSequenceDialog":
                    return true;
                default:
                    return false;
            }
        }



        /// <summary>
        /// This method is executed on the command 'Edit/EditObject' and creates the editors depending on the resource type and the chart body.
        /// <p>If there exist already an open editor, this editor will be activated.</p>
        /// </summary>
        protected override CommandResult OpenEditor (object commandObject, NameObjectCollection args)
        {
            // Resolves the context representative and its linked chart body. When the chart logic
            // is missing or CanBeOpened refuses, the method returns Succeeded, like the other
            // early exits.
            IDomainObject representative = commandObject.GetContextRepresentative();
            string editorNodeName;
            IDomainObject chartBody = GetChartBody(representative, out editorNodeName);
            IChartLogic chartLogic = Tools.GetService<IChartLogic>(chartBody);

            if (chartLogic == null || chartLogic.CanBeOpened(WorkingContext, ValidationCallContext.OpenEditor) == false)
            {
                return new CommandResult(CommandReturnCodes.Succeeded);
            }

            // The goto argument defaults to the OpenArgument entry, but a mapped domain object
            // that is neither the representative nor the chart body replaces it and becomes the
            // goto target.
            object chartArgument = args["OpenArgument"];
            IDomainObject argumentObject = commandObject.MapToDomainObject();
            if (argumentObject != null && !argumentObject.Equals(representative) && !argumentObject.Equals(chartBody))
            {
                chartArgument = argumentObject;
            }
            // A null or empty view name means no particular view was requested.
            string view = args["View"] as string;

            IGotoTarget gotoInterface = null;


            // Try to find an open editor, if there's one with the requested resource or chart body
            IHierarchyFrame editorFrame = FindOpenEditor(representative, args)?.EditorFrame;
            
            // New editor path: it returns AccessDenied only when no frame group could be created.
            if (editorFrame == null)
            {
                if (!CanOpenNewEditor(true))
                {
                    return new CommandResult(CommandReturnCodes.Succeeded);
                }

                IEditorFrameGroup frameGroup = CreateEditorFrameGroup();

                if (frameGroup == null)
                {
                    return new CommandResult(CommandReturnCodes.AccessDenied);
                }

                ((ISupportInitialize)frameGroup).BeginInit();

                // Views are shown between BeginInit and EndInit. A view is skipped by its hide
                // option: "root" hides it for the top org unit, "child" hides it for anything
                // below that unit.
                ViewInfo viewInfo = GetViewInfo(editorNodeName, representative);
                IEsEditorInit init = null;
                IDomainObject topOrgUnit = GetTopOrgUnit(representative);
                string editorInstanceId = CreateEditorInstanceId(representative, args);

                for (int i = 0; i < viewInfo.ViewIds.Length; i++)
                {
                    if (!IsHidden(viewInfo.HideOptions[i], representative, topOrgUnit))
                    {
                        IViewFrame viewFrame = frameGroup.Show(viewInfo.ViewIds[i], chartBody) as IViewFrame;
                        if (viewFrame != null)
                        {
                            // The first view with IEsEditorInit must initialize child views and activate views.
                            if (init == null)
                            {
                                init = viewFrame.View as IEsEditorInit;
                                if (init != null)
                                {
                                    init.Init(chartLogic, chartArgument, frameGroup);
                                }
                            }

                            // Each goto-capable view gets the editor instance id. The goto target
                            // is the first such view, replaced by any later view whose name equals
                            // the requested view.
                            IGotoTarget gotoView = viewFrame.View as IGotoTarget;
                            if (gotoView != null)
                            {
                                gotoView.EditorInstanceId = editorInstanceId;
                                if ((gotoInterface == null) || (gotoView.GetViewName() == view))
                                {
                                    gotoInterface = gotoView;
                                }
                            }
                        }
                    }
                }

                // The editor is registered under the main view's frame and instance id before
                // EndInit completes the group.
                IViewFrame editorViewFrame = frameGroup.GetFrameForId<IViewFrame>(viewInfo.MainViewId);
                RegisterEditor(representative, frameGroup, editorViewFrame, null, representative, editorInstanceId, topOrgUnit);

                ((ISupportInitialize)frameGroup).EndInit();

                // Only after EndInit does the initializing view get the optional top palette and
                // the signal that setup is finished.
                if (init != null)
                {
                    if (viewInfo.TopPaletteId != null)
                    {
                        init.SetTopPalette(viewInfo.TopPaletteId);
                    }
                    init.Initialized();
                }
            }
            else
            {
                // For an editor that is already open, the goto view is searched by name, using
                // DataFlow when no view was requested.
                gotoInterface = FindView(editorFrame, string.IsNullOrEmpty(view) ? "DataFlow" : view);
            }

            // Activates the chosen view and navigates to the argument; without a goto-capable
            // view, the editor is only opened or left as it is.
            if (gotoInterface != null)
            {
                gotoInterface.ViewFrame.Activate(true);
                gotoInterface.Goto(chartArgument);
            }

            // Signal the handled event to prevent default/internal opening of editors.
            return new CommandResult(CommandReturnCodes.Succeeded);
        }

        private static IDomainObject GetChartBody(IDomainObject representative, out string editorNodeName)
        {
            // Follows HasChartRelationId. Only CFC and SFC bodies are returned, each with its node
            // name; any other type, or a null representative, yields null and a null name.
            IDomainObject chartBody = representative?.GetLinkedObject(HasChartRelationId);
            switch (chartBody?.GetObjectType().Id)
            {
                case CfcClassId:
                    editorNodeName = "CFC";
                    return chartBody;
                case SfcClassId:
                    editorNodeName = "SFC";
                    return chartBody;
                default:
                    editorNodeName = null;
                    return null;
            }
        }
        
        /// <summary>
        /// The orgUnit argument is the representative; an unknown or null option never hides a
        /// view.
        /// </summary>
        private static bool IsHidden(string hideOption, IDomainObject orgUnit, IDomainObject topOrgUnit)
        {
            switch (hideOption)
            {
                case "root":
                    return orgUnit.Equals(topOrgUnit);
                case "child":
                    return !orgUnit.Equals(topOrgUnit);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Depth-first search through nested hierarchy frames that returns the first view whose
        /// name matches, or null; a non-matching view resets the candidate so that it is not
        /// returned by mistake.
        /// </summary>
        private IGotoTarget FindView(IHierarchyFrame editorFrame, string viewName)
        {
            IGotoTarget gotoInterface = null;
            IEnumerable<IFrame> childFrames = editorFrame.GetChildFrames<IFrame>();
            foreach (IFrame childFrame in childFrames)
            {
                IHierarchyFrame childHierarchy = childFrame as IHierarchyFrame;
                if (childHierarchy != null)
                {
                    gotoInterface = FindView(childHierarchy, viewName);
                    if (gotoInterface != null)
                    {
                        break;
                    }
                }
                else
                {
                    IViewFrame viewFrame = childFrame as IViewFrame;
                    if (viewFrame != null)
                    {
                        gotoInterface = viewFrame.View as IGotoTarget;
                        if (gotoInterface != null && gotoInterface.GetViewName() == viewName)
                        {
                            break;
                        }
                        gotoInterface = null;
                    }
                }
            }
            return gotoInterface;
        }
        


        private CommandResult GotoOtherView(ICommand command)
        {
            // Needs at least one command object to navigate from.
            if (command.CommandObjects == null || command.CommandObjects.Count < 1)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            string viewKey;
            IFunctionChartsFrame fcFrame;

            // Any id other than GotoControlFlow maps to the DataFlow view.
            switch (command.CommandID)
            {
                case "FunctionCharts.GotoControlFlow":
                    viewKey = "ControlFlow";
                    break;
                default:
                    viewKey = "DataFlow";
                    break;
            }

            fcFrame = Tools.LoadFunctionChartsFrame(WorkingContext);

            object commandObject = command.CommandObjects[0];
            IDomainObject domainObject = commandObject.MapToDomainObject();
            // A CFC block instance is replaced by the first non-null chart in its compiled
            // BlockChartRelationId collection, which is disposed through using; if there is none,
            // the block itself is used.
            if (domainObject != null && domainObject.GetObjectType().Id == CfcBlockInstanceClassId)
            {
                string chartName = domainObject.GetAttribute(ChartNameAttributeId) as string;
                using (IDomainObjectCollection charts = domainObject.GetLinkedObjects(BlockChartRelationId, DomainCollectionKind.Compiled))
                {
                    foreach (IDomainObject chart in charts)
                    {
                        if (chart != null)
                        {
                            commandObject = chart;
                            break;
                        }
                    }
                }
            }
            ILocationNavigator gotoLocation = fcFrame.GetLocationNavigator(commandObject, null, viewKey);
            // If location not found, returns null
            if (gotoLocation != null)
            {
                gotoLocation.Goto(WorkingContext, null);
            }


            // Returns Succeeded even when no location was found to navigate to.
            return new CommandResult(CommandReturnCodes.Succeeded);
        }

        private bool TargetFeaturesChartOptimizerSet(ICommand command)
        {
            // The context object is used first; if it is null, the first non-null command object
            // is used instead.
            object context = command.ContextObject;
            if (context == null)
            {
                foreach (var obj in command.CommandObjects)
                {
                    if (obj != null)
                    {
                        context = obj as object;
                        break;
                    }
                }
            }

            if (context != null)
            {
                ITargetBroker broker = Tools.LoadTargetBroker(WorkingContext);
                ITargetMeta domainMeta = broker.GetTargetMeta(context);

                if (domainMeta != null)
                {
                    TargetFeatures features = domainMeta.Features;
                    if ((features & TargetFeatures.ChartOptimizerSupported) != 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        private bool OptimizeChartEnabled(ICommand command)
        {
            // Asks whether a recursive OptimizeChart command over the same objects and context
            // would be enabled, without running it; a failed UI query counts as disabled.
            EsCommandProcessor processor = new EsCommandProcessor(WorkingContext);
            ICommand optimizeCommand = processor.CreateCommand("FunctionCharts.OptimizeChart", command.CommandObjects.Count, 1);
            processor.AddArgument(optimizeCommand, "Recursive", true);

            foreach (var obj in command.CommandObjects)
            {
                processor.AddCommandObject(optimizeCommand, obj);
            }

            optimizeCommand.ContextObject = command.ContextObject;
            optimizeCommand.WorkingContext = command.WorkingContext;

            ICommandUIUpdate uiUpdate = processor.UpdateUI(optimizeCommand);
            if (uiUpdate == null)
            {
                return false;
            }
            else
            {
                return uiUpdate.Enabled;
            }
        }

        /// <summary>
        /// Start the command Functioncharts.OptimizeChart for all charts
        /// </summary>
        /// <param name="command"></param>
        private CommandResult OptimizeAll(ICommand command)
        {
            // Sends one recursive OptimizeChart command for the resource of the first command
            // object. Without command objects or a resource, nothing is sent and Succeeded is
            // returned.
            if (command.CommandObjects != null && command.CommandObjects.Count >= 1)
            {
                IFunctionChartsFrame fcFrame = Tools.LoadFunctionChartsFrame(WorkingContext);
                IDomainObject pou = fcFrame.GetResource(command.CommandObjects[0]);

                if (pou != null)
                {
                    // The processor is created without an editor, so SendCommand shows no wait
                    // cursor.
                    EsCommandProcessor commandProcessor = new EsCommandProcessor(WorkingContext);
                    ICommand optimizeCommand = commandProcessor.CreateCommand("FunctionCharts.OptimizeChart", 1, 1);
                    commandProcessor.AddArgument(optimizeCommand, "Recursive", true);
                    commandProcessor.AddCommandObject(optimizeCommand, pou);

                    optimizeCommand.ContextObject = command.ContextObject;
                    optimizeCommand.WorkingContext = command.WorkingContext;

                    var result = commandProcessor.SendCommand(optimizeCommand);
                    return result.CommandResult;
                }
            }
            return new CommandResult(CommandReturnCodes.Succeeded);
        }

        /// <summary>
        /// Start the command Functioncharts.OptimizeChartSequence for main chart
        /// </summary>
        /// <param name="command"></param>
        private CommandResult OptimizeChartSequence(ICommand command)
        {
            if (command.CommandObjects != null && command.CommandObjects.Count >= 1)
            {
                IFunctionChartsFrame fcFrame = Tools.LoadFunctionChartsFrame(WorkingContext);
                IDomainObject pou = fcFrame.GetResource(command.CommandObjects[0]);

                if (pou != null)
                {
                    EsCommandProcessor commandProcessor = new EsCommandProcessor(WorkingContext);
                    // Unlike OptimizeChart, this command gets no Recursive argument and no
                    // argument capacity.
                    ICommand optimizeCommand = commandProcessor.CreateCommand("FunctionCharts.OptimizeChartSequence", 1, 0);
                    commandProcessor.AddCommandObject(optimizeCommand, pou);

                    optimizeCommand.ContextObject = command.ContextObject;
                    optimizeCommand.WorkingContext = command.WorkingContext;

                    var result = commandProcessor.SendCommand(optimizeCommand);
                    return result.CommandResult;                    
                }
            }

            return new CommandResult(CommandReturnCodes.Succeeded);
        }

        /// <summary>
        /// Start the command Functioncharts.OptimizeChart for selected charts.
        /// </summary>
        /// <remarks>
        /// The Method is called if more than one command objects are selected.
        /// </remarks>
        /// <param name="command"></param>
        private CommandResult OptimizeCharts(ICommand command)
        {
            // All selected command objects go into a single recursive OptimizeChart command,
            // together with the original context and working context.
            EsCommandProcessor commandProcessor = new EsCommandProcessor(WorkingContext);
            ICommand optimizeCommand = commandProcessor.CreateCommand("FunctionCharts.OptimizeChart", command.CommandObjects.Count, 1);
            commandProcessor.AddArgument(optimizeCommand, "Recursive", true);

            foreach (var obj in command.CommandObjects)
            {
                commandProcessor.AddCommandObject(optimizeCommand, obj);
            }

            optimizeCommand.ContextObject = command.ContextObject;
            optimizeCommand.WorkingContext = command.WorkingContext;

            var result = commandProcessor.SendCommand(optimizeCommand);
            return result.CommandResult;
        }


        private static IDomainObject GetTopOrgUnit(IDomainObject obj)
        {
            // Climbs while the parent is an org unit: for a chart under unit B, under unit A,
            // under a parent that is not a unit, the loop stops at A. A null object returns null.
            while (obj?.GetParent().IsTypeOf(OrgUnitClassId) == true)
            {
                obj = obj.GetParent();
            }
            return obj;
        }
    }





}
