/*
 * Shows the live value of one online variable as a string property. When events are enabled the
 * adapter registers itself with an online target proxy, unless the cycle type is Inactive. It then
 * receives GoneOnline, GoneOffline and value-update callbacks, which set m_OnlineValue and the
 * error fields and raise change notifications. m_OnlineValue also acts as the online flag: null
 * means offline, and IsOnline and GetOverrideName test for that. Validation never rejects input;
 * it copies the last online error into the error info.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal partial class PropertyAdapterOnlineValue : PropertyAdapterBase, IOnlineValueListener, IWiringEditorLayoutOverride, IOnlineServiceProvider
    {
        private readonly OnlineValueIdentifier m_OnlineValueIdentifier;
        private readonly OnlineCycleType m_CycleType;
        /// <summary>
        /// null while offline, "?" after going online until the first update arrives, then the
        /// latest formatted value.
        /// </summary>
        private string m_OnlineValue;
        private bool m_OnlineError;
        private ErrorState m_ErrorState;
        private string m_ErrorDescription;
        private OnlineTargetProxy m_OnlineProxy;

        /// <summary>
        /// The proxy is optional; when it is null, OnlineProxy resolves it lazily on first use.
        /// </summary>
        public PropertyAdapterOnlineValue(string name, OnlineValueIdentifier onlineValueIdentifier, OnlineCycleType cycleType, Type type, OnlineTargetProxy onlineProxy = null)
            : base(name, typeof(string))
        {
            m_OnlineValueIdentifier = onlineValueIdentifier;
            m_CycleType = cycleType;
            m_OnlineProxy = onlineProxy;
        }

        public override object PropertyOwner
        {
            get
            {
                return this.DomainObject;
            }
        }

        public override object PropertyValue
        {
            get
            {
                // Offline reads as an empty string, never null.
                return m_OnlineValue ?? String.Empty;
            }
        }

        public override object GetService(Type serviceType)
        {
            // Answers IOnlineServiceProvider with this adapter so callers can ask IsOnline.
            if (serviceType == typeof(IOnlineServiceProvider))
            {
                return this;
            }

            return base.GetService(serviceType);
        }

        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            errorInfo.ErrorState = m_ErrorState;
            errorInfo.ErrorDescription = m_ErrorDescription;

            // Always accepts the input; the error info reflects the last online update, not
            // inputValue.
            return true;
        }

        public bool OnlineError
        {
            get
            {
                return m_OnlineError;
            }
        }

        public OnlineValueIdentifier OnlineValueIdentifier
        {
            get
            {
                return m_OnlineValueIdentifier;
            }
        }

        public OnlineCycleType CycleType
        {
            get
            {
                return m_CycleType;
            }
        }

        public string OnlineValue
        {
            get
            {
                return m_OnlineValue;
            }
        }

        public ErrorState ErrorState
        {
            get
            {
                return m_ErrorState;
            }
        }

        public string ErrorDescription
        {
            get
            {
                return m_ErrorDescription;
            }
        }

        /// <summary>
        /// The first access loads the target broker from DomainObject's working context and asks it
        /// for the proxy; later accesses reuse it. If the broker returns null, each access tries
        /// again.
        /// </summary>
        public OnlineTargetProxy OnlineProxy
        {
            get
            {
                if (m_OnlineProxy == null)
                {
                    var broker = TargetBroker.Load(Tools.GetWorkingContext(DomainObject));
                    m_OnlineProxy = broker.GetOnlineTargetProxy(DomainObject);
                }

                return m_OnlineProxy;
            }
        }

        OnlineValueIdentifier IOnlineValueListener.OnlineValueIdentifier
        {
            get
            {
                return m_OnlineValueIdentifier;
            }
        }

        void IOnlineValueListener.GoneOnline()
        {
            // "?" marks online with no value received yet. It is non-null, so IsOnline becomes
            // true at once.
            m_OnlineValue = "?";
            OnPropertyChanged(true);
        }

        void IOnlineValueListener.GoneOffline()
        {
            // Clears the value and all error fields, so IsOnline turns false and a later
            // GoneOnline starts clean.
            m_OnlineValue = null;
            m_OnlineError = false;
            m_ErrorState = ErrorState.None;
            m_ErrorDescription = null;
            OnPropertyChanged(true);
        }

        void IOnlineValueListener.OnOnlineValuesUpdated(IList<IOnlineValueResult> results)
        {
            // Only the last result of a batch is used; an empty batch changes nothing, not even
            // the error state.
            if (results.Count > 0)
            {
                IOnlineValueResult result = results[results.Count - 1];
                string value = result.IecValue ?? String.Empty;
                // The value is formatted before the comparison, so change detection works on the
                // displayed text.
                ValueFormatter.ConvertDisplayValue(DomainObject, true, ref value);
                // The error state is refreshed on every batch, before the comparison. A
                // notification fires when either the error info or the text changed, and the
                // argument says whether the error part changed. Example: same text "5" with a new
                // error description notifies with true; a changed text alone notifies with false.
                bool errorStateChanged = UpdateErrorState(result);

                if (errorStateChanged || (m_OnlineValue != value))
                {
                    m_OnlineValue = value;
                    OnPropertyChanged(errorStateChanged);
                }
            }
        }

        /// <summary>
        /// get the override name
        /// </summary>
        /// <returns>override name</returns>
        public virtual string GetOverrideName()
        {
            if (m_OnlineValue == null)
            {
                return null;
            }

            // Both attributes are compared with true.Equals, so a null or non-bool value counts as
            // false. The active attribute is read only when forcing is enabled. The possible
            // results are null (offline), "Online", "Online;ForcingEnabled" and
            // "Online;ForcingActive".
            object forcingEnabled = this.DomainObject.GetAttribute(15001);
            if (true.Equals(forcingEnabled))
            {
                object forcingActive = this.DomainObject.GetAttribute(15002);
                if (!true.Equals(forcingActive))
                {
                    return "Online;ForcingEnabled";
                }

                return "Online;ForcingActive";
            }

            return "Online";
        }

        bool IOnlineServiceProvider.IsOnline(ITypeDescriptorContext typdeDescriptorContext)
        {
            return (m_OnlineValue != null);
        }

        protected override void EnableEvent()
        {
            // An Inactive cycle never registers, so such an adapter gets no callbacks and its
            // value stays null.
            if (m_CycleType != OnlineCycleType.Inactive)
            {
                // The null-conditional call skips registration when no proxy can be obtained.
                this.OnlineProxy?.AddListener(m_CycleType, this);
            }
        }

        protected override void DisableEvent()
        {
            if (m_CycleType != OnlineCycleType.Inactive)
            {
                // Must use the same cycle type as EnableEvent so the listener is removed from the
                // list it was added to.
                this.OnlineProxy?.RemoveListener(m_CycleType, this);
            }
        }

        private bool UpdateErrorState(IEsResult result)
        {
            // m_OnlineError is true only for a non-null, failed result. The change test compares
            // both the error state and the description.
            m_OnlineError = (result != null) && !result.IsOK;
            var errorInfo = new ErrorInfo();
            EsResultHelper.FillErrorInfo(WorkingContext, result, errorInfo);

            if ((m_ErrorState == errorInfo.ErrorState) && (m_ErrorDescription == errorInfo.ErrorDescription))
            {
                return false;
            }

            m_ErrorState = errorInfo.ErrorState;
            m_ErrorDescription = errorInfo.ErrorDescription;

            return true;
        }

    }
}
