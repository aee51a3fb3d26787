/*
 * Exposes a variable's instance count as an int property. Reads and writes go straight to
 * GetInstanceCount and SetInstanceCount with a null first argument. The CanSetInstanceCount probe
 * decides visibility (NoDetail flag), read-only state (Cluster flag) and validation. While events
 * are enabled the adapter holds the variable's Members collection and raises a change notification
 * whenever that collection changes, so the count is read again.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class PropertyAdapterNumberIOs : PropertyAdapterBase
    {
        private readonly IVariable m_Variable;
        /// <summary>
        /// Live only between EnableEvent and DisableEvent; null otherwise.
        /// </summary>
        private IDomainObjectCollection m_Members;

        public PropertyAdapterNumberIOs(string name, IVariable variable)
            : base(name, typeof(int))
        {
            m_Variable = variable;
        }

        public override object PropertyOwner
        {
            get
            {
                return m_Variable;
            }
        }

        public override void SetValueWithoutCommand(object value)
        {
            IEsResult result;

            // The value must already be a boxed int. ValidateValue converts its input, but this
            // method does not.
            result = m_Variable.SetInstanceCount(null, (int)value);
            if (!result.IsOK)
            {
                throw EsResultHelper.NewSetPropertyException(this.PropertyName, value, this.WorkingContext, result);
            }
        }

        public override object PropertyValue
        {
            get
            {
                return m_Variable.GetInstanceCount(null);
            }
        }

        public override bool Browsable
        {
            get
            {
                //
                // 1108 - Not allowed here/Do not setting count here
                //
                return (m_Variable.CanSetInstanceCount(null, -1).Flags & ResultFlags.NoDetail) == 0;
            }
        }

        public override bool ReadOnly
        {
            get
            {
                // Read-only exactly when the probe reports Cluster.
                if ((m_Variable.CanSetInstanceCount(null, -1).Flags & ResultFlags.Cluster) != 0)
                {
                    return true;
                }

                return false;
            }
        }

        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            IEsResult result;

            // Input that cannot be converted falls back to 0. For example, "abc" is validated as
            // count 0 and gets whatever result CanSetInstanceCount gives for 0.
            inputValue = this.TryConvertValue(inputValue);
            if (!(inputValue is int))
            {
                inputValue = 0;
            }

            result = m_Variable.CanSetInstanceCount(null, (int)inputValue);

            // A Cluster result is accepted with the error info cleared, consistent with ReadOnly,
            // which already blocks editing in that case.
            if ((result.Flags & ResultFlags.Cluster) != 0)
            {
                errorInfo.ErrorState = ErrorState.None;
                errorInfo.ErrorDescription = null;
                return true;
            }

            EsResultHelper.FillErrorInfo(this.WorkingContext, result, errorInfo);

            return result.IsOK;
        }

        protected override MultiLanguageString GetUndoText(object value)
        {
            MultiLanguageString mls;

            // The undo text is built from the variable's name and the new value's text, so value
            // must not be null.
            mls = new MultiLanguageString("UndoNumberIO", typeof(PropertyResource), new object[] { m_Variable.Name, value.ToString() });

            return mls;
        }

        protected override void EnableEvent()
        {
            // The collection is opened as an iterate list and is unsubscribed and disposed in
            // DisableEvent, so the two calls must come in pairs.
            m_Members = m_Variable.GetLinkedObjects(
                DomainObjectIds.Common.Relations.Members,
                (DomainCollectionParams)DomainCollectionKind.IterateList);

            m_Members.CollectionChangedEvent += Members_CollectionChangedEvent;
        }

        protected override void DisableEvent()
        {
            if (m_Members != null)
            {
                m_Members.CollectionChangedEvent -= Members_CollectionChangedEvent;
                m_Members.Dispose();
                m_Members = null;
            }
        }

        private void Members_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // Any member addition or removal re-notifies, passing false.
            OnPropertyChanged(false);
        }
    }
}
