/*
 * Hook that resets a row's modify value when the bit width in its address attribute set changes.
 * OnObjectChanged keeps only IAddress.BitWidth changes and compares the old width with the current
 * one. When they differ, it replaces the modify value with zero bytes sized to the new width. The
 * batch overload passes each change through in order. The factory creates no business logic
 * objects.
 */
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.Common.Annotations;

namespace Siemens.Welrator.PlcSim.SimTable.BusinessLogic
{
    [UsedImplicitly]
    internal class ValueResetter : IBusinessLogicObjectFactory, IObjectChangedHook
    {
        public IBusinessLogicObject CreateBusinessLogicObject(ICoreObject coreObject, int serviceCookie)
        {
            return null;
        }

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            return true;
        }

        public void PostAttach()
        {
        }

        public void PreDetach()
        {
        }

        public void Detach()
        {
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        public PreDetachResults CanUnload => PreDetachResults.PreDetachOK;

        public string ClassName => GetType().FullName;

        public IWorkingContext WorkingContext { get; private set; }

        public void OnObjectChanged(ICoreObject changedObject, ObjectChangedEventArgs change)
        {
            // Only the BitWidth attribute of the IAddress set matters; all other changes are
            // ignored.
            if (change.AttributeSet.Name != nameof(IAddress) || change.Attribute != nameof(IAddress.BitWidth))
            {
                return;
            }

            // The old value is unboxed as long, so any other boxed type would throw here.
            var oldBitWidth = (long)change.OldValue;

            var address = changedObject.GetAttributeSet<IAddress>();
            // No reset when the width ends where it started.
            if (oldBitWidth == address.BitWidth)
            {
                return;
            }

            var modify = changedObject.GetAttributeSet<IModify>();
            // Width divided by 8, at least 1: 32 bits gives 4 bytes, 1 bit gives 1, and 12 bits
            // gives 1 because integer division drops the remainder.
            var byteCount = (int)System.Math.Max(address.BitWidth / 8, 1);

            modify.Value = new CoreBlob(Enumerable.Repeat((byte)0, byteCount).ToArray());
            // Any rejected input text is cleared together with the value.
            modify.InvalidInput = "";
        }

        public void OnObjectChanged(ICoreObject changedObject, ObjectChangedEventArgs[] changes)
        {
            foreach (var change in changes)
            {
                OnObjectChanged(changedObject, change);
            }
        }

        public object GetService(System.Type serviceType)
        {
            // Returns itself for any service type it implements, such as IObjectChangedHook, and
            // null otherwise.
            if (serviceType.IsInstanceOfType(this))
            {
                return this;
            }

            return null;
        }
    }
}
