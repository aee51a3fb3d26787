/*
 * Builds and walks a directed graph of setup dialogs for one workflow mode, and answers which
 * dialog follows the current one. The constructor turns the caller's skip names into FormTypes
 * values. It then builds either the shared branching graph for StandardInstall and Maintenance or
 * a straight chain from a fixed list, points the current node at the start node, and splices in
 * add-on dialogs whose positions match the mode. GetNext reads the edge decisions stored on the
 * current node to pick one neighbor and steps past skipped dialogs, moving CurrentNode as it does.
 * The graph and the start, finish and current nodes are state shared by the constructor, GetNext
 * and the properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using Siemens.Automation.Setup.Sia.Gui.Controls;
using Siemens.Automation.Setup.Sia.Gui.Controls.Install;
using static Siemens.Automation.Setup.Sia.Gui.Controls.Install.Maintenance;
using Siemens.Automation.Setup.Sia.Gui;
using Siemens.Automation.Setup.Sia.Gui.Helper;
using Siemens.Automation.Setup.Sia.Gui.Properties;

using Siemens.Automation.Setup.Core;

namespace Siemens.Automation.Setup.Sia.Gui
{
    public class Workflow : MessageSender
    {
        #region Private Member
        //Workflow
        private Graph<FormTypes> m_Workflow = new Graph<FormTypes>();
        /// <summary>
        /// Node of the first dialog; it stays null when the mode matches no case in the
        /// constructor's switch or the chosen list is empty.
        /// </summary>
        private GraphNode<FormTypes> m_StartNode;

        /// <summary>
        /// Position of the walk; GetNext reads its neighbors and overwrites it when it steps onto a
        /// skipped dialog.
        /// </summary>
        private GraphNode<FormTypes> m_CurrentNode;

        /// <summary>
        /// Node of the last dialog: FinishScreen in the branching graph, the last list entry in a
        /// chain.
        /// </summary>
        private GraphNode<FormTypes> m_FinishNode;

        /// <summary>
        /// Dialogs that GetNext passes over; each recognized value is held once.
        /// </summary>
        private List<FormTypes> m_SkipItems;
        #endregion

        #region c'tor
        /// <summary>
        /// The entry point of the UI part of SIA.
        /// Initializes SIA: setup the workflow
        /// </summary>
        public Workflow(WorkflowEnum eWorkflow, List<String> skipItems, List<Controls.Install.BaseInstallCtrl> customDialogs)
        {
            // Pairs with the RestoreContext call at the end of the constructor.
            SetContext("ctor()");

            RaiseLogMessage(LogMessageSeverity.Info, "START initialize Workflow");
            RaiseLogMessage(LogMessageSeverity.Debug, "Workflow type: " + eWorkflow.ToString());

            // Created even when no names are given, so GetNext can call Contains on it without a
            // null check.
            m_SkipItems = new List<FormTypes>();

            if (skipItems != null && skipItems.Count > 0)
            {
                RaiseLogMessage("List of skipped dialogs is not empty. Trying to regognize dialogs to skip...");

                // Case-insensitive keys let a parameter line such as "overview" or "OVERVIEW"
                // resolve to FormTypes.Overview; only the whole name matches, so " Overview" with
                // a leading space is rejected with a warning.
                Dictionary<String, FormTypes> names = new Dictionary<string, FormTypes>(StringComparer.OrdinalIgnoreCase);
                foreach (FormTypes v in Enum.GetValues(typeof(FormTypes)))
                {
                    names.Add(v.ToString(), v);
                }

                foreach (String item in skipItems)
                {
                    RaiseLogMessage("Parameterization line: " + item);

                    if (names.ContainsKey(item))
                    {
                        FormTypes value = names[item];
                        RaiseLogMessage("Recognized as: " + value.ToString());

                        // Repeated names, including ones that differ only in case, are logged and
                        // added once.
                        if (m_SkipItems.Contains(value))
                        {
                            RaiseLogMessage("Already in the list");
                            continue;
                        }

                        m_SkipItems.Add(value);
                        RaiseLogMessage("Added " + value.ToString());
                    }
                    else
                    {
                        RaiseLogMessage(LogMessageSeverity.Warning, "Could not recognize as valid SIA dialog: " + item);
                    }
                }
            }

            //form-types in Simple-List
            List<FormTypes> simpleList = null;
            // StandardInstall and Maintenance share one branching graph in which edge decisions
            // choose the path; every other listed mode gets a straight chain built from
            // simpleList.
            switch (eWorkflow)
            {
                case WorkflowEnum.Maintenance:
                case WorkflowEnum.StandardInstall:
                    foreach (FormTypes formType in Enum.GetValues(typeof(FormTypes)))
                    {
                        // Enum.GetValues returns values in ascending order, so breaking here adds
                        // every dialog below Logview as a node and none from Logview upward; some
                        // added nodes receive no edges.
                        if (formType >= FormTypes.Logview)
                        {
                            break;
                        }
                        m_Workflow.AddNode(formType);
                    }
                    // Finds the start and finish nodes by value; if either value is not below
                    // Logview, that node stays null.
                    foreach (GraphNode<FormTypes> node in m_Workflow.Nodes)
                    {
                        if (node.Value == FormTypes.SetupLanguage)
                        {
                            m_StartNode = node;
                        }
                        if (node.Value == FormTypes.FinishScreen)
                        {
                            m_FinishNode = node;
                        }
                    }

                    m_Workflow.AddDirectedEdge(FormTypes.SetupLanguage, FormTypes.CheckPrerequisites);

                    //Workflow standard installation

                    m_Workflow.AddDirectedEdge(FormTypes.CheckPrerequisites, FormTypes.ProductLanguage, new WorkflowDecision(MaintenanceMode.undef));
                    // CheckPrerequisites gets two outgoing edges, one keyed by
                    // MaintenanceMode.undef and one by WorkflowEnum.Maintenance; GetNext tells
                    // them apart by the decision it is given.
                    m_Workflow.AddDirectedEdge(FormTypes.CheckPrerequisites, FormTypes.Maintenance, new WorkflowDecision(WorkflowEnum.Maintenance));
                    //Standard Installation  + Modify 
                    m_Workflow.AddDirectedEdge(FormTypes.ProductLanguage, FormTypes.ProductSelection, new WorkflowDecision(MaintenanceMode.undef));
                    m_Workflow.AddDirectedEdge(FormTypes.Maintenance, FormTypes.ProductLanguage, new WorkflowDecision(MaintenanceMode.Modify));
                    // A second edge to ProductSelection carries Modify, so both the plain install
                    // decision and a Modify decision find a matching edge here.
                    m_Workflow.AddDirectedEdge(FormTypes.ProductLanguage, FormTypes.ProductSelection, new WorkflowDecision(MaintenanceMode.Modify));
                    //Repair + Remove
                    m_Workflow.AddDirectedEdge(FormTypes.Maintenance, FormTypes.Overview, new WorkflowDecision(MaintenanceMode.Remove));
                    // Two edges to Overview, one for Remove and one for Repair, give each of these
                    // event types its own matching edge.
                    m_Workflow.AddDirectedEdge(FormTypes.Maintenance, FormTypes.Overview, new WorkflowDecision(MaintenanceMode.Repair));
                    // MODIFY WORKFLOW END

                    // Rest of standard workflow
                    m_Workflow.AddDirectedEdge(FormTypes.ProductSelection, FormTypes.DisplayEula);
                    m_Workflow.AddDirectedEdge(FormTypes.DisplayEula, FormTypes.SeCon);
                    m_Workflow.AddDirectedEdge(FormTypes.SeCon, FormTypes.Overview);

                    m_Workflow.AddDirectedEdge(FormTypes.Overview, FormTypes.Billboards);

                    m_Workflow.AddDirectedEdge(FormTypes.Billboards, FormTypes.FinishScreen);
                    // The closing edge points at FormTypes.undef, the value GetNext looks for by
                    // value when it is given no decision.
                    m_Workflow.AddDirectedEdge(FormTypes.FinishScreen, FormTypes.undef);

                    break;
                case WorkflowEnum.ConsoleInstall:
                    simpleList = new List<FormTypes>() { FormTypes.CheckPrerequisites, FormTypes.Billboards, FormTypes.FinishScreen };
                    break;

                case WorkflowEnum.SilentInstall:
                    simpleList = new List<FormTypes>() { FormTypes.SilentScreen };
                    break;

                case WorkflowEnum.ArpInstall:
                    simpleList = new List<FormTypes>() { FormTypes.SetupLanguage, FormTypes.CheckPrerequisites, FormTypes.ARPMode,
                                                     FormTypes.Overview, FormTypes.Billboards, FormTypes.FinishScreen };
                    break;

                case WorkflowEnum.ResumeInstall:
                    simpleList = new List<FormTypes>() { FormTypes.CheckPrerequisites, FormTypes.Billboards, FormTypes.FinishScreen };
                    break;

                case WorkflowEnum.RecordInstall:
                    simpleList = new List<FormTypes>() { FormTypes.SetupLanguage, FormTypes.CheckPrerequisites, 
                                  FormTypes.ProductLanguage, FormTypes.ProductSelection, FormTypes.DisplayEula, FormTypes.SeCon, FormTypes.Overview, FormTypes.SaveRecordMode, FormTypes.FinishScreen };
                    break;

                case WorkflowEnum.PlayInstall:
                    simpleList = new List<FormTypes>() { FormTypes.CheckPrerequisites, FormTypes.Billboards, FormTypes.FinishScreen };
                    break;
            }
            // workflows created from simple form-types list
            if (simpleList != null)
            {
                // Replaces the start and finish nodes with the first and last entries of the list.
                CreateWorkflowFromSimpleList(simpleList);
            }

            // The walk begins at the start node; the add-on step below adds nodes and edges but
            // does not touch this field.
            m_CurrentNode = m_StartNode;

            // customDialogs must not be null, since foreach over a null list throws; an empty list
            // leaves the graph unchanged.
            UpdateAddOnFormsToWorkFlow(eWorkflow, customDialogs);

            RaiseLogMessage(LogMessageSeverity.Sucess, "END initialize Workflow");
            RestoreContext();
        }
        #endregion

        #region CreateAddOnWorkFlow
        /// <summary>
        /// Update WorkFlow
        /// </summary>
        /// <param name="installationWorkFlowMode"></param>
        /// <param name="customDialogs"></param>
        private void UpdateAddOnFormsToWorkFlow(WorkflowEnum installationWorkFlowMode, List<Controls.Install.BaseInstallCtrl> customDialogs)
        {
            RaiseLogMessage(LogMessageSeverity.Warning, "Executing UpdateAddOnFormsToWorkFlow()...");

            foreach (Controls.Install.BaseInstallCtrl userControl in customDialogs)
            {
                // The add-on node is added even when none of its positions matches the mode; it
                // then gets no incoming edge from this method.
                m_Workflow.AddNode(userControl.GetFormName());//AddNode to Existing WorkFlow
                //For Each Dictionary Item - Predecessor,WorkFlow
                foreach (KeyValuePair<FormTypes, List<WorkflowEnum>> Pos in userControl.GetFormPosition())
                {
                    // Each entry names a predecessor dialog and the modes in which the add-on
                    // follows it; one set of edges is inserted per matching mode.
                    FormTypes predecessorForm = Pos.Key;
                    foreach (WorkflowEnum eWorkFlow in Pos.Value)
                    {
                        //Check Condition is add on Workflow Fullfilled?
                        if (IsAddOnConditionFullFilled(eWorkFlow, installationWorkFlowMode))
                        {
                            RaiseLogMessage(LogMessageSeverity.Warning, "AddOn Work Flow is matching with the Installation mode. AddonWorkFlow: " + eWorkFlow + "Installation mode: " + installationWorkFlowMode);
                            //Create WorkFlow
                            InsertAddOnFormToWorkFlow(userControl, predecessorForm, eWorkFlow, installationWorkFlowMode);
                        }
                        else
                        {
                            RaiseLogMessage(LogMessageSeverity.Warning, "AddOn Work Flow Condition Not Fullfilled");
                        }

                    }
                }
            }
        }
        /// <summary>
        /// True when the add-on's mode equals the running mode, or when the add-on targets
        /// Maintenance and the run is StandardInstall, because both modes build the same branching
        /// graph. Example: add-on Maintenance with run StandardInstall gives true; add-on
        /// StandardInstall with run Maintenance gives false.
        /// </summary>
        private bool IsAddOnConditionFullFilled(WorkflowEnum addOnWorkFlowMode, WorkflowEnum installationWorkFlowMode)
        {
            bool isConditionFullFilled = false;
            RaiseLogMessage(LogMessageSeverity.Warning, "Executing IsAddOnConditionFullFilled()...");

            if (installationWorkFlowMode == addOnWorkFlowMode)
            {
                isConditionFullFilled = true;
            }
            else if (addOnWorkFlowMode == WorkflowEnum.Maintenance && installationWorkFlowMode == WorkflowEnum.StandardInstall)
            {
                isConditionFullFilled = true;
            }
            RaiseLogMessage(LogMessageSeverity.Warning, "Installation Mode: " + installationWorkFlowMode.ToString());
            RaiseLogMessage(LogMessageSeverity.Warning, "AddOn Workflow Mode: " + addOnWorkFlowMode.ToString());
            return isConditionFullFilled;
        }

        private void InsertAddOnFormToWorkFlow(BaseInstallCtrl userControl, FormTypes predecessorForm, WorkflowEnum addOnWorkFlowMode, WorkflowEnum installationWorkFlowMode)
        {
            RaiseLogMessage(LogMessageSeverity.Warning, "Executing InsertAddOnFormToWorkFlow() ... ");

            RaiseLogMessage(LogMessageSeverity.Warning, "WorkFlow is: " + addOnWorkFlowMode);
            // Four edges lead from the same predecessor to the add-on: one each for Modify, Repair
            // and Remove with WorkflowType undef, and one with WorkflowType Maintenance and event
            // undef, so GetNext finds an edge for any of these decisions.
            if (addOnWorkFlowMode == WorkflowEnum.Maintenance)
            {
                WorkflowDecision maintenanceDecision = new WorkflowDecision(addOnWorkFlowMode);
                maintenanceDecision.WorkflowType = WorkflowEnum.undef;
                maintenanceDecision.WorkflowEventType = MaintenanceMode.Modify;
                m_Workflow.InsertDirectedEdge(predecessorForm, userControl.GetFormName(), maintenanceDecision);

                maintenanceDecision = new WorkflowDecision(addOnWorkFlowMode);
                maintenanceDecision.WorkflowType = WorkflowEnum.undef;
                maintenanceDecision.WorkflowEventType = MaintenanceMode.Repair;
                m_Workflow.InsertDirectedEdge(predecessorForm, userControl.GetFormName(), maintenanceDecision);

                maintenanceDecision = new WorkflowDecision(addOnWorkFlowMode);
                maintenanceDecision.WorkflowType = WorkflowEnum.undef;
                maintenanceDecision.WorkflowEventType = MaintenanceMode.Remove;
                m_Workflow.InsertDirectedEdge(predecessorForm, userControl.GetFormName(), maintenanceDecision);

                maintenanceDecision = new WorkflowDecision(addOnWorkFlowMode);
                maintenanceDecision.WorkflowEventType = MaintenanceMode.undef;
                maintenanceDecision.WorkflowType = WorkflowEnum.Maintenance;
                m_Workflow.InsertDirectedEdge(predecessorForm, userControl.GetFormName(), maintenanceDecision);
                return;
            }
            else if (addOnWorkFlowMode == WorkflowEnum.StandardInstall)
            {
                // Both fields are set to undef, which makes this edge the default transition
                // accepted by GetNext's last search.
                WorkflowDecision standardInstallationDecision = new WorkflowDecision(addOnWorkFlowMode);
                standardInstallationDecision.WorkflowType = WorkflowEnum.undef;
                standardInstallationDecision.WorkflowEventType = MaintenanceMode.undef;
                m_Workflow.InsertDirectedEdge(predecessorForm, userControl.GetFormName(), standardInstallationDecision);
                return;
            }
            // Other modes keep the decision exactly as its constructor builds it from the mode.
            WorkflowDecision installationDecision = new WorkflowDecision(addOnWorkFlowMode);
            m_Workflow.InsertDirectedEdge(predecessorForm, userControl.GetFormName(), installationDecision);
        }
        #endregion

        /// <summary>
        /// Chains the listed dialogs in order. Example: CheckPrerequisites, Billboards,
        /// FinishScreen gives start CheckPrerequisites, finish FinishScreen, and edges
        /// CheckPrerequisites to Billboards, Billboards to FinishScreen and FinishScreen to undef.
        /// </summary>
        private void CreateWorkflowFromSimpleList(List<FormTypes> dialogWorkflowList)
        {
            // Reset so that the first listed dialog becomes the start; with an empty list both
            // stay null and the final edge starts from undef.
            m_StartNode = null;
            m_FinishNode = null;

            FormTypes last = FormTypes.undef;

            foreach (FormTypes ft in dialogWorkflowList)
            {
                GraphNode<FormTypes> node = m_Workflow.AddNode(ft);
                if (m_StartNode == null)
                {
                    m_StartNode = node;
                }
                m_FinishNode = node;
                // last starts as undef, so the first dialog gets no incoming edge.
                if (last != FormTypes.undef)
                {
                    // add from last dialog to this
                    m_Workflow.AddDirectedEdge(last, node.Value);
                }
                last = node.Value;
            }

            // As in the branching graph, the last dialog ends with an edge to FormTypes.undef.
            m_Workflow.AddDirectedEdge(last, FormTypes.undef);
        }

        /// <summary>
        /// Gets the start node.
        /// </summary>
        /// <value>The start node.</value>
        public GraphNode<FormTypes> StartNode
        {
            get
            {
                return m_StartNode;
            }
        }

        /// <summary>
        /// Gets or Sets the current node.
        /// </summary>
        /// <value>The current node.</value>
        public GraphNode<FormTypes> CurrentNode
        {
            get
            {
                return m_CurrentNode;
            }
            // GetNext does not store its result here, except when it steps onto a skipped dialog.
            set
            {
                m_CurrentNode = value;
            }
        }

        /// <summary>
        ///  Gets the finish node.
        /// </summary>
        /// <value>The finish node.</value>
        public GraphNode<FormTypes> FinishNode
        {
            get
            {
                return m_FinishNode;
            }
        }

        /// <summary>
        /// Gets the neighbors.
        /// </summary>
        /// <value>The next.</value>
        public NodeList<FormTypes> Next
        {
            // Returns null when there is no current node, while GetNext requires one.
            get
            {
                if (m_CurrentNode != null)
                {
                    return m_CurrentNode.Neighbors;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the next node for the current node.
        /// </summary>
        /// <value>The next.</value>
        public GraphNode<FormTypes> GetNext(WorkflowDecision decision)
        {
            // Picks a neighbor of the current node in this order: the only neighbor when there is
            // exactly one, ignoring the decision; the neighbor whose value is FormTypes.undef when
            // decision is null; for a decision with a WorkflowType, a matching WorkflowType, then
            // a matching WorkflowEventType, then an edge without a decision; finally an edge whose
            // decision has both fields undef. m_CurrentNode must be set.
            GraphNode<FormTypes> next = null;

            // Only one item in list? -> goes directly to this one
            if (m_CurrentNode.Neighbors.Count == 1)
            {
                next = (GraphNode<FormTypes>)CurrentNode.Neighbors[0];
            }
            else if (decision == null)
            {
                // Go to node with undef
                next = (GraphNode<FormTypes>)CurrentNode.Neighbors.FindByValue(FormTypes.undef);
            }
            else if (decision.WorkflowType != WorkflowEnum.undef)
            {
                // decision is workflow based
                for (int i = 0; i < CurrentNode.Neighbors.Count; i++)
                {
                    // Neighbors and Decision are parallel lists, so the decision at index i
                    // belongs to the edge leading to neighbor i; the first match in edge order
                    // wins.
                    GraphNode<FormTypes> neighbor = (GraphNode<FormTypes>)CurrentNode.Neighbors[i];
                    WorkflowDecision decision2 = CurrentNode.Decision[i];

                    if (decision2 != null)
                    {
                        if (decision2.WorkflowType == decision.WorkflowType)
                        {
                            next = neighbor;
                            break;
                        }
                    }
                }
                // Event types are compared only here, after a WorkflowType was given; a decision
                // whose WorkflowType is undef, such as one carrying only Repair, skips all three
                // searches and goes to the default transition below.
                if (next == null)
                {
                    // take maintenance-mode dependant node, e.g. overview-screen for repair
                    for (int i = 0; i < CurrentNode.Neighbors.Count; i++)
                    {
                        GraphNode<FormTypes> neighbor = (GraphNode<FormTypes>)CurrentNode.Neighbors[i];
                        WorkflowDecision decision2 = CurrentNode.Decision[i];

                        if (decision2 != null)
                        {
                            if (decision2.WorkflowEventType == decision.WorkflowEventType)
                            {
                                next = neighbor;
                                break;
                            }
                        }
                    }
                }
                if (next == null)
                {
                    // Only go where no decision is set, e.g. Overview-Screen for SIA
                    for (int i = 0; i < CurrentNode.Neighbors.Count; i++)
                    {
                        GraphNode<FormTypes> neighbor = (GraphNode<FormTypes>)CurrentNode.Neighbors[i];
                        WorkflowDecision decision2 = CurrentNode.Decision[i];

                        if (decision2 == null)
                        {
                            next = neighbor;
                            break;
                        }
                    }
                }
            }
            // Also reached when decision is null and no neighbor has the value undef.
            if (next == null)
            {
                // in case of no match look for default-Transition
                for (int i = 0; i < CurrentNode.Neighbors.Count; i++)
                {
                    GraphNode<FormTypes> neighbor = (GraphNode<FormTypes>)CurrentNode.Neighbors[i];
                    WorkflowDecision decision2 = CurrentNode.Decision[i];

                    if ((decision2.WorkflowEventType == MaintenanceMode.undef) &&
                        (decision2.WorkflowType == WorkflowEnum.undef))
                    {
                        next = neighbor;
                        break;
                    }
                }
            }

            // SKIP this item?
            if (next != null && m_SkipItems.Contains(next.Value))
            {
                // The walk moves onto the skipped dialog and resolves again with the same
                // decision, so a run of skipped dialogs is passed in one call and the first dialog
                // not skipped is returned; CurrentNode is left on the last skipped node.
                CurrentNode = next;
                next = GetNext(decision);
            }

            return next;
        }
    }
}
