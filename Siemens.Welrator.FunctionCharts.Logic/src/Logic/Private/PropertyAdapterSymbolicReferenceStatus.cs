using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    ///     Provides access to the assignment of a symbolic reference.
    /// </summary>
    internal sealed class PropertyAdapterSymbolicReferenceStatus : PropertyAdapterBase
    {
        /// <summary>
        /// NotFound means resolution cannot be attempted. The other three values count how many
        /// resolution details succeeded.
        /// </summary>
        private enum Status
        {
            NotFound,
            NoneOk,
            SomeOk,
            AllOk
        }

        /// <summary>
        ///     ctor
        /// </summary>
        public PropertyAdapterSymbolicReferenceStatus(string name, ISymbolicReference symbolicReference) : base(name, typeof(string))
        {
            m_SymbolicReference = symbolicReference;
        }

        /// <summary>
        ///     Gets PropertyOwner
        /// </summary>
        public override object PropertyOwner
        {
            get { return m_SymbolicReference; }
        }

        /// <summary>
        ///     Gets PropertyValue
        /// </summary>
        public override object PropertyValue
        {
            get { return GetStatusText().ToString(); }
        }

        /// <summary>
        ///     Validates whether the new value is valid.
        /// </summary>
        /// <param name="inputValue">
        ///     The new value.
        /// </param>
        /// <param name="typeContext">
        ///     ITypeDescriptorContext instance that provides the information about the caller's context for the data binding.
        /// </param>
        /// <param name="cultureInfo">
        ///     A culture that is used by the data binding.
        /// </param>
        /// <param name="errorInfo">
        ///     The error that was catched during the validation process.
        /// </param>
        /// <returns>
        ///     Returns true, if the value is valid;
        ///     otherwise, returns false.
        /// </returns>
        public override bool ValidateValue(object inputValue,
                                           ITypeDescriptorContext typeContext,
                                           CultureInfo cultureInfo,
                                           IErrorInfo errorInfo)
        {
            // Only the error state is reported. False is returned in every case, so no value is
            // ever accepted as an edit.
            switch(GetStatus())
            {
            case Status.NotFound:
                errorInfo.ErrorState = ErrorState.Error;
                break;
            case Status.NoneOk:
            case Status.SomeOk:
                errorInfo.ErrorState = ErrorState.Warning;
                break;
            case Status.AllOk:
                errorInfo.ErrorState = ErrorState.Ok;
                break;
            }
            return false;
        }

        /// <summary>
        ///     Enables event handling.
        /// </summary>
        protected override void EnableEvent()
        {
            m_Assignments = ((IDomainObject)m_SymbolicReference).GetLinkedObjects(DomainObjectIds.SymbolicReference.Relations.IOAssignmentsAsSource, DomainCollectionKind.ByAssociatedObjectLink);
            m_Assignments.CollectionChangedEvent += Assignments_CollectionChangedEvent;
        }

        /// <summary>
        ///     Disables event handling.
        /// </summary>
        protected override void DisableEvent()
        {
            m_Assignments.Dispose();
            m_Assignments = null;
        }

        private Status GetStatus()
        {
            // The status is recomputed on every call; nothing is cached.
            IEsResult<IList<SymbolicReferenceResolution>> canTryResolve = m_SymbolicReference.CanTryResolve();
            if(!canTryResolve.IsOK)
            {
                return Status.NotFound;
            }
            // Example: results [ok, failed] give SomeOk, [failed, failed] give NoneOk, and an
            // empty list gives AllOk, since no detail fails.
            if(canTryResolve.ReturnValue.Any(detail => !detail.Result.IsOK))
            {
                if(!canTryResolve.ReturnValue.Any(detail => detail.Result.IsOK))
                {
                    return Status.NoneOk;
                }
                return Status.SomeOk;
            }
            return Status.AllOk;
        }

        private MultiLanguageString GetStatusText()
        {
            switch(GetStatus())
            {
            case Status.NoneOk:
                return PropertyResource.GetString("SymbolicReferenceStatus_NoneOk");
            case Status.SomeOk:
                return PropertyResource.GetString("SymbolicReferenceStatus_SomeOk");
            case Status.AllOk:
                return PropertyResource.GetString("SymbolicReferenceStatus_AllOk");
            // Covers NotFound.
            default:
                return PropertyResource.GetString("SymbolicReferenceStatus_NotFound");
            }
        }

        /// <summary>
        ///     Is called if the linked assignments collection has been changed
        /// </summary>
        private void Assignments_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
        {
            // A changed assignment can change the resolution status, so the value is refreshed.
            OnPropertyChanged(true);
        }

        private readonly ISymbolicReference m_SymbolicReference; // the symbolic reference

        private IDomainObjectCollection m_Assignments;       // linked assignments collection
    }
}
