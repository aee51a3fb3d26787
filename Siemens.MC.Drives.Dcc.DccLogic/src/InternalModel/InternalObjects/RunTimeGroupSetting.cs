/*
 * Describes a runtime group. Its display id and parameter number are derived from the inherited
 * Name, and it carries an index, an assigned time slice, an id and a link to its chart container.
 * Equality and the hash code cover Name, Guid, Id, RunTimeGroupIndex and AssignedTimeSliceId but
 * not ChartContainer. Clone copies the settable values and shares the same container reference.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class RunTimeGroupSetting : InternalObjectBase, ICloneable, IEquatable<RunTimeGroupSetting>
    {
        #region Properties

        /// <summary>
        /// Runtime Group Name
        /// </summary>
        internal String RunTimeGroupId
        {
            // Name "X" with RunTimeGroupIndex 2 gives "X.2".
            get { return Name + "." + RunTimeGroupIndex; }
        }

        /// <summary>
        /// AssignedTimeSliceId
        /// </summary>
        internal short AssignedTimeSliceId { get; set; }

        /// <summary>
        /// RunTimeGroupIndex
        /// </summary>
        internal int RunTimeGroupIndex { get; set; }

        /// <summary>
        /// Id
        /// </summary>
        internal UInt16 Id { get; set; }

        /// <summary>
        /// CFC
        /// </summary>
        internal ChartContainer ChartContainer { get; set; }

        /// <summary>
        /// ParameterNumber
        /// </summary>
        internal UInt16 ParameterNumber
        {
            // Converted from Name on every read through ValueConverter.SafeGenericConvert. This
            // property is not stored or settable.
            get { return ValueConverter.SafeGenericConvert<UInt16>(Name); }
        }

        #endregion
        public object Clone()
        {
            // Guid is not assigned here, so the copy carries whatever Guid its own construction
            // gives it. Because Equals compares Guid, the copy equals the original only if those
            // Guids match.
            return new RunTimeGroupSetting
                       {
                           AssignedTimeSliceId = this.AssignedTimeSliceId,
                           RunTimeGroupIndex = this.RunTimeGroupIndex,
                           Id = this.Id,
                           Name = this.Name,
                           ChartContainer = ChartContainer
                       };
        }

        /// <summary>
        /// Covers the same five values that Equals compares, with Guid hashed through its string
        /// form.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
                                             {
                                                 Id,
                                                 RunTimeGroupIndex,
                                                 AssignedTimeSliceId,
                                                 Name,
                                                 Guid.ToString()
                                             });
        }

        /// <summary>
        /// Name and Guid are compared first. ChartContainer is ignored, so settings that differ
        /// only in their container compare equal.
        /// </summary>
        public bool Equals(RunTimeGroupSetting other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            if (!Equals(Name, other.Name))
                return false;
            if (!Equals(Guid, other.Guid))
                return false;
            if (!Equals(Id, other.Id))
                return false;
            if (!Equals(RunTimeGroupIndex, other.RunTimeGroupIndex))
                return false;
            if (!Equals(AssignedTimeSliceId, other.AssignedTimeSliceId))
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            RunTimeGroupSetting o = obj as RunTimeGroupSetting;

            if (o == null)
            {
                return false;
            }

            return Equals(o);
        }
    }
}
