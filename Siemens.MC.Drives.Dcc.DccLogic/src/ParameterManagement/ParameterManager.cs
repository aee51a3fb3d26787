/*
 * Wraps a drive object's DCC parameter manager behind IParameterManager and forwards calls to an
 * implementation created once in the constructor by a factory that the working context's DLC
 * manager loads. Most methods pass their arguments straight through. A few adapt them first: they
 * pack a ParameterDefinition and an actual value into a DccParameterHolder, wrap raw bytes in a
 * CoreBlob, or narrow a list-based change subscription to a single identifier. The readonly
 * implementation field is the only state and is assigned only in the constructor, so all calls on
 * one instance reach the same drive object's manager.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Tools;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement
{
    public class ParameterManager : IParameterManager
    {
        public ParameterManager ( IWorkingContext workingContext, ICoreObject driveObjectCoreObject )
        {
            // Only the working context is checked here; driveObjectCoreObject goes to the factory
            // unchecked.
            ArgumentForSQ.VerifyNotNull(workingContext, "workingContext");

            // The as cast yields null when the loaded service does not implement
            // IDccParameterManagerFactory, and the factory call on the next line then throws a
            // NullReferenceException.
            IDccParameterManagerFactory paramManagerFactory = workingContext.DlcManager.Load(DccBasisDlcServiceIds.s_ParameterManagerFactory) as IDccParameterManagerFactory;
            m_parammanagerImp = paramManagerFactory.CreateDccParameterManager(driveObjectCoreObject);
        }

        public bool IsParameterAlreadyDefined(UInt16 paramNumber)
        {
            return m_parammanagerImp.IsParameterAlreadyDefined(paramNumber);
        }

        public UInt16 GetNextFreeParameterNumber ()
        {
            return m_parammanagerImp.GetNextFreeParameterNumber();
        }

        public bool CanCreateDccParameter (ushort paramNumber)
        {
            return m_parammanagerImp.CanCreateDccParameter(paramNumber);
        }

        public void CreateDccParameter(string chartName, ParameterDefinition parameter, object actualValue, NotificationMode notificationMode = NotificationMode.Immediate)
        {
            // The holder pairs the definition's DccParameter with the current value, so the
            // implementation gets both in one argument.
            DccParameterHolder dccParameterHolder =
                new DccParameterHolder(parameter.DccParameter, actualValue);
            m_parammanagerImp.CreateDccParameter(chartName, dccParameterHolder, notificationMode);
        }

        public void ActualizeParameter(string chartName, ParameterDefinition parameter, object actualValue, NotificationMode notificationMode = NotificationMode.Immediate)
        {
            var dccParameterHolder =
                new DccParameterHolder(parameter.DccParameter, actualValue);
            m_parammanagerImp.ActualizeParameter(chartName, dccParameterHolder, notificationMode);
        }

        public bool CanModifyDccParameter(ParameterDefinition previous, ParameterDefinition parameter)
        {
            // Only the two parameter numbers are passed on, so whether a change is allowed is
            // decided by numbers alone and not by other parts of the definitions.
            return m_parammanagerImp.CanModifyDccParameter(previous.ParameterNumber, parameter.ParameterNumber);
        }

        public void ModifyDccParameter(string chartName, ParameterDefinition previousParameter, ParameterDefinition parameter, object actualValue, NotificationMode notificationMode = NotificationMode.Immediate)
        {
            var dccParameterHolder =
                new DccParameterHolder(parameter.DccParameter, actualValue);
            // The old number identifies the existing parameter, while the holder carries the new
            // definition and value, which may use a different number.
            m_parammanagerImp.ModifyDccParameter(chartName, previousParameter.DccParameter.ParameterNumber, dccParameterHolder, notificationMode);
        }


        public void ModifyDccParameterDescription(string chartName, ParameterDefinition parameter, NotificationMode notificationMode = NotificationMode.Immediate)
        {
            // No value is passed, so only the description of the parameter with this number is
            // changed.
            m_parammanagerImp.ModifyDccParameterDescription(chartName, parameter.ParameterNumber, parameter.DccParameter, notificationMode);
        }

        public void DeleteDccParameter(string chartName, UInt16 dccParameterNumber, NotificationMode notificationMode = NotificationMode.Immediate)
        {
            m_parammanagerImp.DeleteDccParameter(chartName, dccParameterNumber, notificationMode);
        }

        public void WriteDccAcxFiles (string directoryPath)
        {
            // The implementation reports failure as false, and this wrapper turns that into an
            // IOException so callers cannot ignore it.
            if (!m_parammanagerImp.WriteDccAcxFiles(directoryPath))
            {
                throw new System.IO.IOException("Acx files could not be created");
            }
        }

        public Dictionary<string, CoreBlob> GetCompilationResult (ICoreObject dccPartCore)
        {
            return m_parammanagerImp.GetCompilationResult(dccPartCore);
        }

        public void StoreCompilationResultData(string chartName, string dataKey, object data)
        {
            m_parammanagerImp.StoreCompilationResultData(chartName, dataKey, data);
        }

        public void StoreCompilationResultFile(string chartName, string dataKey, byte[] data)
        {
            // Raw bytes are wrapped in a CoreBlob, the type the implementation stores and that
            // GetCompilationResult later returns per key.
            var blob = new CoreBlob(data);
            m_parammanagerImp.StoreCompilationResultFile(chartName, dataKey, blob);
        }

        public void DeleteCompilationResult (string chartName)
        {
            m_parammanagerImp.DeleteCompilationResult(chartName);
        }

        public void ChangeParameterValue(DccBicoAddress bicoAddress, object value)
        {
            m_parammanagerImp.ChangeParameterValue(bicoAddress, value);
        }

        /// <summary>
        /// Unlike the address overload above, this one returns the implementation's success flag.
        /// </summary>
        public bool ChangeParameterValue(DccParameterIdentifier paramId, object value)
        {
            return m_parammanagerImp.ChangeParameterValue(paramId, value);
        }

        public void ChangeArrayParameterValues(ushort parameterNumberArraySize, List<uint> parameterNumberArray)
        {
            m_parammanagerImp.ChangeArrayParameterValues(parameterNumberArraySize, parameterNumberArray);
        }

        public object SubscribeForParameterChange(DccParameterIdentifier paramId,
            Action<DccParameterIdentifier> handleParameterChangeNotification)
        {
            List<DccParameterIdentifier> paramIdentifierList = new List<DccParameterIdentifier>() { paramId };
            // Exactly one identifier is subscribed, so the callback forwards only ids.First() and
            // drops the core object argument. An empty ids list would make First throw
            // InvalidOperationException. The returned object is the token that
            // UnsubscribeFromParameterChange expects.
            return m_parammanagerImp.SubscribeForParameterChange(paramIdentifierList, (coreObject, ids) =>
            {
                handleParameterChangeNotification(ids.First());
            });
        }

        public void UnsubscribeFromParameterChange(object subscription)
        {
            m_parammanagerImp.UnsubscribeForParameterChange(subscription);
        }

        /// <summary>
        /// A reset is done by writing null through the address overload of ChangeParameterValue, so
        /// what null means to the implementation decides what a reset does.
        /// </summary>
        public void ResetParameterValue (DccBicoAddress bicoAddress)
        {
            ((IParameterManager)this).ChangeParameterValue(bicoAddress, null);
        }

        public IDccParameterDescription GetParameterDescription (DccParameterIdentifier parameterIdentifier)
        {
            return m_parammanagerImp.GetParameterDescription(parameterIdentifier);
        }

        public IDccParameter GetParameter(DccParameterIdentifier parameterIdentifier)
        {
            return m_parammanagerImp.GetParameter(parameterIdentifier);
        }

        public void UpdateParameterText(ushort rtgConfigNum, string getTimeSliceCfgParamName)
        {
            m_parammanagerImp.UpdateParameterText(rtgConfigNum, getTimeSliceCfgParamName);
        }

        #region attributes

        /// <summary>
        /// Set once in the constructor, this is the object every public method forwards to.
        /// </summary>
        private readonly IDccParameterManager m_parammanagerImp;

        #endregion
    }
}
