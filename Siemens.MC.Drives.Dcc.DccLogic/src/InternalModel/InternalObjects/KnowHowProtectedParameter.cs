using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalTools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    /// <summary>Class that enhances <see cref="Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects.Parameter"/> for knowhow protected charts,
    /// and is used to store the parameters of a know how protected context chart.</summary>
    internal class KnowHowProtectedParameter : Parameter, IEquatable<KnowHowProtectedParameter>
    {
        /// <summary>Gets or sets the acx decimal places.</summary>
        /// <value>The acx decimal places.</value>
        internal sbyte AcxDecimalPlaces { get; set; }

        /// <summary>Gets or sets the type of the bico input.</summary>
        /// <value>The type of the bico input.</value>
        internal BicoInputType BicoInputType { get; set; }

        /// <summary>Gets or sets the bico output flags.</summary>
        /// <value>The bico output flags.</value>
        internal BicoOutputFlags BicoOutputFlags { get; set; }

        /// <summary>Gets or sets the used bits mask.</summary>
        /// <value>The used bits mask for bitfield parameters.</value>
        internal uint? UsedBitsMask { get; set; }

        /// <summary>Gets or sets a value indicating whether this <see cref="KnowHowProtectedParameter"/> is traceable.</summary>
        /// <value><c>true</c> if traceable; otherwise, <c>false</c>.</value>
        internal bool Traceable { get; set; }

        /// <summary>Gets or sets the drive access level.</summary>
        /// <value>The drive access level.</value>
        internal byte DriveAccesLevel { get; set; }

        /// <summary>Dictionary of int/string, internally used to synchronize the enum values and the enum texts</summary>
        internal Dictionary<int, string> EnumValuesAndTexts { get; set; }

        /// <summary>
        /// Method to compare two instances of <see cref="KnowHowProtectedParameter"/>.
        /// </summary>
        /// <param name="other">The other <see cref="KnowHowProtectedParameter"/>.</param>
        /// <returns>
        /// True if both are equal otherwise false.
        /// </returns>
        public bool Equals(KnowHowProtectedParameter other)
        {
            // The cast selects the Parameter overload, so all base fields are checked before the
            // protected-chart fields.
            if (!base.Equals((Parameter)other))
            {
                return false;
            }

            if (!InternalModelUtilities.AreListElementsEqual(EnumValuesAndTexts, other.EnumValuesAndTexts))
            {
                return false;
            }
            
            if (!AcxDecimalPlaces.Equals(other.AcxDecimalPlaces))
            {
                return false;
            }

            if (!BicoInputType.Equals(other.BicoInputType))
            {
                return false;
            }

            if (!BicoOutputFlags.Equals(other.BicoOutputFlags))
            {
                return false;
            }

            // UsedBitsMask is nullable. Two nulls are equal, but null and 0 are not, so a
            // parameter without a mask differs from one with an empty mask.
            if (!UsedBitsMask.Equals(other.UsedBitsMask))
            {
                return false;
            }

            if (!Traceable.Equals(other.Traceable))
            {
                return false;
            }

            // The enum map, decimal places, bico types, trace flag and access level must all
            // match; any single difference makes the parameters unequal.
            if (!DriveAccesLevel.Equals(other.DriveAccesLevel))
            {
                return false;
            }

            return true;
        }
    }
}
