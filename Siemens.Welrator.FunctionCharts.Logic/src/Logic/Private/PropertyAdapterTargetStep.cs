using Siemens.Welrator.ES.ErrorHandling;
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// property container for target step properties. Provides access to the jump's target step.
    /// </summary>
    internal sealed class PropertyAdapterTargetStep : PropertyAdapterBase
    {
        /// <summary>
        /// Offers the step names of the jump's sequence as a fixed choice list.
        /// </summary>
        private sealed class Converter : StringConverter
        {
            public Converter(PropertyAdapterTargetStep adapter)
            {
                m_Adapter = adapter;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                // Exclusive, so only listed names can be chosen.
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                List<string> steps = new List<string>();
                // The empty entry lets the user clear the target; SetValueWithoutCommand maps an
                // empty name to no target step.
                steps.Add(string.Empty);
                m_Adapter.VisitSteps(step =>
                {
                    // Steps of kind SelectionEnd are never offered, and children of a step are not
                    // searched.
                    if((StepKind)step.GetAttribute(DomainObjectIds.Step.Attributes.StepKind) != StepKind.SelectionEnd)
                    {
                        steps.Add(step.Name);
                    }
                    return SearchMode.IgnoreChildren;
                });
                // The empty entry always sorts first. Duplicate names are kept as they are.
                steps.Sort(StringComparer.OrdinalIgnoreCase);
                return new StandardValuesCollection(steps);
            }

            private readonly PropertyAdapterTargetStep m_Adapter;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">the name of the property</param>
        /// <param name="jump">the jump to edit</param>
        public PropertyAdapterTargetStep(string name, IJump jump) : base(name, typeof(string))
        {
            m_Jump = jump;
            m_Converter = new Converter(this);
        }

        /// <summary>
        /// Gets the property owner
        /// </summary>
        public override object PropertyOwner
        {
            get { return m_Jump; }
        }

        /// <summary>
        /// Gets the property value
        /// </summary>
        public override object PropertyValue
        {
            get
            {
                // A jump without a target step shows an empty string.
                IDomainObject targetStep = m_Jump.GetLinkedObject(DomainObjectIds.Jump.Relations.TargetStep);
                if(targetStep == null)
                {
                    return string.Empty;
                }
                return targetStep.Name;
            }
        }

        /// <summary>
        /// Sets the property value
        /// </summary>
        /// <param name="value">the value to assign.</param>
        public override void SetValueWithoutCommand(object value)
        {
            string name = value as string;
            IDomainObject targetStep = null;
            // Null, empty or non-string input, and a name matching no step, all leave targetStep
            // null, so the jump's target is cleared.
            if(string.IsNullOrEmpty(name) == false)
            {
                VisitSteps(step =>
                {
                    // Exact, case-sensitive match; the first matching step in search order wins.
                    if(step.Name == name)
                    {
                        targetStep = step;
                        return SearchMode.AbortSearch;
                    }
                    return SearchMode.IgnoreChildren;
                });
            }

            // assign the resulting step.
            IEsResult result = m_Jump.SetTargetStep(targetStep);
            if(!result.IsOK)
            {
                throw EsResultHelper.NewSetPropertyException(PropertyName, value, WorkingContext, result);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the value of the property can be changed.
        /// </summary>
        public override bool ReadOnly
        {
            // Read-only is decided by whether the target can be cleared, not by checking any
            // particular step.
            get { return !m_Jump.CanSetTargetStep(null).IsOK; }
        }

        /// <summary>
        /// Gets a type converter that can be used to convert between this type and string.
        /// </summary>
        public override TypeConverter TypeConverter
        {
            get { return m_Converter; }
        }

        /// <summary>
        /// Overrides PropertyAdapterBase.EnableEvent().
        /// </summary>
        protected override void EnableEvent()
        {
            // Held only for the change event of the target step link; disposed in DisableEvent.
            m_StepCollection = m_Jump.GetLinkedObjects(DomainObjectIds.Jump.Relations.TargetStep, DomainCollectionKind.ByAssociatedObjectLink);
            m_StepCollection.CollectionChangedEvent += StepCollection_CollectionChangedEvent;
        }

        /// <summary>
        /// Overrides PropertyAdapterBase.DisableEvent().
        /// </summary>
        protected override void DisableEvent()
        {
            // The null check lets DisableEvent run without a prior EnableEvent or run twice.
            if(m_StepCollection != null)
            {
                m_StepCollection.Dispose();
                m_StepCollection = null;
            }
        }

        /// <summary>
        /// Notifies clients that an event for the step collection has been fired.
        /// </summary>
        private void StepCollection_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // Changes arriving for a deleted jump raise no notification.
            if(m_Jump.IsDeleted == false)
            {
                OnPropertyChanged(false);
            }
        }

        /// <summary>
        /// Calls the visitor for each step of the enclosing sequence.
        /// </summary>
        /// <param name="visitor">The actual visitor.</param>
        private void VisitSteps(Func<IDomainObject, SearchMode> visitor)
        {
            // Without an enclosing sequence or a root step the visitor is never called, and the
            // choice list holds only the empty entry.
            IDomainObject seq = m_Jump.FindParent(DomainObjectIds.Sequence.Type, false);
            if(seq != null)
            {
                IDomainObject rootStep = seq.GetLinkedObject(DomainObjectIds.JumpBranch.Relations.Step);
                if(rootStep != null)
                {
                    rootStep.DepthFirstSearch(obj =>
                    {
                        switch(obj.GetObjectType().Id)
                        {
                        case DomainObjectIds.Step.Type:
                            return visitor(obj);
                        // These object types return IgnoreSubtree, unlike the default
                        // IgnoreChildren, so steps below them are never visited.
                        case 52:
                        case 53:
                        case 59:
                        case 60:
                        case 61:
                        case 62:
                            return SearchMode.IgnoreSubtree;
                        default:
                            return SearchMode.IgnoreChildren;
                        }
                    });
                }
            }
        }

        private readonly IJump m_Jump; // jump to edit

        private readonly Converter m_Converter; // TypeConverter offering the step names

        private IDomainObjectCollection m_StepCollection;
    }
}
