/*
 * Derives a block's enabled state for the wiring editor layout from the EN inputs of the element
 * and of its consecutive type-5 ancestors. The constructor walks up the parent chain, collecting
 * one online hybrid-value adapter per EN member found, then adds one for the element's own EN
 * member. PropertyValue folds those adapters into "!", "?" or an empty string, and GetOverrideName
 * maps that result to a layout override name. Change events from any collected adapter are
 * forwarded as this adapter's own change.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Diagnostics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainServices.Read;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterBlockEnabled : PropertyAdapterBase, IWiringEditorLayoutOverride
    {
        private IDomainObject m_Element;
        private List<PropertyAdapterHybridValue> m_Adapters;

        public PropertyAdapterBlockEnabled(string name, IDomainObject element)
            : base(name, typeof(string))
        {
            m_Element = element;
            m_Adapters = new List<PropertyAdapterHybridValue>();

            IDomainObject parent;
            // The walk goes through each parent's representative and stops at the first ancestor
            // that does not match type 5. Ancestors without an EN member add no adapter, so the
            // list can end up empty.
            for (parent = element.GetParent().GetRepresentative(); parent.IsTypeOf(5); parent = parent.GetParent().GetRepresentative())
            {
                IDomainObject symbolicBlock = parent.GetLinkedObject(5501);
                IDomainObject enMember = ConnectorHelper.GetEnMember(symbolicBlock);
                if (enMember != null)
                {
                    PropertyAdapterHybridValue dirChangeAllowed = new PropertyAdapterHybridValue(string.Empty, enMember, OnlineCycleType.ProgramCycle, true, false);
                    m_Adapters.Add(dirChangeAllowed);
                }
            }

            // For a type-5 element, the EN member is looked up on its object linked by 5501, the
            // same link used for the parents; any other element is searched directly.
            IDomainObject symbolicInstance = element.IsTypeOf(5) ? element.GetLinkedObject(5501) : element;
            IDomainObject instanceEnMember = ConnectorHelper.GetEnMember(symbolicInstance);
            if (instanceEnMember != null)
            {
                PropertyAdapterHybridValue dirChangeAllowed = new PropertyAdapterHybridValue(string.Empty, instanceEnMember, OnlineCycleType.ProgramCycle, true, false);
                m_Adapters.Add(dirChangeAllowed);
            }
        }

        public override object PropertyOwner
        {
            get { return m_Element; }
        }

        public override object PropertyValue
        {
            get
            {
                TypeDef boolType = TypeDef.Lookup(IecDataType.dtBOOL);
                bool atLeastOneAdapterIsUnknown = false;
                /* check for adapters:
                   1. One adapter is set to FALSE: => return '!' (we know it is false)
                   2. One adapter is transitional / error: => return '?' (we don't know if it is false)
                   3. All adapters are TRUE => return empty string (this is the default)
                 */
                foreach (PropertyAdapterHybridValue m_Adapter in m_Adapters)
                {
                    // An adapter counts as known only when it has no online error and its string
                    // parses as BOOL; empty text or a failed parse marks the result unknown.
                    string strPropVal = m_Adapter.PropertyValue as string;
                    if (!m_Adapter.OnlineError && !string.IsNullOrEmpty(strPropVal) &&
                        EsResultHelper.IsNotNullAndOK(boolType.ParseValue(strPropVal, null, null, false, out var parseVal)))
                    {
                        //if one check is FALSE => return '!'
                        if (!(bool)parseVal)
                            return "!";
                    }
                    else
                    {
                        atLeastOneAdapterIsUnknown = true;
                    }
                }
                // Because a FALSE returns at once, it wins over unknowns in any position. With
                // adapters TRUE, error, FALSE the loop returns "!" at the third adapter; with
                // TRUE, error it ends here with "?"; with no adapters at all it returns an empty
                // string.
                return atLeastOneAdapterIsUnknown ? "?" : string.Empty;
            }
        }
        public string GetOverrideName()
        {
            // PropertyValue is recomputed from the adapters on every call, so the name follows the
            // current online values.
            switch (PropertyValue as string)
            {
                case "?":
                    return "Unknown";
                case "!":
                    return "Disabled";
                default:
                    return string.Empty;
            }

        }

        protected override void EnableEvent()
        {
            foreach (var m_Adapter in m_Adapters)
            {
                // The same handler is attached to every collected adapter, and DisableEvent
                // detaches it from the same list.
                m_Adapter.PropertyChanged += this.Adapter_PropertyChanged;
            }
        }

        protected override void DisableEvent()
        {
            foreach (var m_Adapter in m_Adapters)
            {
                m_Adapter.PropertyChanged -= this.Adapter_PropertyChanged;
            }
        }

        private void Adapter_PropertyChanged(object sender, Siemens.Automation.Basics.DataBinding.PropertyAdapterUpdateEventArgs e)
        {
            // Any single adapter change can alter the folded result, so a change is raised without
            // checking which adapter fired.
            base.OnPropertyChanged(true);
        }
    }
}
