using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.ParameterManagement;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using Siemens.Welrator.ES.Interfaces;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing
{
    /// <summary>
    /// domain object browsable represent a RuntimeGroup domain object and ist propertypath
    /// </summary>
    internal class RuntimeGroupBrowsable : DomainObjectBrowsable
    {
        #region private members

        /// <summary>
        /// The cached description and the number/index tuple it was fetched for. The description is
        /// fetched again whenever the tuple changes.
        /// </summary>
        private IDccParameterDescription m_AssignedTimeSliceCfgParamDesc;
        private Tuple<int, int> m_TimeSliceCfgParamNum;

        #endregion private members

        #region constructor

        /// <summary>
        /// constructor for Runtime Group browsable
        /// </summary>
        /// <param name="environment">contains all information for the switching to online operation </param>
        /// <param name="runtimeGroup">domain object for runtime group browsable</param>
        public RuntimeGroupBrowsable(BrowsableGridEnvironment environment, IDomainObject runtimeGroup)
            : base(environment, runtimeGroup)
        {
        }
        #endregion constructor

        #region public methods
        /// <summary>
        /// get the Full Runtime Group Parameter Name from Parameter Manager
        /// for example: r17015 Actual value time slice runtime group 1, Sampling type Position detection R15015
        /// </summary>
        /// <returns> Full Runtime Group Parameter Name</returns>
        internal string GetFullRuntimeGroupParameterName()
        {
            IDccParameterDescription timeSliceCfgParamDesc = GetAssignedTimeSliceConfigParameterDescription();
            if (timeSliceCfgParamDesc == null)
            {
                return string.Empty;
            }

            ParameterManager paramManager = GetParameterManager();
            if (paramManager == null)
            {
                return string.Empty;
            }

            // The same parameter number is read with the extended-constant header to get the
            // group's description text; a missing description gives empty text. For example, with
            // Name "N", extended description "A" and config description "C", the result is "N A,
            // C".
            var rtgParameterIdentifier = new DccParameterIdentifier(timeSliceCfgParamDesc.DccParameterIdentifier.ParameterNumber,
                DccParameterIdentifier.HeaderType.ExtendedConstant);
            IDccParameterDescription rtgParameterDescription = paramManager.GetParameterDescription(rtgParameterIdentifier);
            string rtgParameterDescriptionText = rtgParameterDescription?.ParameterDescription ?? string.Empty;

            return timeSliceCfgParamDesc.Name + " " + rtgParameterDescriptionText + ", " + timeSliceCfgParamDesc.ParameterDescription;
        }
        /// <summary>
        /// Change Time slice of online target with new value
        /// </summary>
        /// <param name="timeSliceId">new slice id</param>
        /// <returns>error information if writing failed, otherwise null</returns>
        internal IErrorInfo ChangeTimeSlice(short timeSliceId)
        {
            ParameterManager paramManager = GetParameterManager();
            IDccParameterDescription timeSliceCfgParamDesc = GetAssignedTimeSliceConfigParameterDescription();

            // Without a manager or an assigned parameter, nothing is written and null is returned.
            if (paramManager == null || timeSliceCfgParamDesc == null)
            {
                return null;
            }

            // The value is written with the standard header, keeping the number and index of the
            // assigned parameter.
            if (!paramManager.ChangeParameterValue(new DccParameterIdentifier(timeSliceCfgParamDesc.DccParameterIdentifier.ParameterNumber,
                                                                              timeSliceCfgParamDesc.DccParameterIdentifier.ParameterIndex,
                                                                              DccParameterIdentifier.HeaderType.Standard),
                                                                              timeSliceId))
            {
                return new RolloutInfo
                {
                    ErrorDescription = Resources.ErrorInfo_OnlineValueCannotBeWritten,
                    ErrorState = ErrorState.Error               
            };
            }

            return null;
        }

        /// <summary>
        /// Delivers the online value of the config parameter, if the parameter was modified by the user the modified value will be delivered
        /// </summary>
        /// <returns>current time slice id of the targetchart, if the drives is offline or the value is not available a default value of '0' is returns</returns>
        internal int GetAssignedTimeSliceId()
        {
            IDccParameter timeSlice = GetAssignedTimeSliceConfigParameter();
            if (timeSlice == null)
            {
                return 0;
            }

            return Convert.ToInt32(timeSlice.Value);
        }

        /// <summary>
        /// Gets the parameter description of the time slice config parameter assigned to the runtime group
        /// </summary>
        /// <returns>delivers the parameter description of the assigned config parameter if existing</returns>
        internal IDccParameterDescription GetAssignedTimeSliceConfigParameterDescription()
        {
            // A deleted group is answered with null before its chart is accessed.
            if (IsDeleted)
            {
                return null;
            }

            Tuple<int, int> idx = ActualAssignedSinamicsTsgCfgParamNum();


            // Parameter number 0 means that no time slice parameter is assigned.
            if (idx.Item1 == 0)
            {
                return null;
            }

            // The description is reused until the assigned number or index changes. A null result
            // is fetched again on the next call, because the null check repeats it.
            if (m_AssignedTimeSliceCfgParamDesc == null || HasAssignedTimeSliceCfgParamChanged(idx))
            {
                // The tuple is stored before the lookup so that later calls compare against the
                // number just used.
                m_TimeSliceCfgParamNum = idx;
                var timeSliceCfgParamId = GetAssignedTimeSliceConfigParameterId();
                ParameterManager paramManager = GetParameterManager();
                m_AssignedTimeSliceCfgParamDesc = paramManager?.GetParameterDescription(timeSliceCfgParamId);
            }

            return m_AssignedTimeSliceCfgParamDesc;
        }
        /// <summary>
        /// gets the DccParameter Identifier of the assigned runtime group object stored in the browsable runtime group object
        /// </summary>
        /// <returns> delivers the DccParameterIdentifier of the referenced runtime group </returns>
        internal DccParameterIdentifier GetAssignedTimeSliceConfigParameterId()
        {
            Tuple<int, int> paramNum = ActualAssignedSinamicsTsgCfgParamNum();

            // Number and index are cast to ushort, so both are expected to lie in 0..65535. Unlike
            // the description lookup, this method does not check IsDeleted.
            return new DccParameterIdentifier((ushort)paramNum.Item1,
                                              (ushort)paramNum.Item2,
                                              DccParameterIdentifier.HeaderType.Standard);
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// get the assigned parameter number for time slice range(2000-4000) of runtime group object
        /// </summary>
        /// <returns> parameter number for time slice range</returns>
        private Tuple<int, int> ActualAssignedSinamicsTsgCfgParamNum()
        {
            // The number is taken from the runtime group this browsable represents.
            var runtimeGroup = new URuntimeGroup(DomainObject);
            return runtimeGroup.AssignedSinamicsTsgCfgParamNum;
        }

        /// <summary>
        /// Get ParameterManager from onlineobject
        /// </summary>
        /// <returns> Parameter Manager</returns>
        private ParameterManager GetParameterManager()
        {
            var targetObject = m_Environment.ActualCoreObject;
            // A new manager is created on every call. It is bound to the online object when one
            // exists, otherwise to the offline object.
            return new ParameterManager(m_Environment.WorkingContext, targetObject);
        }

        /// <summary>
        /// Get current time slice config parameter of runtime group object
        /// </summary>
        /// <returns>currnet time slice parameter</returns>
        private IDccParameter GetAssignedTimeSliceConfigParameter()
        {
            if (IsDeleted)
            {
                return null;
            }

            ParameterManager paramManager = GetParameterManager();
            DccParameterIdentifier paramIdentifier = GetAssignedTimeSliceConfigParameterId();

            return paramManager?.GetParameter(paramIdentifier);
        }

        /// <summary>
        /// get change flag of time slice parameter number
        /// </summary>
        /// <param name="timeSliceParamNum"> current time slice parameter</param>
        /// <returns> return true if the parameter numbers differ </returns>
        private bool HasAssignedTimeSliceCfgParamChanged(Tuple<int, int> timeSliceParamNum)
        {
            // If either tuple is missing, it counts as changed, which forces a fresh lookup.
            if (m_TimeSliceCfgParamNum == null || timeSliceParamNum == null)
            {
                return true;
            }

            if (m_TimeSliceCfgParamNum.Item1 != timeSliceParamNum.Item1)
            {
                return true;
            }

            if (m_TimeSliceCfgParamNum.Item2 != timeSliceParamNum.Item2)
            {
                return true;
            }

            return false;
        }
        #endregion private methods
    }
}
