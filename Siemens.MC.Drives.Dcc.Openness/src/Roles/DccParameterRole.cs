/*
 * Exposes a parameter to scripts by mapping five property names to adapters, naming its associated
 * pin's role as parent and deriving its deleted state from that pin. Both the parent lookup and
 * the deleted check dereference AssociatedPin, so they need the parameter to have one.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.Openness.PropertyAdapters;
using Siemens.Automation.Basics;

namespace Siemens.MC.Drives.Dcc.Openness.Roles
{
    /// <summary>
    /// Script view of a parameter. Its parent is the role of its associated pin.
    /// </summary>
    internal class DccParameterRole : DccObjectRole<IParameter>
    {
        public DccParameterRole(IParameter parameter, IWorkingContext workingContext, IBrowsable parentCacheInitializer = null)
            : base(parameter, workingContext, parentCacheInitializer)
        {
        }

        //------------------------------------------------------------------------
        #region RoleBase Overrides

        public override IDccPropertyAdapter InternalGetPropertyAdapter(string propertyName)
        {
            // Names are matched exactly, case included, and any other name returns null from this
            // override.
            switch (propertyName)
            {
                case "ParameterNumber":
                    return new ParameterNumberPropertyAdapter(this, WorkingContext);
                case "ParameterText":
                    return new ParameterTextPropertyAdapter(this, WorkingContext);
                case "IsSignal":
                    return new ParameterIsSignalPropertyAdapter(this);
                case "IsSink":
                    return new ParameterIsSinkPropertyAdapter(this);
                case "ArrayIndex":
                    return new ParameterIndexPropertyAdapter(this, WorkingContext);
            }
            return null;
        }

        protected override IBrowsable GetParentRole()
        {
            // A new pin role is built on each call, and no parent cache is passed to it.
            return new DccPinRole(DccObject.AssociatedPin, WorkingContext);
        }

        /// <summary>
        /// Because of the short-circuit ||, the pin's published flag is read only when the parent
        /// role is not deleted.
        /// </summary>
        public override bool IsDeleted
        {
            // A parameter counts as deleted once its pin's role is deleted or the pin is no longer
            // published.
            get { return Parent.IsDeleted || !DccObject.AssociatedPin.IsPublished; }
        }

        #endregion
        //------------------------------------------------------------------------
    }
}
