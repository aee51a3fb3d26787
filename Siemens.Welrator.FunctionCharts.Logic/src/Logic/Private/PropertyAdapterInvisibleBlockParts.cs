/*
 * Works out which parts of a block are flagged invisible: its inputs, its outputs, and the
 * connections attached to either side. It exposes the result in two forms: a localized tooltip
 * text through PropertyValue, and a semicolon-joined override name for the wiring editor layout.
 * Both forms call GetInvisibleParts, which recomputes only when the display control service
 * reports a new event cycle id and otherwise returns cached flags. CalcInvisibleParts walks the
 * root's member objects. It treats the leading members that are not sources as inputs and every
 * member from the first source onward as an output, and HasInvisibleConnections recurses into each
 * member's nested linked objects. The event hooks are empty, so no change notification starts
 * here.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.Dcs.Common.Tracing;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using static Siemens.Welrator.FunctionCharts.MicroModel.ExpressionData;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterInvisibleBlockParts : PropertyAdapterBase, IWiringEditorLayoutOverride
    {
        /// <summary>
        /// The block whose members are inspected; it is also returned as the property owner.
        /// </summary>
        private readonly IDomainObject m_Root;
        private readonly IDisplayControlService m_DisplayControlService;
        /// <summary>
        /// Holds the event cycle id of the last computation. The constructor sets it to -1, so the
        /// first read always computes unless the service's cycle id is itself -1.
        /// </summary>
        private int m_CacheCycleId;
        /// <summary>
        /// Flags computed in cycle m_CacheCycleId; every read in the same cycle reuses them.
        /// </summary>
        private InvisibleParts m_CachedValue;

        /// <summary>
        /// Bit flags. The two combined members are masks that CalcInvisibleParts uses to test
        /// whether both bits of one side are already set.
        /// </summary>
        [Flags]
        private enum InvisibleParts : byte
        {
            None = 0,
            Inputs = 0x01,
            Outputs = 0x02,
            InputConnections = 0x04,
            OutputConnections = 0x08,
            InputsAndConnections = Inputs | InputConnections,
            OutputsAndConnections = Outputs | OutputConnections
        }

        /// <summary>
        /// The base gets type string because the value is a tooltip text. The display control
        /// service is resolved once, through the root's working context and the loaded
        /// function-charts frame, because GetInvisibleParts needs its cycle id on every read.
        /// </summary>
        public PropertyAdapterInvisibleBlockParts(string name, IDomainObject root)
            : base(name, typeof(string))
        {
            m_Root = root;
            m_CacheCycleId = -1;

            var context = Tools.GetWorkingContext(root);
            var frame = Tools.LoadFunctionChartsFrame(context);
            m_DisplayControlService = frame.DisplayControlService;
        }

        /// <summary>
        /// The owner of the property
        /// </summary>
        public override object PropertyOwner
        {
            get
            {
                return m_Root;
            }
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        /// <code>PropertyValue</code> is read-only (see 3.3.3 <i>Partitioning of the Data Binding Interfaces</i>
        /// in the <i>Siemens.Automation.Basics.DataBinding Programmers Guide</i>)
        public override object PropertyValue
        {
            get
            {
                // On each side the connection flag outranks the plain part flag. Example:
                // Inputs|InputConnections|Outputs takes the InputConnections branch first, finds
                // no OutputConnections, and picks the "InputConnectionsAndOutputs" text.
                InvisibleParts invisibleParts = this.GetInvisibleParts();
                string text;
                if ((invisibleParts & InvisibleParts.InputConnections) != 0)
                {
                    if ((invisibleParts & InvisibleParts.OutputConnections) != 0)
                    {
                        text = PropertyResource.GetString("TooltipInvisibleInputConnectionsAndOutputConnections").ToString();
                    }
                    else if ((invisibleParts & InvisibleParts.Outputs) != 0)
                    {
                        text = PropertyResource.GetString("TooltipInvisibleInputConnectionsAndOutputs").ToString();
                    }
                    else
                    {
                        text = PropertyResource.GetString("TooltipInvisibleInputConnections").ToString();
                    }
                }
                else if ((invisibleParts & InvisibleParts.Inputs) != 0)
                {
                    if ((invisibleParts & InvisibleParts.OutputConnections) != 0)
                    {
                        text = PropertyResource.GetString("TooltipInvisibleInputsAndOutputConnections").ToString();
                    }
                    else if ((invisibleParts & InvisibleParts.Outputs) != 0)
                    {
                        text = PropertyResource.GetString("TooltipInvisibleInputsAndOutputs").ToString();
                    }
                    else
                    {
                        text = PropertyResource.GetString("TooltipInvisibleInputs").ToString();
                    }
                }
                else if ((invisibleParts & InvisibleParts.OutputConnections) != 0)
                {
                    text = PropertyResource.GetString("TooltipInvisibleOutputConnections").ToString();
                }
                else if ((invisibleParts & InvisibleParts.Outputs) != 0)
                {
                    text = PropertyResource.GetString("TooltipInvisibleOutputs").ToString();
                }
                else
                {
                    text = String.Empty;
                }

                // The help link is appended only when a text was chosen, so the None case returns
                // an empty string with no link.
                if (text.Length > 0) // add link id
                {
                    text += "\noh-hlp:CTCfcFCP/1037";
                }
                return text;
            }
        }

        /// <summary>
        /// Unlike the tooltip, this lists every set flag in the fixed order Inputs,
        /// InputConnections, Outputs, OutputConnections. Example: Inputs|OutputConnections gives
        /// "InvisibleInputs;InvisibleOutputConnections", and None gives an empty string.
        /// </summary>
        string IWiringEditorLayoutOverride.GetOverrideName()
        {
            InvisibleParts invisibleParts;

            string returnValue = String.Empty;
            string separator = String.Empty;

            invisibleParts = this.GetInvisibleParts();

            if ((invisibleParts & InvisibleParts.Inputs) != 0)
            {
                returnValue = "InvisibleInputs";
                separator = ";";
            }

            if ((invisibleParts & InvisibleParts.InputConnections) != 0)
            {
                // separator only records that a name is already written; the literal ';' is what
                // gets appended.
                if (separator != string.Empty) returnValue += ";";
                returnValue += "InvisibleInputConnections";
                separator = ";";
            }

            if ((invisibleParts & InvisibleParts.Outputs) != 0)
            {
                if (separator != string.Empty) returnValue += ";";
                returnValue += "InvisibleOutputs";
                separator = ";";
            }

            if ((invisibleParts & InvisibleParts.OutputConnections) != 0)
            {
                if (separator != string.Empty) returnValue += ";";
                returnValue += "InvisibleOutputConnections";
                separator = ";";
            }

            return returnValue;
        }

        /// <summary>
        /// Implemented event enabling operations here
        /// </summary>
        protected override void EnableEvent()
        {
        }

        /// <summary>
        /// Implemented event disabling operations here
        /// </summary>
        protected override void DisableEvent()
        {
        }

        private InvisibleParts GetInvisibleParts()
        {
            // The cache is keyed on the service's event cycle, so a change inside one cycle is not
            // seen until the cycle id moves on.
            int cycleId = m_DisplayControlService.EventCycleId;
            if (m_CacheCycleId != cycleId)
            {
                m_CacheCycleId = cycleId;
                m_CachedValue = CalcInvisibleParts();
            }

            return m_CachedValue;
        }

        private InvisibleParts CalcInvisibleParts()
        {

            // A deleted root reports nothing invisible and its relations are not queried.
            if (m_Root.IsDeleted)
            {
                return InvisibleParts.None;
            }

            using (IDomainObjectCollection collection = m_Root.GetLinkedObjects(DomainObjectIds.Common.Relations.Members/*502*/))
            {
                InvisibleParts invisibleParts = InvisibleParts.None;

                if (collection != null)
                {
                    // noInput starts true and latches to false at the first source member. It
                    // never becomes true again, so every later member goes down the output branch
                    // even if it is not a source.
                    bool noInput = true;

                    foreach (IDomainObject child in collection)
                    {
                        noInput = noInput && !ConnectorHelper.IsSource(child);
                        if (noInput)
                        {
                            // it is a single input or input pin
                            if ((invisibleParts & InvisibleParts.InputsAndConnections) != InvisibleParts.InputsAndConnections)
                            {
                                bool inputInvisible;

                                if (HasInvisibleConnections(child, Relations.IOAssignmentsAsSink, out inputInvisible))
                                {
                                    invisibleParts |= InvisibleParts.InputConnections;
                                }
                                if (inputInvisible)
                                {
                                    invisibleParts |= InvisibleParts.Inputs;
                                }
                            }
                        }
                        else
                        {
                            // Both output bits set means nothing more can change: input bits are
                            // only collected before the first source, so the loop can end here.
                            if ((invisibleParts & InvisibleParts.OutputsAndConnections) == InvisibleParts.OutputsAndConnections)
                            {
                                break;
                            }

                            bool outputInvisible;

                            if (HasInvisibleConnections(child, Relations.IOAssignmentsAsSource, out outputInvisible))
                            {
                                invisibleParts |= InvisibleParts.OutputConnections;
                            }

                            if (outputInvisible)
                            {
                                invisibleParts |= InvisibleParts.Outputs;
                            }
                        }
                    }
                }

                return invisibleParts;
            }
        }

        /// <summary>
        /// The out value comes only from this expression's own boolean attribute, and the cast
        /// requires that attribute to hold a bool. The method returns true when this expression is
        /// invisible and has an assignment under assignmentRelationId. It also returns true when
        /// any nested linked object returns true recursively; the nested objects' own invisibility
        /// is discarded.
        /// </summary>
        private static bool HasInvisibleConnections(IDomainObject expression, MicroRelationId assignmentRelationId, out bool invisible)
        {
            invisible = (bool)expression.GetAttribute(14);

            if (invisible)
            {
                var expressionMicroObject = GetMicroObject(expression);
                // An invisible expression counts as an invisible connection only if its micro
                // object has an assignment on the given side: sink for inputs, source for outputs.
                if (expressionMicroObject != null && expressionMicroObject.GetLinkedObject(assignmentRelationId) != null)
                {
                    return true;
                }
            }

            // The recursion returns at the first match; a null collection or no match yields
            // false.
            using (IDomainObjectCollection collection = expression.GetLinkedObjects(505))
            {
                if (collection != null)
                {
                    foreach (IDomainObject child in collection)
                    {
                        bool childInvisible;

                        if (HasInvisibleConnections(child, assignmentRelationId, out childInvisible))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Explicit cast: a domain object that does not implement IDataObjectAccess throws
        /// InvalidCastException.
        /// </summary>
        private static IMicroObject GetMicroObject(IDomainObject domainObject)
        {
            return ((IDataObjectAccess)domainObject).GetMicroObject();
        }
    }
}
