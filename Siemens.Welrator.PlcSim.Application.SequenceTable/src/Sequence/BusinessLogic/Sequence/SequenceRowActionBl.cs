/*
 * Business logic on a sequence row that stores the row's ActionType in a linked "RowActionType"
 * object. If that object is missing, it is created on demand inside a command-processor
 * transaction. Get and set go through that object, falling back to Set_to_Value on reads that
 * cannot reach it. GetPropertyAdapter wraps its Action property in an AdapterWrapper with an enum
 * converter for data binding and caches it. The overloads taking an IWorkingContext load the
 * command processor by its type name and then delegate.
 */
using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.PlcSim.BusinessLogic;
using Siemens.Welrator.PlcSim.BL.Common.PropertyAdapters;
using Siemens.Welrator.PlcSim.Common;
using Siemens.Welrator.PlcSim.BL.ObjectModel;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService;
using Siemens.Welrator.PlcSim.Sequence.Model;
using Siemens.Welrator.PlcSim.Sequence.TypeConverters;
using Annotations=Siemens.Welrator.PlcSim.Common.Annotations;
using Action = System.Action;

namespace Siemens.Welrator.PlcSim.Sequence.BusinessLogic.Sequence
{
    [Annotations.UsedImplicitlyAttribute]
    internal class SequenceRowActionBlFactory : SimpleBlFactory<SequenceRowActionBl>
    {

    }

    internal class SequenceRowActionBl : IBusinessLogicObject
    {
        /// <summary>
        /// Key used by GetBl to fetch this business logic from a row's core object.
        /// </summary>
        public const string DlcId = "PlcSim.Sequence.RowActionType";

        private AdapterWrapper Adapter;

        private ICoreObject _CoreObject;
        
        public ICoreObject CoreObject { get { return _CoreObject; } 
            set
            {
               _CoreObject = value; 
            }
        }

        public static SequenceRowActionBl GetBl(ICoreObject coreObject)
        {
            if (null == coreObject)
            {
                return null;
            }
            return coreObject.GetBl<SequenceRowActionBl>(DlcId);
        }

        /// <summary>
        /// Writes the action type into the linked object, creating that object first if needed.
        /// Deleted rows, a missing command processor or a failed creation leave the value unwritten
        /// without error.
        /// </summary>
        public void SetActionType(ActionType actionType)
        {
            if (CoreObject.IsDeleted)
            {
                return;
            }
            var cp = CoreObject.GetDlc<ICommandProcessor>();
            if (null == cp)
            {
                return;
            }
            var rowAction = GetRowActionCoreObject(cp);
            if (null == rowAction)
            {
                return;
            }
            var rowActionType = rowAction.GetAttributes<IRowActionType>();
            rowActionType.Action = actionType;
        }

        /// <summary>
        /// Every path that cannot reach the linked object returns Set_to_Value, so callers always
        /// get a value, never an exception from these checks.
        /// </summary>
        public ActionType GetActionType()
        {
            if (CoreObject.IsDeleted)
            {
                return ActionType.Set_to_Value;
            }
            var cp = CoreObject.GetDlc<ICommandProcessor>();
            if (null == cp)
            {
                return ActionType.Set_to_Value;
            }
            var rowAction = GetRowActionCoreObject(cp);
            if (null == rowAction)
            {
                return ActionType.Set_to_Value;
            }
            var rowActionType = rowAction.GetAttributes<IRowActionType>();
            return rowActionType.Action;
        }


        /// <summary>
        /// Obtains the command processor from the working context's DLC manager by its full type
        /// name, then uses the same get-or-create path as the other overload.
        /// </summary>
        public ICoreObject GetRowActionCoreObject(IWorkingContext workingContext)
        {
            var cp = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            return GetRowActionCoreObject(cp);
        }

        /// <summary>
        /// Returns the existing link if present; otherwise the lambda assigns the captured
        /// rowAction inside the transaction, and that captured value is returned afterwards.
        /// </summary>
        private ICoreObject GetRowActionCoreObject(ICommandProcessor cp)
        {
            var rowAction = CoreObject.GetLinkedObject("RowActionType");
            if (null != rowAction)
            {
                return rowAction;
            }
            Action action = () =>
            {
                rowAction = RowActionType.CreateInstance(CoreObject.Context, CoreObject);
            };
            cp.InTransaction(action);
            return rowAction;
        }

        /// <summary>
        /// The cached adapter is returned before the command processor is loaded, so only the first
        /// call loads it.
        /// </summary>
        public IPropertyAdapter GetPropertyAdapter(IWorkingContext workingContext)
        {
            if (null != Adapter)
            {
                return Adapter;
            }
            var cp = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            return GetPropertyAdapter(cp);
        }

        /// <summary>
        /// Binds to the property path of IRowActionType's full name plus ".Action" on the linked
        /// object's property container. The EnumConverter translates between ActionType values and
        /// their names. The first adapter built is kept for this object's lifetime, together with
        /// the command processor passed in that first call.
        /// </summary>
        public IPropertyAdapter GetPropertyAdapter(ICommandProcessor cp)
        {
            if (null != Adapter)
            {
                return Adapter;
            }

            var container = (IPropertyContainer)GetRowActionCoreObject(cp).GetCoreService(typeof (IPropertyContainer));
            Adapter = new AdapterWrapper(typeof (IRowActionType).FullName + ".Action", container, cp)
                          {TypeConverter = new EnumConverter(typeof (ActionType))};
            return Adapter;
        }
    }
}
