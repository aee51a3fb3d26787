/*
 * Implements the row-status contract by reading and writing the IsRowInvalid flag on the
 * SequenceGridRow logic attached to a row core object. On the IDlc side, Attach only records the
 * working context, and the other hooks do nothing. Clone returns null, unloading always answers
 * Detach, and ClassName is the runtime type name.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcSim.Application.SequenceTable.DomainGrid;
using Siemens.Welrator.PlcSim.BusinessLogic.SequenceEngine._Interfaces;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.DomainGrid
{
    public class RowStatusInvestigator : IRowStatus, IDlc
    {
        public static string DlcId = "PlcSim.Sequence.RowStatusInvestigator"; 

        #region IRowStatus
        /// <summary>
        /// Each row-status call dereferences the GetBl result directly, so the row must carry
        /// SequenceGridRow logic.
        /// </summary>
        public bool IsInvalid(ICoreObject row) 
        {
            return SequenceGridRow.GetBl(row).IsRowInvalid;
        }

        public void MarkInvalid(ICoreObject row) 
        {
            SequenceGridRow.GetBl(row).IsRowInvalid = true;
        }

        public void MarkValid(ICoreObject row) 
        {
            SequenceGridRow.GetBl(row).IsRowInvalid = false;
        }
        #endregion

        #region IDlc

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            // The context is exposed through WorkingContext, and Detach does not clear it.
            this.WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
        }

        void IDlc.PreDetach()
        {
        }

        void IDlc.Detach()
        {
        }

        IDlc IDlc.Clone(IWorkingContext workingContext)
        {
            return null;
        }

        PreDetachResults IDlc.CanUnload
        {
            get
            {
                return PreDetachResults.Detach;
            }
        }

        string IDlc.ClassName
        {
            get
            {
                return GetType().ToString();
            }
        }

        public IWorkingContext WorkingContext { get; private set; }
        #endregion
    }
}
