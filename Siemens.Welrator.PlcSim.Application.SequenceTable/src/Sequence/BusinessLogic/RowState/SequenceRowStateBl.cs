/*
 * Business logic on a sequence row that keeps a skip flag in a linked "RowState" object and
 * exposes it as IsDisabled. Assigning CoreObject immediately tries to link, creating the RowState
 * inside a command-processor transaction if none exists. The flag's getter and setter retry that
 * linking once when the link is still missing. When linking fails, reads give false and writes are
 * dropped.
 */
using System;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel;
using Annotations=Siemens.Welrator.PlcSim.Common.Annotations;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Action = System.Action;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.RowState
{
    /// <summary>
    /// Marked as used implicitly: the business-logic framework instantiates it, so it has no direct
    /// callers in code.
    /// </summary>
    [Annotations.UsedImplicitlyAttribute]
    internal class SequenceRowStateBlFactory : SimpleBlFactory<RowStateBl>
    {
    }

    public class RowStateBl : IBusinessLogicObject
    {
        public ICoreObject CoreObject
        {
            get { return _CoreObject; }
            // Linking runs as a side effect of assignment, so setting CoreObject on an undeleted
            // row may create and store a RowState object.
            set
            {
                _CoreObject = value;
                LinkObject();
            }
        }

        /// <summary>
        /// Null-safe lookup of this business logic on a core object, keyed by DlcId.
        /// </summary>
        public static RowStateBl GetBl(ICoreObject coreObject)
        {
            if (null == coreObject)
            {
                return null;
            }
            return coreObject.GetBl<RowStateBl>(DlcId);
        }

        private ICoreObject LinkedObject
        {
            get
            {
                return null == CoreObject ? null :
                    CoreObject.GetLinkedObject("RowState");
            }
        }

        /// <summary>
        /// Leaves the model unchanged when there is no core object, the object is deleted, or a
        /// RowState link already exists. Otherwise the RowState is created within a
        /// command-processor transaction, which ties the new object to the row.
        /// </summary>
        public void LinkObject()
        {
            if (null == CoreObject)
            {
                return;
            }
            if (CoreObject.IsDeleted)
            {
                return;
            }
            var cp = CoreObject.GetDlc<ICommandProcessor>();
            var rowState = CoreObject.GetLinkedObject("RowState");
            if (null != rowState)
            {
                return;
            }
            Action action = delegate
                {
                    rowState = Model.RowState.CreateInstance(CoreObject.Context, CoreObject);
                };

            cp.InTransaction(action);
        }

        /// <summary>
        /// Reads the skip flag, making one extra linking attempt if no RowState is linked yet;
        /// false is the default whenever the state object or its attributes cannot be obtained.
        /// </summary>
        private bool GetRowShouldSkipped()
        {
            var coreObject = LinkedObject;
            if (null == coreObject)
            {
                LinkObject();
                coreObject = LinkedObject;
                if (null == coreObject)
                {
                    return false;
                }
            }
            var rowState = coreObject.GetAttributes<IRowState>();
            if (null == rowState)
            {
                return false;
            }
            return rowState.RowShouldSkipped;
        }

        /// <summary>
        /// Mirrors the getter: a value written while no RowState can be linked, or while it has no
        /// IRowState attributes, is discarded without error.
        /// </summary>
        private void SetRowShouldSkipped(bool value)
        {
            var coreObject = LinkedObject;
            if (null == coreObject)
            {
                LinkObject();
                coreObject = LinkedObject;
                if (null == coreObject)
                {
                    return;
                }
            }
            var rowState = coreObject.GetAttributes<IRowState>();
            if (null == rowState)
            {
                return;
            }
            rowState.RowShouldSkipped = value;
        }

        /// <summary>
        /// Nothing is cached here: every read and write goes through the linked RowState's
        /// RowShouldSkipped attribute.
        /// </summary>
        public bool IsDisabled { get { return GetRowShouldSkipped(); } set { SetRowShouldSkipped(value); } }

        #region Fields

        /// <summary>
        /// Key under which this business logic is registered on, and fetched from, a core object.
        /// </summary>
        private const string DlcId = "PlcSim.Sequence.RowStateBl";

        private ICoreObject _CoreObject;

        #endregion
    }
}
