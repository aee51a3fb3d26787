/*
 * Represents one program row in a domain grid and answers attribute queries by attribute id,
 * mostly through the property container fetched from the domain object at construction. Tooltip,
 * string and read-only queries read adapters of that container, while the OutsideTask cell and its
 * tooltip come from the optional TaskWatcher. The watcher's TaskUseChangedEvent and the FinalIcon
 * adapter's PropertyChanged both trigger DoChange notifications for this row. In the program and
 * task sequence policies the row is structured, and GetChildren builds a fresh child
 * DomainGridCollection on each call. Dispose unhooks both event subscriptions and clears the child
 * collection before the base class disposes.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
#region Usings
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Automation.Basics;
#endregion Usings

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The domain object, policy, parent collection, grid context and factory used here are fields
    /// inherited from DomainGridObjectBase.
    /// </summary>
    internal class ProgramGridObject : DomainGridObjectBase
    {
        #region Constructors

        /// <summary>
        /// The task watcher is optional; with null no event is subscribed and the OutsideTask
        /// answers stay empty. The domain object must implement IServiceProvider because of the
        /// cast, and PropertyContainer becomes null when the service is absent.
        /// </summary>
        public ProgramGridObject(IDomainObject rootChart, string policy, IDomainGridObject parentItem, DomainGridCollectionBase parentCollection, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory, TaskWatcher taskWatcher) : base(rootChart, policy, parentItem, parentCollection, domainGridContext, domainGridFactory)
        {
            if (taskWatcher != null)
            {
                m_TaskWatcher = taskWatcher;
                m_TaskWatcher.TaskUseChangedEvent += TaskWatcher_TaskUseChangedEvent;
            }
            PropertyContainer = ((IServiceProvider)m_DomainObject).GetService(typeof(IPropertyContainer)) as IPropertyContainer;
        }

        #endregion Constructors

        #region Methods

        #region IDisposable

        /// <summary>
        /// Unsubscribes before clearing, so no event reaches a row that is being disposed; the
        /// finally block makes the base disposal run even if the cleanup throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (m_TaskWatcher != null)
                {
                    m_TaskWatcher.TaskUseChangedEvent -= TaskWatcher_TaskUseChangedEvent;
                }

                DisableOnFinalIconPropertyChanged();

                if (DomainGridCollection != null)
                {
                    DomainGridCollection.Clear();
                    DomainGridCollection = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion IDisposable

        public override string GetTooltip(string attributeId)
        {
            switch (attributeId)
            {
                // Name and Program cells show the comment with CRLF line breaks replaced by
                // spaces, so it reads as one line; an empty comment falls through to an empty
                // tooltip.
                case "FunctionCharts.Name":
                case "ControlFlow.Program":
                IPropertyAdapter pa = PropertyContainer["FunctionCharts.Comment"];
                if (pa != null)
                {
                    string comment = (string)pa.PropertyValue;
                    if (comment.Length > 0)
                    {
                        comment = comment.Replace("\r\n", " ");
                        return comment;
                    }
                }
                break;

                case "ControlFlow.Task":
                IPropertyAdapter pa2 = PropertyContainer["ControlFlow.TaskComment"];
                if (pa2 != null)
                {
                    // The task comment is returned through ToString without the empty check used
                    // for the chart comment.
                    return pa2.PropertyValue.ToString();
                }
                break;

                case "FunctionCharts.OptimizeChartEnable":
                MultiLanguageString optimizeToolTip = GridResource.GetString("ToolTipOptimizeChartEnable");
                if (optimizeToolTip != null)
                {
                    return optimizeToolTip.ToString();
                }
                break;
                // Uses the same decision as the OutsideTask cell text in GetStringAttribute: task
                // association first, then whether the object runs in the task, then the deviant
                // case.
                case "ControlFlow.OutsideTask":
                if (m_TaskWatcher == null)
                {
                    return string.Empty;
                }
                if (m_TaskWatcher.HasTaskAssociation(DomainObject))
                {
                    return GridResource.GetString("ToolTipMainTask").ToString();
                }
                else
                {
                    if (m_TaskWatcher.RunsInTask(DomainObject))
                    {
                        return GridResource.GetString("ToolTipDefaultTask").ToString();
                    }
                    else
                    {
                        return GridResource.GetString("ToolTipDeviantTask").ToString();
                    }
                }
                case "ControlFlow.AdditionalTasksString":
                default:
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Only Program uses a help id, read from the SpecificHelp property, and an empty id is
        /// passed when none is set. Both comment attributes return a fixed string without
        /// formatting, and all other ids give an empty string.
        /// </summary>
        public override string GetCascadedTooltip(string attributeId)
        {
            IPropertyAdapter pa = null;
            string helpId = string.Empty;

            switch (attributeId)
            {
                case "ControlFlow.Program":
                    if (PropertyContainer is not null)
                    {
                        pa = PropertyContainer["FunctionCharts.SpecificHelp"];
                        if (pa != null)
                        {
                            string specialHelpId = pa.PropertyValue as string;
                            if (specialHelpId != null && specialHelpId.Length > 0)
                            {
                                helpId = specialHelpId;
                            }
                        }
                    }
                    break;
                case "FunctionCharts.Comment":
                case "FunctionCharts.CommentInstanceOrType":
                    return "oh-hlp:CTCfcFCP/1004";
                default:
                    return string.Empty;
            }
            return EditorHelper.GetFormattedCascadedTooltip(helpId);
        }

        /// <summary>
        /// Returns fixed state codes for three attributes and 0 for all others.
        /// </summary>
        public override long GetAttributeState(string attributeId)
        {
            long result = 0;
            switch (attributeId)
            {
                case "ControlFlow.Program":
                    result = 12;
                    break;
                case "ControlFlow.ProgramReadOnly":
                    result = 13;
                    break;
                case "ControlFlow.AdditionalTasksString":
                    result = 1;
                    break;
            }
            return result;
        }

        /// <summary>
        /// StatementIcon comes from the FinalIcon adapter, which is fetched and subscribed once on
        /// the first request and cached in m_FinalIcon, so later icon changes raise DoChange. If
        /// the adapter is missing it is looked up again on the next request. UnknownStatementIcon
        /// builds a new image resource from this assembly on each call.
        /// </summary>
        public override object GetAttribute(string attributeId)
        {
            object result = null;
            switch (attributeId)
            {
                case "StatementIcon":
                    if (PropertyContainer is not null)
                    {
                        if (m_FinalIcon == null)
                        {
                            m_FinalIcon = PropertyContainer["FinalIcon"];
                            if (m_FinalIcon != null)
                            {
                                m_FinalIcon.PropertyChanged += OnFinalIconPropertyChanged;
                            }
                            if (m_FinalIcon != null)
                            {
                                result = m_FinalIcon.PropertyValue;
                            }
                        }
                        else
                        {
                            result = m_FinalIcon.PropertyValue;
                        } 
                    }

                    break;
                case "UnknownStatementIcon":
                    result = new ImageResource(Assembly.GetExecutingAssembly(), "Siemens.Welrator.FunctionCharts.Logic.Common.GridResource", "IconUnknownStatement");
                    break;
            }
            return result;
        }
        
        public override bool IsAttributeSupported(string attributeId)
        {
            switch (attributeId)
            {
                case "FunctionCharts.Name":
                case "FunctionCharts.Type":
                case "FunctionCharts.Comment":
                case "FunctionCharts.CommentInstanceOrType":
                case "FunctionCharts.Value":
                case "FunctionCharts.ValueFirstMember":
                case "FunctionCharts.SectionType":
                case "FunctionCharts.Invisible":
                case "FunctionCharts.ForTest":
                case "FunctionCharts.OptimizeChartEnable":
                case "FunctionCharts.EnableChart":
                case "FunctionCharts.ReductionRatioGrid":
                case "FunctionCharts.PhaseOffsetGrid":
                case "ControlFlow.Task":
                case "ControlFlow.AdditionalTasksString":
                case "ControlFlow.OutsideTask":
                case "ControlFlow.Statement":
                case "ControlFlow.Program":
                case "ControlFlow.ProgramReadOnly":
                case "ControlFlow.ProgramType":
                case "ControlFlow.VariableOperand":
                return true;
                default:
                return false;
            }
        }


        /// <summary>
        /// True only in the program and task sequence policies, the same policies in which
        /// GetChildren returns a collection.
        /// </summary>
        public override bool IsStructured
        {
            get
            {
                if (m_Policy == "PolicyProgramSequence" || m_Policy == "PolicyTaskSequence")
                    return true;
                return false;
            }
        }

        /// <summary>
        /// No attribute offers a value list; an empty array is returned, not null.
        /// </summary>
        public override IList GetSupportedAttributeValues(string attributeId)
        {
            return new string[0];
        }

        /// <summary>
        /// Most known FunctionCharts and ControlFlow ids return null here. Only Program and
        /// ProgramReadOnly read their adapter, and OutsideTask comes from the task watcher. An
        /// unknown id returns a marker text naming it, for example "--&gt;attribute 'X' unknown"
        /// for id "X".
        /// </summary>
        public override string GetStringAttribute(string attributeId)
        {
            string value = string.Empty;

            switch (attributeId)
            {
                case "FunctionCharts.Name":
                case "FunctionCharts.Type":
                case "FunctionCharts.Comment":
                case "FunctionCharts.CommentInstanceOrType":
                case "FunctionCharts.Value":
                case "FunctionCharts.ValueFirstMember":
                case "FunctionCharts.SectionType":
                case "FunctionCharts.ForTest":
                case "FunctionCharts.Invisible":
                case "FunctionCharts.Family":
                case "FunctionCharts.OptimizeChartEnable":
                case "FunctionCharts.ReductionRatioGrid":
                case "FunctionCharts.PhaseOffsetGrid":
                case "FunctionCharts.EnableChart":
                    value = null;
                    break;
                case "ControlFlow.VariableOperand":
                case "ControlFlow.Statement":
                case "ControlFlow.ProgramType":
                case "ControlFlow.Task":
                case "ControlFlow.AdditionalTasksString":
                    value = null;
                    break;
                case "ControlFlow.Program":
                case "ControlFlow.ProgramReadOnly":
                    // The attribute id doubles as the property name; a non-string value yields
                    // null.
                    IPropertyAdapter pa = PropertyContainer[attributeId];
                    if (pa != null)
                    {
                       value = pa.PropertyValue as string;
                    }
                    break;
                case "ControlFlow.OutsideTask":
                    // Without a task watcher the initial empty string is returned.
                    if (m_TaskWatcher == null)
                    {
                        break;
                    }
                    if (m_TaskWatcher.HasTaskAssociation(DomainObject))
                    {
                        value = GridResource.GetString("CellTextMainTask").ToString();
                    }
                    else
                    {
                        if (m_TaskWatcher.RunsInTask(DomainObject))
                            value = "default";
                        else
                            value = GridResource.GetString("CellTextDeviantTask").ToString();
                    }
                    break;
                default:
                    value = "-->attribute '" + attributeId + "' unknown";
                    break;
            }
            return value;
        }

        /// <summary>
        /// The policy and context arguments are not used; the row's own policy and grid context are
        /// passed on. Each call clears and drops the previous child collection and builds a new one
        /// with the parent collection's working context and this row's domain object as context.
        /// Other policies get null, meaning no children.
        /// </summary>
        public override IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            if (m_Policy == "PolicyProgramSequence" || m_Policy == "PolicyTaskSequence")
            {
                if (this.DomainGridCollection != null)
                {
                    this.DomainGridCollection.Clear();
                    this.DomainGridCollection = null;
                }
                this.DomainGridCollection = new DomainGridCollection(m_ParentCollection.WorkingContext, m_Policy, m_DomainGridContext, m_DomainGridFactory, m_TaskWatcher);
                this.DomainGridCollection.Context = m_DomainObject;
                return this.DomainGridCollection;
            }
            return null;
        }
        
        /// <summary>
        /// Four attributes are always read-only. The editable candidates defer to their adapter's
        /// ReadOnly flag, and a missing container or adapter counts as read-only, as does any
        /// unknown id.
        /// </summary>
        public override bool IsAttributeReadOnly(string attributeId)
        {
            IPropertyContainer pc;
            switch (attributeId)
            {
                case "ControlFlow.ProgramType":
                case "ControlFlow.AdditionalTasksString":
                case "ControlFlow.OutsideTask":
                case "FunctionCharts.ForTest":
                return true;
                case "ControlFlow.Task":
                case "ControlFlow.Program":
                case "ControlFlow.ProgramReadOnly":
                case "ControlFlow.VariableOperand":
                case "ControlFlow.Statement":
                case "FunctionCharts.Name":
                case "FunctionCharts.Comment":
                case "FunctionCharts.CommentInstanceOrType":
                case "FunctionCharts.Value":
                case "FunctionCharts.ValueFirstMember":
                case "FunctionCharts.Invisible":
                case "FunctionCharts.OptimizeChartEnable":
                case "FunctionCharts.EnableChart":
                case "FunctionCharts.ReductionRatioGrid":
                case "FunctionCharts.PhaseOffsetGrid":
                    pc = PropertyContainer;
                    if (pc == null)
                    {
                        return true;
                    }
                    IPropertyAdapter pa = pc[attributeId];
                    if (pa == null)
                    {
                        return true;
                    }
                    return pa.ReadOnly;
                    default:
                    return true;
            }
            
        }

        public override void SetStringAttribute(string attributeId, string value)
        {
            SuspendEvents();
            
            ResumeEvents();
        }


        /// <summary>
        /// Maps attributes to string, bool or int; unknown ids yield null. EnableChart is typed as
        /// string, while Invisible, ForTest and OptimizeChartEnable are bool.
        /// </summary>
        public override Type GetAttributeType(string attributeId)
        {
            switch (attributeId)
            {
                case "FunctionCharts.Name":
                case "FunctionCharts.Type":
                case "FunctionCharts.Comment":
                case "FunctionCharts.CommentInstanceOrType":
                case "FunctionCharts.Value":
                case "FunctionCharts.ValueFirstMember":
                case "FunctionCharts.SectionType":
                case "FunctionCharts.Family":
                case "Interconnection":
                case "ControlFlow.Statement":
                case "ControlFlow.Task":
                case "ControlFlow.OutsideTask":
                case "ControlFlow.Program":
                case "ControlFlow.ProgramType":
                case "FunctionCharts.EnableChart":
                    return typeof(string);
                case "FunctionCharts.Invisible":
                case "FunctionCharts.ForTest":
                case "FunctionCharts.OptimizeChartEnable":
                    return typeof(bool);
                case "FunctionCharts.ReductionRatioGrid":
                case "FunctionCharts.PhaseOffsetGrid":
                    return typeof(int);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Dragging starts only in the program sequence policy and only when the object's parent is
        /// of program type; every other case reports no drag effect.
        /// </summary>
        public override DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            switch (m_Policy)
            {
                case "PolicyProgramSequence":
                    if (m_DomainObject != null)
                    {
                        var childChart = m_DomainObject.GetParent();
                        if (DomainObjectTools.IsTypeOf(childChart, DomainObjectIds.Program.Type))
                        {
                            return base.DoBeginDrag(formatterCache);
                        }
                    }
                return DragDropEffects.None;
            }
            return DragDropEffects.None;
        }

        /// <summary>
        /// The base handling runs only under the same policy and parent conditions as DoBeginDrag,
        /// and only when the shared data object holds data under DragStartIndex. Otherwise the
        /// event args are left as they came.
        /// </summary>
        public override void DoDragOver(object targetObject, object alternateTargetObject, DragEventArgs dragEventArgs, IFormatterCache formatterCache, PasteBehaviour pasteBehaviour, MouseButton mouseButton, IViewDescription viewDescription)
        {
            switch (m_Policy)
            {
                case "PolicyProgramSequence":
                    if (m_DomainObject != null)
                    {
                        var childChart = m_DomainObject.GetParent();
                        if (DomainObjectTools.IsTypeOf(childChart, DomainObjectIds.Program.Type))
                        {
                            if ((formatterCache != null ? formatterCache.SharedDataObject : null) != null)
                            {
                                object value = formatterCache.SharedDataObject.GetData(DragStartIndex);
                                if (value != null)
                                {
                                    base.DoDragOver(targetObject, alternateTargetObject, dragEventArgs, formatterCache, pasteBehaviour, mouseButton, viewDescription);
                                }
                            }
                        }
                    }
                return;
            }
        }

        /// <summary>
        /// Only the program sequence policy names a view; other policies return null.
        /// </summary>
        public override string GetViewName()
        {
            switch (m_Policy)
            {
                case "PolicyProgramSequence":
                    return "ProgramSequence";
            }
            return null;
        }

        /// <summary>
        /// Autofill is offered for the task, ratio, offset, optimize, comment and enable columns;
        /// all others return false.
        /// </summary>
        public override bool IsAutofillSupported(string attributeId)
        {
            switch(attributeId)
            {
                case "ControlFlow.Task":
                case "ControlFlow.AdditionalTasksString":
                case "FunctionCharts.ReductionRatioGrid":
                case "FunctionCharts.PhaseOffsetGrid":
                case "FunctionCharts.OptimizeChartEnable":
                case "FunctionCharts.Comment":
                case "FunctionCharts.CommentInstanceOrType":
                case "FunctionCharts.EnableChart":
                    return true;
            }
            return false;
        }

        #endregion Methods

        #region Attributes

        /// <summary>
        /// Source of task associations; stays null when the constructor received none.
        /// </summary>
        private TaskWatcher m_TaskWatcher = null;
        /// <summary>
        /// Cached FinalIcon adapter whose PropertyChanged subscription has to be removed on
        /// dispose; null until StatementIcon is first requested.
        /// </summary>
        private IPropertyAdapter m_FinalIcon;

        #endregion Attributes

        #region Implementation
        /// <summary>
        /// An icon change raises DoChange for the program, statement and read-only program cells.
        /// </summary>
        private void OnFinalIconPropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            DoChange("ControlFlow.Program");
            DoChange("ControlFlow.Statement");
            DoChange("ControlFlow.ProgramReadOnly");
        }

        /// <summary>
        /// Unsubscribes and drops the cache, so a later StatementIcon request would fetch and
        /// subscribe again.
        /// </summary>
        private void DisableOnFinalIconPropertyChanged()
        {
            if (m_FinalIcon != null)
            {
                m_FinalIcon.PropertyChanged -= OnFinalIconPropertyChanged;
                m_FinalIcon = null;
            }
        }

        /// <summary>
        /// Events for other domain objects are ignored; a match refreshes only the OutsideTask
        /// cell.
        /// </summary>
        private void TaskWatcher_TaskUseChangedEvent(object sender, DomainObjectEventArgs e)
        {
            if (DomainObject != null)
            {
                if (DomainObject.Equals(e.Object))
                {
                    DoChange("ControlFlow.OutsideTask");
                }
            }
        }
        #endregion Implementation
    }
}
