/*
 * Wraps a hardware core object that passes the control-unit check, and reaches from it to its
 * parent device, its DCB block type container and its node type id. The node type id is read
 * through a device description service loaded from a DLC, and 0 is the result at each step that
 * finds nothing. The value 88 is what IsSinamicsIntegratedForWelratorDc tests for. Equality,
 * hashing and the == and != operators all go through the wrapped core object, so two wrappers of
 * the same object are equal.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.CoreObjectHelpers;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic
{
    /// <summary>
    /// Wrapper for multiple types of MainNonProgrammableTargets
    /// e.g. currently supported is DriveObject which links to ControlUnit CoreObject and IntegratedSinamicsForWelratorDc which links to DeviceItem.
    /// </summary>
    internal class UMainNonProgramableTarget : IEquatable<UMainNonProgramableTarget?>
    {
        /// <summary>
        /// Name of the device description attribute that holds the node type id as a string.
        /// </summary>
        private const string s_NodeTypeId = "MC_NodeIdType";
        public ICoreObject CoreObject => m_Target;

        public string Name => (m_Target.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes)?.Name;

        public ICoreObject DcbBlockContainer => m_Target.GetLinkedObject(DcbBlockTypeContainerData.InRelations.DoPart2DcbBlockTypeContainer);

        public bool IsDeleted => m_Target.IsDeleted;

        public bool IsDeleting => m_Target.IsDeleting;

        public UMainNonProgramableTarget(ICoreObject driveObjectHardwareObject)
        {
            // IsSinamics also returns false for null, so a null argument gets the same
            // ArgumentException as an object of the wrong type; the message is formatted with
            // DccConstants.DccCultureInfo.
            if (!IsSinamics(driveObjectHardwareObject))
            {
                throw new ArgumentException(string.Format(
                        DccConstants.DccCultureInfo,
                        "ICoreObject must be {0}, but was {1}!",
                        ControlUnitCoreObjHelper.FullName(false), 
                        driveObjectHardwareObject));
            }

            m_Target = driveObjectHardwareObject;
        }

        /// <summary>
        /// function to get if the passed driveObjectHardwareObject is of Type Sinamics (has controlunit functionality/object data) 
        /// As CUCoreObjHlpr does not handle null we use this as wrapper
        /// </summary>
        /// <param name="driveObjectHardwareObject"></param>
        /// <returns></returns>
        public static bool IsSinamics(ICoreObject driveObjectHardwareObject)
        {
            // Checks for null before calling the helper, so callers can pass objects they have not
            // checked.
            return driveObjectHardwareObject == null ? false : ControlUnitCoreObjHelper.IsControlUnit(driveObjectHardwareObject);
        }

        public bool IsSinamicsIntegratedForWelratorDc(IWorkingContext workingContext)
        {
            // Any lookup failure yields 0, so this returns false rather than throwing when the
            // node type cannot be read.
            return GetNodeTypeId(workingContext, m_Target) == 88;
        }

        /// <summary>
        /// get NodeTypeId which represents the node type 88 => IntegratedSinamicsForWelratorDC,
        /// If sth. failes 0 will be returned
        /// </summary>
        /// <returns></returns>
        public static ushort GetNodeTypeId(IWorkingContext workingContext, ICoreObject anyCoreObj)
        {
            // 0 is the result on every failure path: no main non-programmable target is found for
            // anyCoreObj, the DLC is not loaded, or the attribute is empty.
            ushort nodeTypeId = 0;
            // anyCoreObj need not be the target itself; the main target is located first, and the
            // attribute is read from that target.
            ICoreObject mainNonProgrammableTarget = DccDeviceNavigation.GetMainNonProgrammableTargetData(anyCoreObj);
            if (mainNonProgrammableTarget == null)
            {
                return nodeTypeId;
            }

            IDlc dlc = workingContext.DlcManager.Load(DccBasisDlcServiceIds.s_DccSdrServiceAccessorDlc);
            if (dlc == null)
            {
                return nodeTypeId;
            }

            var deviceDescription = dlc.GetService<IDccSdrServiceAccessor>().GetService<IDccDeviceDescription>();
            string nodeTypeIdString = deviceDescription.GetMddAttribute(mainNonProgrammableTarget, s_NodeTypeId);
            if (string.IsNullOrEmpty(nodeTypeIdString))
            {
                return nodeTypeId;
            }

            // Example: the string "88" converts to 88, which IsSinamicsIntegratedForWelratorDc
            // accepts. Whatever SafeGenericConvert gives for other text is returned unchanged.
            nodeTypeId = ValueConverter.SafeGenericConvert<ushort>(nodeTypeIdString);
            return nodeTypeId;
        }

        /// <summary>
        /// The device which contains this target, i.e. its parent.
        /// </summary>
        public UDevice GetDevice()
        {
            // A new UDevice is built from the target's parent on each call.
            return new UDevice(m_Target.GetParent());
        }

        public ICoreObject GetOrCreateDcbBlockContainer()
        {
            // Reuses the linked container when one exists, and creates one in the target's context
            // only when none is linked.
            ICoreObject contaimment = DcbBlockContainer;
            if (contaimment == null)
            {
                contaimment = DcbBlockTypeContainerData.CreateInstance(m_Target.Context, m_Target);
            }

            return contaimment;
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }

            if (other is not UMainNonProgramableTarget otherTarget)
            {
                return false;
            }

            // Delegates to the typed overload so that both paths share one comparison.
            return Equals(otherTarget);
        }

        public bool Equals(UMainNonProgramableTarget other)
        {
            if (other == null)
            {
                return false;
            }

            // The identity of the wrapped core object decides equality; Name and other attributes
            // are not compared.
            return m_Target == other.m_Target;
        }

        public override int GetHashCode()
        {
            int hashCode = -1642215416;
            hashCode += EqualityComparer<ICoreObject>.Default.GetHashCode(m_Target);
            return hashCode;
        }

        public static bool operator ==(UMainNonProgramableTarget target1, UMainNonProgramableTarget target2)
        {
            // EqualityComparer handles null on either side before the typed Equals is called: two
            // nulls are equal, and a single null is unequal.
            return EqualityComparer<UMainNonProgramableTarget?>.Default.Equals(target1, target2);
        }

        public static bool operator !=(UMainNonProgramableTarget target1, UMainNonProgramableTarget target2)
        {
            return !(target1 == target2);
        }

        private readonly ICoreObject m_Target;
    }
}
