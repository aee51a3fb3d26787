/*
 * Holds the working context and the transaction that automation calls run under, as two
 * replaceable properties. The constructors create fresh context and transaction objects,
 * optionally with given ids. OpenAutomationWorkingContext swaps in a context opened through a data
 * exchange service and reports success as a ResultCode.
 */
using System;
using Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.AutomationInterface.Logic.Private
{
    public class AutomationEnvironment : IAutomationEnvironment
    {
        private IAutomationWorkingContext m_WorkingContext;
        private ITransaction m_Transaction;

        #region IAutomationEnvironment
        public IAutomationWorkingContext WorkingContext
        {
            get { return m_WorkingContext; }
            set { m_WorkingContext = value; }
        }

        public ITransaction Transaction
        {
            get { return m_Transaction; }
            set { m_Transaction = value; }
        }
        #endregion

        public AutomationEnvironment()
        {
            m_WorkingContext = new AutomationWorkingContext();
            m_Transaction = new AutomationTransaction();
        }

        public AutomationEnvironment(int workingContextId, long transactionId)
        {
            m_WorkingContext = new AutomationWorkingContext(workingContextId);
            m_Transaction = new AutomationTransaction(transactionId);
        }

        public ResultCode OpenAutomationWorkingContext(IDataExchangeService dataExchangeService, 
                                                       AutomationObjectReference objIn, 
                                                       AutomationObjectScope scope,
                                                       DataExchangeModel model,
                                                       long filter,
                                                       bool unattended,
                                                       out AutomationObjectSmartPointer objectHandle)
        {
            if (dataExchangeService == null)
            {
                throw new ArgumentNullException("dataExchangeService");
            }
            // The field is overwritten before the check, so on E_FAIL the environment keeps the
            // null or invalid context returned by the service, not the previous one.
            m_WorkingContext = dataExchangeService.OpenAutomationWorkingContextService(objIn, scope, model, filter, unattended, out objectHandle);
            // An id of zero or below counts as failure; for example, a returned context with id 0
            // yields E_FAIL.
            if ((m_WorkingContext == null) || (m_WorkingContext.WorkingContextID <= 0))
            {
                return ResultCode.E_FAIL;
            }
            return ResultCode.S_OK;
        }
    }
}
