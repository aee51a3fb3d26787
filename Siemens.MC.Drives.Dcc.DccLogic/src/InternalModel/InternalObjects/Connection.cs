/*
 * Links two ConnectablePartner ends and marks the link textual when either end is a textual
 * external variable. Equality checks the connection text of both ends, then each end's own Equals,
 * then the textual flag. The hash code uses only the two connection texts.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.InternalModel.InternalObjects
{
    internal class Connection : InternalObjectBase, IEquatable<Connection>
    {
        #region Properties
        internal ConnectablePartner From { get; set; }

        internal ConnectablePartner To { get; set; }

        internal InternalObjectBase Parent { get; set; }

        /// <summary>
        /// True as soon as either end is an ExternalVariable whose IsTextualReference is set. Ends
        /// of any other type never make the connection textual.
        /// </summary>
        internal bool IsTextual
        {
            get
            {
                if ((To is ExternalVariable) && ((ExternalVariable)To).IsTextualReference) return true;
                if ((From is ExternalVariable) && ((ExternalVariable)From).IsTextualReference) return true;
                return false;
            }
        }

        private string FromConnectionString
        {
            get { return this.From.ConnectionString; }
        }

        private string ToConnectionString
        {
            get { return this.To.ConnectionString; }
        }
        #endregion

        /// <summary>
        /// The cheap string comparisons run before the partner Equals calls. Comparing IsTextual
        /// last catches pairs whose ends match but whose textual flags differ.
        /// </summary>
        public bool Equals(Connection other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (!Equals(ToConnectionString, other.ToConnectionString))
                return false;
            if (!Equals(FromConnectionString, other.FromConnectionString))
                return false;
            if (!To.Equals(other.To))
                return false;
            if (!From.Equals(other.From))
                return false;
            if (IsTextual != other.IsTextual)
                return false;

            return true;
        }

        /// <summary>
        /// A non-Connection argument becomes null through the cast, and Equals(Connection) then
        /// returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            Connection o = obj as Connection;

            return Equals(o);
        }

        /// <summary>
        /// Uses only the two connection strings. Connections that are equal always share them, so
        /// equal objects hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeHelper.GetXor(new List<object>
            {
                ToConnectionString,
                FromConnectionString ,
            });
        }
    }
}
